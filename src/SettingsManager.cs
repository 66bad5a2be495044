/*
 * Holds game tuning values and turns remotely supplied comma-separated difficulty data into
 * per-index counts and probabilities that drive random AI-type, arena-part and promo picks.
 * SetCurrentDifficultyLevelSettings parses one level's entry into two parallel dictionaries keyed
 * by position, and ApplySettings copies keys 0 to 3 into the named count and percentage fields
 * before rebuilding percentagesList. The Get methods then pick uniformly at random from the lists
 * built by the Set methods. Those lists must be built before they are read.
 */
using System.Collections.Generic;
using System.Linq;
using DORDETEC;
using UnityEngine;

public class SettingsManager : Singleton<SettingsManager>, IManager
{
    public bool use;

    public bool useRevive;

    [Header("A/B")]
    public bool shrinkArena;

    public bool rageOn;

    public bool physicsChange;

    public float rageSpeed;

    public float rageForce;

    public int rageHapticHash;

    public bool normalModeRevive;

    public bool joystickOn;

    [Space(5)]
    public List<string> currentDifficultyRawList = new List<string>();

    public List<int> percentagesList = new List<int>();

    public Dictionary<int, float> possibilitiesDictionaryWithID = new Dictionary<int, float>();

    public Dictionary<int, float> orderedDictionary = new Dictionary<int, float>();

    public Dictionary<int, int> intDictionaryWithID = new Dictionary<int, int>();
 
    [Header("Opponents")]
    public int oponnentCount;

    public int defaultCount;

    public int aggresiveCount;

    public int aggresive2Count;

    public int centerCount;

    [Header("Arena Parts Percentages")]
    public List<int> arenaPartsPercentagesList = new List<int>();

    [Header("Percentages")]
    public float defaultPercentage;

    public float aggresivePercentage;

    public float aggresive2Percentage;

    public float centerPercentage;

    [Header("Promo Percentage")]
    public List<int> promoPercentages = new List<int>();

    /// <summary>
    /// Runs the difficulty setup for the current level, so ProgressManager's level and
    /// RemoteManager's difficulty data must already be set when this is called.
    /// </summary>
    public void Init()
    {
        GameManager.Instance.playerCount = oponnentCount;

        SetCurrentDifficultyLevelSettings(ProgressManager.Instance.difficultyLevel);
    }

    /// <summary>
    /// Rebuilds the arena-part and promo lists from RemoteManager's current data before storing the
    /// passed flags and rage values.
    /// </summary>
    public void SetRemoteParameters(bool arenaBool, bool rageBool, bool physicsBool, float rSpeed, float rForce
    , int rageHaptic, bool nmRevive, bool jyOn)
    {
        SetArenaPartsPercentages();

        SetPromoPartsPercentages();

        shrinkArena = arenaBool;

        rageOn = rageBool;

        physicsChange = physicsBool;

        rageForce = rForce;

        rageSpeed = rSpeed;

        rageHapticHash = rageHaptic;

        normalModeRevive = nmRevive;

        joystickOn = jyOn;
    }

    /// <summary>
    /// Level is 1-based: level 3 reads difficultyPercentages[2], and level 0 would index out of
    /// range. For example, an entry "40,30,20,10" gives intDictionaryWithID {0:40, 1:30, 2:20,
    /// 3:10} and possibilitiesDictionaryWithID {0:0.4, 1:0.3, 2:0.2, 3:0.1}.
    /// </summary>
    public void SetCurrentDifficultyLevelSettings(int level)
    {
        currentDifficultyRawList.Clear();

        Solvovan.SplitRawRemoteSettingsStringWithChar(',', RemoteManager.Instance.difficultyPercentages[level - 1],
            out currentDifficultyRawList);
        intDictionaryWithID.Clear();
        possibilitiesDictionaryWithID.Clear();

        for (int i = 0; i < currentDifficultyRawList.Count; i++)
        {
            // An entry that fails to parse leaves finalValue at 0, so that slot counts as 0 and
            // 0.0 rather than being skipped.
            int.TryParse(currentDifficultyRawList[i], out int finalValue);

            // Both dictionaries were cleared above, so a level with fewer entries than an earlier
            // one keeps none of the earlier level's extra keys.
            if (!intDictionaryWithID.ContainsKey(i))
            {
                intDictionaryWithID.Add(i, finalValue);
            }
            else
            {
                intDictionaryWithID[i] = finalValue;
            }

            float floatValue = finalValue / 100.0f;

            if (!possibilitiesDictionaryWithID.ContainsKey(i))
            {
                possibilitiesDictionaryWithID.Add(i, floatValue);
            }
            else
            {
                possibilitiesDictionaryWithID[i] = floatValue;
            }
        }

        ApplySettings();
    }

