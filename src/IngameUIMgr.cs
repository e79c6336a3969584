using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The in-game HUD: kill, wave and level labels, the wave banner, the radar, the skill button, the
/// option panel and the popup stack that the back key closes.
/// </summary>
public class IngameUIMgr : SingletonMonoBehaviour<IngameUIMgr>
{
    public Stack<LobbyMono> popupMono = new Stack<LobbyMono>();

    public RadarController radarController;
    public UISkillButton skillButton;
    public GameObject congWaveUpObject;
    public IngameOption ingameOption;

    public UILabel lbEnemyKill;
    public UILabel lbWave;
    public UILabel lbLevel;
    public UILabel lbRemainWave;

    int nextEnemyCount;
    float optionTimeScale = 1.0f;
    bool optionJoystickPause;

    /// <summary>
    /// True while the option panel is open.
    /// </summary>
    public bool isOptionState
    {
        get { return ingameOption != null && ingameOption.gameObject.activeSelf; }
    }

    void Start()
    {
        // EnemyMgr takes enemy dots from this pool once its two-frame wait ends.
        radarController.Initalize(radarController.moveModValue);
        congWaveUpObject.SetActive(false);

        if (GameDataMgr.playerData.selectSkills.Count > 0)
        {
            skillButton.Setting(GameDataMgr.playerData.selectSkills[0],
                GameDataMgr.isContinueState ? GameDataMgr.ingameData.playerInfo.skillCoolTime : 0);
        }
        else
        {
            skillButton.gameObject.SetActive(false);
        }

        if (!GameDataMgr.isContinueState)
        {
            EnemyKill(0);
            SetLevel(1);
        }
        else
        {
            // A run saved in a break resumes no wave, so its wave and remaining kills are shown from the save.
            GameDataMgr.IngameEnemyInfo enemyInfo = GameDataMgr.ingameData.enemyInfo;
            Weave(enemyInfo.waveCount + 1);
            SetRemainWaveInfo(enemyInfo.nextEnemyCount, enemyInfo.enemyCount);
        }
    }

    void Update()
    {
        if (!Input.GetKeyUp(KeyCode.Escape) || IngameMgr.isResult)
            return;

        if (popupMono.Count > 0)
            popupMono.Peek().Close(popupMono);
        else if (isOptionState)
            ClickOptionClose();
        else
            ClickOption();
    }

    public static void EnemyKill(int count)
    {
        Instance.lbEnemyKill.text = count.ToString();
    }

    /// <summary>
    /// A new wave starts: its number, and the banner of the last one goes away.
    /// </summary>
    public static void Weave(int wave)
    {
        Instance.lbWave.text = wave.ToString();
        Instance.congWaveUpObject.SetActive(false);
    }

    public static void SetLevel(int level)
    {
        Instance.lbLevel.text = level.ToString();
    }

    /// <summary>
    /// Kills still needed to end the wave.
    /// </summary>
    public void SetRemainWaveInfo(int nextEnemyCount, int enemyCount)
    {
        this.nextEnemyCount = nextEnemyCount;
        UpdateRemainWaveInfo(enemyCount);
    }

    public void UpdateRemainWaveInfo(int enemyCount)
    {
        lbRemainWave.text = Mathf.Max(0, nextEnemyCount - enemyCount).ToString();
    }

    public void ClickSkill1()
    {
        UseSkill("OVP");
    }

    public void ClickSkill2()
    {
        UseSkill("nOC");
    }

    /// <summary>
    /// The skill runs for its duration, then the button cools down for the skill's cooldown.
    /// </summary>
    void UseSkill(string skillId)
    {
        PlayerCharacter player = SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter;
        if (player.isDead || IngameMgr.isResult || JoystickController.Instance.isPause)
            return;

        float duration = player.GetSkillValue(0);
        if (skillButton.SkillCheck(duration + player.GetSkillValue(1)))
            player.GetComponent<PlayerSkill>().UseSkill(skillId, duration);
    }

    /// <summary>
    /// Opens the option panel; the game holds until it closes.
    /// </summary>
    public void ClickOption()
    {
        if (IngameMgr.isResult || isOptionState)
            return;

        optionTimeScale = Time.timeScale;
        optionJoystickPause = JoystickController.Instance.isPause;
        CustomMathf.SetTimeScale(0.0f);
        JoystickController.Instance.isPause = true;
        ingameOption.gameObject.SetActive(true);
        AdMobMediationManager.Instance.ShowBanner();
    }

    public void ClickOptionClose()
    {
        ingameOption.gameObject.SetActive(false);
        CustomMathf.SetTimeScale(optionTimeScale);
        JoystickController.Instance.isPause = optionJoystickPause;
    }
}
