using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lobby screen: currency labels, the popup stack and back key, the cash and item shops, the
/// reward box, the continue offer and the start of a run.
/// </summary>
public class LobbyMain : MonoBehaviour
{
    public static LobbyMain _instance;

    /// <summary>
    /// Open popups, top first. The back key closes the top one; each Close pops itself.
    /// </summary>
    public Stack<LobbyMono> popupMono = new Stack<LobbyMono>();

    public UILabel lbGold;
    public UILabel lbCrystal;

    //! 로비 메뉴 (아이템 샵이 열리면 숨김)
    public GameObject goMenu;
    public CashShop cashShop;
    public GameObject randomMachine;
    public GameObject goGameQuit;

    //! 보상 상자
    public Indemnification indemnification;
    public UIButton btIndemnification;
    public int indemnificationGold = 100;

    //! 이어하기
    public GameObject goContinue;

    bool isIndemnification;

    public int Gold
    {
        get { return GameDataMgr.playerData.gold; }
        set { GameDataMgr.playerData.gold = value; }
    }

    public int Crystal
    {
        get { return GameDataMgr.playerData.crystal; }
        set { GameDataMgr.playerData.crystal = value; }
    }

    void Awake()
    {
        _instance = this;
        GameDataMgr.LoadData();
    }

    void Start()
    {
        UILoading.EndTiming();
        UIFadeInOut.FadeOut();
        goContinue.SetActive(GameDataMgr.isContinueState);
        CheckIndemnification();
    }

    void Update()
    {
        // The labels follow playerData here, not in the Gold/Crystal setters: the cash shop changes
        // playerData directly.
        lbGold.text = GameDataMgr.playerData.gold.ToString();
        lbCrystal.text = GameDataMgr.playerData.crystal.ToString();

        if (!isIndemnification)
            CheckIndemnification();

        // 백 키
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (popupMono.Count > 0)
                popupMono.Peek().Close(popupMono);
            else
                goGameQuit.SetActive(!goGameQuit.activeSelf);
        }
    }

    /// <summary>
    /// Gets the item shop's state before its toggle: the menu comes back as the shop closes.
    /// </summary>
    public void ClickShop(bool isShow)
    {
        goMenu.SetActive(isShow);
    }

    public void ClickCashGold()
    {
        OpenCashShop(GoodsType.Gold);
    }

    public void ClickCashCrystal()
    {
        OpenCashShop(GoodsType.Crystal);
    }

    void OpenCashShop(GoodsType type)
    {
        cashShop.gameObject.SetActive(true);
        // The close button does not pop, so its callback does.
        cashShop.SetShop(type, () => LobbyMono.PopIfTop(popupMono, cashShop));
        // Switching lists while the shop is open keeps a single entry.
        if (!popupMono.Contains(cashShop))
            popupMono.Push(cashShop);
        AdMobMediationManager.Instance.ShowBanner();
    }

    #region 보상 상자
    /// <summary>
    /// The box is available once the minutes since the last claim reach the lobby wait.
    /// </summary>
    public void CheckIndemnification()
    {
        TimeSpan passed = new TimeSpan(DateTime.Now.Ticks - GameDataMgr.playerData.indemnificationTakeTicks);
        isIndemnification = passed.TotalMinutes >= GameDataMgr.GetIndemnificationTiemLobby;
        btIndemnification.isEnabled = isIndemnification;
    }

    public void ClickIndemnification()
    {
        if (!isIndemnification) return;
        indemnification.gameObject.SetActive(true);
        indemnification.ShowBox(indemnificationGold);
        popupMono.Push(indemnification);
    }

    public void ClickIndemnificationClose()
    {
        indemnification.gameObject.SetActive(false);
        LobbyMono.PopIfTop(popupMono, indemnification);
    }
    #endregion

    #region 게임 시작
    /// <summary>
    /// Resumes the run saved mid-play.
    /// </summary>
    public void ClickContinue()
    {
        goContinue.SetActive(false);
        StartGame(false);
    }

    public void ClickContinueCancel()
    {
        GameDataMgr.CancelIngameData();
        goContinue.SetActive(false);
    }

    public void ClickStart()
    {
        StartGame(false);
    }

    /// <summary>
    /// Continues the run of the manual save slot, when there is one.
    /// </summary>
    public void ClickLoadGame()
    {
        if (!SingletonMonoBehaviour<GameDataMgr>.Instance.IsUserSaveData()) return;
        GameDataMgr.UserDirectLoadData();
        StartGame(true);
    }

    void StartGame(bool isLoadedGame)
    {
        GameDataMgr.IsLoadedGame = isLoadedGame;
        GameDataMgr.currentLoadLevel = GameDataMgr.Scene.Ingame;
        UIFadeInOut.FadeIn(null, string.Empty, 0.5f, 0.5f, false, true);
        Application.LoadLevel((int)GameDataMgr.Scene.Ingame);
    }
    #endregion
}
