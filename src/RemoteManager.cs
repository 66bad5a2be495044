using System.Collections.Generic;

/// <summary>
/// Values of the remote-config service, set by the scene before the game starts.
/// </summary>
public class RemoteManager : Singleton<RemoteManager>
{
    /// <summary>
    /// One raw "default,aggresive,aggresive2,center" percentage string per difficulty level.
    /// </summary>
    public List<string> difficultyPercentages = new List<string>();

    public string arenaPartsPercentages;

    public string promoRatioList;
}
