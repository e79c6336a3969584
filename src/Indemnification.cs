/*
 * A reward box popup that grants gold. ShowBox stores the amount and resets the box to closed.
 * ClickBox runs AnimationProcess, which opens the box, shows the result text, plays effects and
 * re-enables input after one second. buttonEnable blocks clicks and the back button during the
 * animation, and isBackButtonState lets the back button claim the reward only after the result is
 * shown. ClickClose credits the gold, records when it was taken, updates the counters, returns to
 * the lobby and shows an interstitial ad.
 */
using System.Collections;
using UnityEngine;

public class Indemnification : LobbyMono
{
    public LobbyMain lobbyMain;
    public GameObject goBox;
    public GameObject goResult;
    public GameObject goButton;
    public UISprite spCloseBox;
    public UISprite spOpenBox;
    public UISprite spGoodsIcon;
    public UILabel lbIndemnificationTime;
    public UILabelGroupControl lbValue;
    public Animation anim;
    public ParticleSystem particle;
    public UILabel backLobbyLabel;

    int goldeValue;
    bool isBackButtonState;
    bool buttonEnable = true;

    void OnEnable()
    {
        backLobbyLabel.text = TableMgr.LocalizeString("deEX");
    }

    IEnumerator AnimationProcess()
    {
        goButton.SetActive(false);
        buttonEnable = false;

        spCloseBox.enabled = false;
        spOpenBox.enabled = true;

        anim["IndemnificationFadeIn"].speed = 1.0f;
        anim.Play("IndemnificationFadeIn");

        // Yields one frame at a time until the fade-in clip stops.
        while (anim.isPlaying)
            yield return 0;

        spCloseBox.enabled = true;
        spOpenBox.enabled = false;

        goBox.SetActive(false);
        goResult.SetActive(true);

        SetResult();

        NGUITools.PlaySound(ResourceMgr.GetSound("UI_charget"));
        anim.Play("IndemnificationFadeOut");

        while (anim.isPlaying)
            yield return 0;

        particle.Play();
        yield return new WaitForSeconds(1.0f);

        buttonEnable = true;
    }

    void SetResult()
    {
        isBackButtonState = true;

        double recovery = GameDataMgr.GetIndemnificationTiem;
        System.DateTime now = System.DateTime.Now;
        // The span equals the recovery value in minutes. For example, 90 shows 1 hour and 30
        // minutes with localized units, while 45 leaves the hour part empty and shows only
        // minutes.
        System.TimeSpan period = new System.TimeSpan(now.AddMinutes(recovery).Ticks - now.Ticks);
        string h = string.Empty;
        string m = string.Empty;
        if (period.Hours != 0)
        {
            h = string.Format("{0}{1} ", period.Hours, TableMgr.LocalizeString("h07b"));
        }
        m = string.Format("{0}{1}", period.Minutes, TableMgr.LocalizeString("ndQn"));

        lbIndemnificationTime.text = string.Format("{0}\n[ffff00]{1}{2}", TableMgr.LocalizeString("Qzv5"), h, m);
        lbValue.text = CustomMathf.StringFormat("+{0}", goldeValue);
    }

    public override void Close(System.Collections.Generic.Stack<LobbyMono> popupMono)
    {
        // The back button claims the reward only once the result is shown and no animation is
        // running.
        if (isBackButtonState && buttonEnable)
            ClickClose();
    }

    public void ShowBox(int _goldeValue)
    {
        // Resetting here re-arms the box for each new reward, even if an earlier one was closed
        // part-way.
        buttonEnable = true;

        spCloseBox.enabled = true;
        spOpenBox.enabled = false;

        goResult.SetActive(false);
        goBox.SetActive(true);

        goldeValue = _goldeValue;
        goBox.SetActive(true);
        goButton.SetActive(true);
    }

    public void ClickBox()
    {
        if (buttonEnable)
            StartCoroutine(AnimationProcess());
    }

    public void ClickClose()
    {
        if (buttonEnable)
        {
            lobbyMain.Gold += goldeValue;
            GameDataMgr.playerData.indemnificationTakeTicks = System.DateTime.Now.Ticks;

            // The count grows only while the current wait is still below the maximum, so the wait
            // stops increasing once it reaches the cap.
            if (GameDataMgr.IndemnificationMaxTime > GameDataMgr.GetIndemnificationTiem)
            {
                GameDataMgr.playerData.indemnificationCount++;
            }
            particle.Stop();

            goBox.SetActive(false);
            goResult.SetActive(false);
            lobbyMain.ClickIndemnificationClose();
            isBackButtonState = false;
            LobbyMain._instance.CheckIndemnification();

            FacebookManager.Instance.LogAppEvent("Reward_Box", "Reward Box", "Gold " + goldeValue.ToString(), true);

            // The Adx interstitial is used when it exists; otherwise the default interstitial is
            // shown.
            if (AdMobMediationManager.Instance._Interstitial_Adx != null)
            {
                AdMobMediationManager.Instance.ShowInterstitialAdx();
            }
            else
                AdMobMediationManager.Instance.ShowInterstitial();
        }
    }
}
