using System;
using UnityEngine;

/// <summary>
/// Bridge to the device side: starts the native services once, asks for a store review and
/// restores purchases through the billing plugin.
/// </summary>
public class CubeZWarNative : SingletonMonoBehaviour<CubeZWarNative>
{
    const int GameId = 1017;

    /// <summary>
    /// The game's id with the publisher, passed to the billing plugin.
    /// </summary>
    public int gameId_int { get { return GameId; } }

    /// <summary>
    /// Result gold is multiplied by this after a watched ad.
    /// </summary>
    public int endGameAdReward = 2;

    public bool isInit { get; private set; }

    void Awake()
    {
        // Kept across scenes, so isInit still holds when the logo scene runs again.
        DontDestroyOnLoad(gameObject);
    }

    public void init()
    {
        if (isInit) return;
        isInit = true;
        FacebookManager.Instance.Initialize();
    }

    /// <summary>
    /// Asked once: the store page opens only while reviewState is 0, then the state becomes 1.
    /// </summary>
    public void UseanAppReview()
    {
        if (GameDataMgr.playerData.reviewState != 0) return;
        GameDataMgr.playerData.reviewState = 1;
        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    /// <summary>
    /// Answers the crystals of the restored purchases as text, "0" when nothing was restored. The
    /// caller credits them.
    /// </summary>
    public void CashRestoration(Action<string> result)
    {
        int crystal = 0;
        foreach (string sku in VelrovoGoogleIAB.Instance.ConsumeOwnedPurchases())
        {
            CashInfo info = TableMgr.GetCashInfo(GoodsType.Crystal, sku);
            if (info != null)
                crystal += info.value;
        }
        result(crystal.ToString());
    }
}