    /// <summary>
    /// TryGetValue sets the field to 0 when a key is missing, so a level with only two entries
    /// zeroes aggresive2 and center.
    /// </summary>
    public void ApplySettings()
    {
        possibilitiesDictionaryWithID.TryGetValue(0, out defaultPercentage);
        possibilitiesDictionaryWithID.TryGetValue(1, out aggresivePercentage);
        possibilitiesDictionaryWithID.TryGetValue(2, out aggresive2Percentage);
        possibilitiesDictionaryWithID.TryGetValue(3, out centerPercentage);

        intDictionaryWithID.TryGetValue(0, out defaultCount);
        intDictionaryWithID.TryGetValue(1, out aggresiveCount);
        intDictionaryWithID.TryGetValue(2, out aggresive2Count);
        intDictionaryWithID.TryGetValue(3, out centerCount);

        SetPercentages();
    }

    public void SetArenaPartsPercentages()
    {
        arenaPartsPercentagesList.Clear();

        arenaPartsPercentagesList =
            Solvovan.SetPercentagesList(RemoteManager.Instance.arenaPartsPercentages);
    }

    public void SetPromoPartsPercentages()
    {
        promoPercentages.Clear();

        promoPercentages =
            Solvovan.SetPercentagesList(RemoteManager.Instance.promoRatioList);
    }

    public int GetPromoPartsPercentages()
    {
        if (promoPercentages.Count < 1)
        {
            return 0;
        }

        // Unity's integer Random.Range excludes the upper bound, so every index from 0 to Count -
        // 1 is possible.
        int randomValue = Random.Range(0, promoPercentages.Count);

        return promoPercentages[randomValue];
    }

    /// <summary>
    /// Has no empty check, unlike GetPromoPartsPercentages, so the list must be non-empty or the
    /// indexing throws.
    /// </summary>
    public int GetRandomArenaPartsOnOff()
    {
        int randomValue = Random.Range(0, arenaPartsPercentagesList.Count);
        return arenaPartsPercentagesList[randomValue];
    }

    public void SetPercentages()
    {
        percentagesList.Clear();

        percentagesList = Solvovan.SetPercentagesList(intDictionaryWithID);
    }

    public int GetRandomAITYPE()
    {
        int randomValue = Random.Range(0, percentagesList.Count);
        return percentagesList[randomValue];
    }

    /// <summary>
    /// The indexers add the key if it is absent. ApplySettings then refreshes the named fields and
    /// percentagesList so they match the change.
    /// </summary>
    public void SetDictionaryValueWithID(int id, int value)
    {
        intDictionaryWithID[id] = value;
        possibilitiesDictionaryWithID[id] = value / 100.0f;

        ApplySettings();
    }

    /// <summary>
    /// Throws KeyNotFoundException for an id that was never added.
    /// </summary>
    public int GetDictionaryValueWith(int id)
    {
        return intDictionaryWithID[id];
    }

    /// <summary>
    /// Adds entries to orderedDictionary in ascending order of probability; OrderBy is stable, so
    /// tied values keep their enumeration order.
    /// </summary>
    public void ReOrderList()
    {
        orderedDictionary.Clear();

        foreach (KeyValuePair<int, float> pair in possibilitiesDictionaryWithID.OrderBy(key => key.Value))
        {
            orderedDictionary.Add(pair.Key, pair.Value);
        }
    }
}
