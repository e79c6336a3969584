using System;

/// <summary>
/// Rewarded video for the game's offers. The callback gets true only when the reward was earned,
/// and it is called once whether the ad is rewarded, closed, fails to load or there is no network.
/// </summary>
public static class AdvertisementMgr
{
    public static bool isAvailable
    {
        get { return AdMobMediationManager.Instance.CheckLoadReward(); }
    }

    public static void ShowAD(Action<bool> result)
    {
        AdMobMediationManager.Instance.ShowRewardBasedVideo(
            (AdsResult adsResult, string msg) => result(adsResult == AdsResult.Rewarded),
            () => result(false));
    }
}
