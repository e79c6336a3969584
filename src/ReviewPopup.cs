/*
 * Exposes one scene instance through static calls that show a message popup with either accept and
 * cancel buttons or a single accept button. Showing fills the label, binds the callbacks and, once
 * per opening, pushes the popup onto the lobby's popup stack, or onto the in-game stack when there
 * is no lobby. Hide clears every callback, hides all parts and pops the stack only if it had
 * pushed. Close runs the callbacks bound to the single accept button and the cancel button, then
 * hides.
 */
using UnityEngine;

public class ReviewPopup : LobbyMono
{
    public LobbyMain lobbyMain;
    public IngameUIMgr ingameUIMgr;

    public GameObject goPopup;
    public GameObject goChoose;
    public GameObject goAccept;

    public UIButton btChooseAccept;
    public UIButton btChooseCancel;
    public UIButton btAccept;
    public UILabel lbContent;

    bool isShow = false;

    /// <summary>
    /// Set in Awake; every static call does nothing while it is null.
    /// </summary>
    static ReviewPopup _instance;

    #region Initialize

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // Starts hidden; isShow is still false, so nothing is popped.
        Hide();
    }

    #endregion

    #region Function

    public static void Hide()
    {
        if (null != _instance)
        {
            // Callbacks are cleared so a later opening never fires an earlier caller's handlers.
            _instance.btChooseAccept.onClick.Clear();
            _instance.btChooseCancel.onClick.Clear();
            _instance.btAccept.onClick.Clear();

            NGUITools.SetActive(_instance.goChoose, false);
            NGUITools.SetActive(_instance.goAccept, false);
            _instance.goPopup.SetActive(false);

           // Pops only what SetChoosePopup or SetAcceptPopup pushed, keeping the stack balanced
           // when Hide is called on a closed popup.
           if (true == _instance.isShow)
            {
                if (null != _instance.lobbyMain)
                {
                    _instance.lobbyMain.popupMono.Pop();
                }
                else if (null != _instance.ingameUIMgr)
                {
                    _instance.ingameUIMgr.popupMono.Pop();
                }
            }

            _instance.isShow = false;
        }
    }

    /// <summary> 선택지 팝업 OK </summary>
    public static void SetChoosePopup(string content, EventDelegate.Callback cbAccept, EventDelegate.Callback cbCancel)
    {
        if (null != _instance)
        {
            _instance.lbContent.text = content;
            _instance.goPopup.SetActive(true);

            NGUITools.SetActive(_instance.goChoose, true);
            EventDelegate.Set(_instance.btChooseAccept.onClick, new EventDelegate(cbAccept));
            EventDelegate.Set(_instance.btChooseCancel.onClick, new EventDelegate(cbCancel));

            // Pushed once per opening, even if another Set call arrives while it is shown; that call's
            // callbacks replace the earlier ones.
            if (false == _instance.isShow)
            {
                if (null != _instance.lobbyMain)
                {
                    _instance.lobbyMain.popupMono.Push(_instance);
                }
                else if (null != _instance.ingameUIMgr)
                {
                    _instance.ingameUIMgr.popupMono.Push(_instance);
                }
                _instance.isShow = true;
            }
        }
    }

    public static void SetAcceptPopup(string content, EventDelegate.Callback cbAccept)
    {
        if (null != _instance)
        {
            _instance.lbContent.text = content;
            _instance.goPopup.SetActive(true);

            NGUITools.SetActive(_instance.goAccept, true);
            EventDelegate.Set(_instance.btAccept.onClick, new EventDelegate(cbAccept));

            // Same push-once rule as SetChoosePopup.
            if (false == _instance.isShow)
            {
                if (null != _instance.lobbyMain)
                {
                    _instance.lobbyMain.popupMono.Push(_instance);
                }
                else if (null != _instance.ingameUIMgr)
                {
                    _instance.ingameUIMgr.popupMono.Push(_instance);
                }
                _instance.isShow = true;
            }
        }
    }
    #endregion
    public override void Close(System.Collections.Generic.Stack<LobbyMono> popupMono)
    {
        // Whatever is bound to these two buttons runs before Hide clears them.
        EventDelegate.Execute(btAccept.onClick);
        EventDelegate.Execute(btChooseCancel.onClick);
        Hide();
    }
}
