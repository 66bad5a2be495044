// Stand-in for the purchase service: it answers unpaid; only a test's own call sets a purchase.
public class DataManager : Singleton<DataManager>
{
    bool isVIP;

    bool hasPurchasedRemoveAds;

    /// <summary>
    /// For tests only.
    /// </summary>
    public void SetPurchasesForTest(bool vip, bool removeAds)
    {
        isVIP = vip;
        hasPurchasedRemoveAds = removeAds;
    }

    public bool GetIsVIP()
    {
        return isVIP;
    }

    public bool GetHasPurchasedRemoveAds()
    {
        return hasPurchasedRemoveAds;
    }
}
