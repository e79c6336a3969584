/*
 * Runs one skill button through a cooldown. Setting binds the icon and click handler by skill id,
 * then either enables the button or starts a countdown. SkillCheck starts a new cooldown only when
 * none is running, and Update ticks the countdown each frame until it re-enables the button. While
 * disabled, the icon is drawn at half alpha and the timer label shows the time left. A separate
 * buy button, labelled with the configured price and currency icon, ends the cooldown early
 * through OnClickBuyInitTime.
 */
using UnityEngine;

public class UISkillButton : MonoBehaviour {
    public UIButton button;
    public UISprite icon;
    public UILabel timer;
    public GameObject buyInitTimeButton;

    private float startTime;
    private bool timerTrigger;
    public float currentTiem { get; private set; }

    void Start () {
        buyInitTimeButton.SetActive(false);
        buyInitTimeButton.transform.Find("Label").GetComponent<UILabel>().text = Common.buySkillInitTimePrice.ToString("#,###");
        // Price type 1 shows the crystal icon; any other value shows gold.
        if(Common.buySkillInitTimePriceType == 1) {
            buyInitTimeButton.transform.Find("Icon").GetComponent<UISprite>().spriteName = "UI_BTN_ICON_CRYSTAL";
        } else {
            buyInitTimeButton.transform.Find("Icon").GetComponent<UISprite>().spriteName = "UI_BTN_ICON_GOLD";
        }
    }

    void Update () {
	    if(timerTrigger) {
            // The countdown ends one second early: with 2.5 s left it keeps counting, but once
            // under 1 s remains the button is enabled.
            if(startTime-1f >= Time.time) {
                currentTiem = startTime - Time.time;
                timer.text = CustomMathf.GetCountString(currentTiem);
            } else {
                Enable();
            }
        }
	}

    public void Setting(string skillid, float remain) {
        switch(skillid) {
        case ("OVP"):
            icon.spriteName = "UI_SKILL_13";
            EventDelegate.Set(button.onClick, new EventDelegate(IngameUIMgr.Instance, "ClickSkill1"));
            break;
        case ("nOC"):
            icon.spriteName = "UI_SKILL_14";
            EventDelegate.Set(button.onClick, new EventDelegate(IngameUIMgr.Instance, "ClickSkill2"));
            break;
        }
        // Only an exact zero enables at once; any other value, negatives included, disables and
        // counts down from now.
        if (remain == 0) {
            Enable();
        } else {
            Disable();
            startTime = Time.time + remain;
        }
    }

    void Enable() {
        timer.enabled = false;
        button.enabled = true;
        timerTrigger = false;
        icon.color = new Color(1f, 1f, 1f, 1f);
        currentTiem = 0;
        buyInitTimeButton.SetActive(false);
    }
    void Disable() {
        timer.enabled = true;
        button.enabled = false;
        timerTrigger = true;
        icon.color = new Color(1f, 1f, 1f, 0.5f);
    }
    public bool SkillCheck(float count) {
        if(!(timerTrigger)) {
            // startTime is set before Disable so the next Update counts toward the new end; if a
            // cooldown is running, the call is rejected and returns false.
            startTime = Time.time + count;
            Disable();
            return true;
        }
        return false;
    }

    public void ShowBuyInitTimeButton() {
        buyInitTimeButton.SetActive(true);
    }

    public void OnClickBuyInitTime() {
        Enable();
    }
}
