using System.Collections.Generic;
using System.Linq;

namespace DORDETEC
{
    /// <summary>
    /// Turns raw remote-config strings into lists.
    /// </summary>
    public static class Solvovan
    {
        public static void SplitRawRemoteSettingsStringWithChar(char separator, string raw, out List<string> values)
        {
            values = raw.Split(separator).ToList();
        }

        /// <summary>
        /// The weighted list: each id stands as many times as its weight, so a uniform pick from it
        /// draws ids by weight.
        /// </summary>
        public static List<int> SetPercentagesList(Dictionary<int, int> weights)
        {
            List<int> list = new List<int>();
            foreach (KeyValuePair<int, int> pair in weights)
            {
                list.AddRange(Enumerable.Repeat(pair.Key, pair.Value));
            }
            return list;
        }

        /// <summary>
        /// The same for the raw form "w0,w1,...", where id i has weight wi and an unparsable weight
        /// counts 0.
        /// </summary>
        public static List<int> SetPercentagesList(string raw)
        {
            SplitRawRemoteSettingsStringWithChar(',', raw, out List<string> values);
            Dictionary<int, int> weights = new Dictionary<int, int>();
            for (int i = 0; i < values.Count; i++)
            {
                int.TryParse(values[i], out int weight);
                weights.Add(i, weight);
            }
            return SetPercentagesList(weights);
        }
    }
}
