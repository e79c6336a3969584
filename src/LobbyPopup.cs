/*
 * One shared dialog with a one-button accept layout and a two-button choose layout, reached
 * through static methods that act on the last instance to run Awake. SetAcceptPopup and
 * SetChoosePopup set the text, activate the layout, append the callbacks and push the dialog once
 * onto the popup stack of lobbyMain, or of ingameUIMgr when lobbyMain is null. Hide clears all
 * button callbacks, deactivates every layout and pops the stack only if a push was recorded.
 * Callers usually call Hide from inside their own callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LobbyPopup : LobbyMono
{
    private static LobbyPopup _instance;

    public LobbyMain lobbyMain;
	public IngameUIMgr ingameUIMgr;

    public GameObject goPopup;

    public GameObject goChoose;
    public GameObject goAccept;

    public UIButton btChooseAccept;
    public UIButton btChooseCancel;
    public UIButton btAccept;

    public UILabel lbContent;
    
    /// <summary>
    /// True between the push in a Set method and the pop in Hide; it stops a second Set call from
    /// pushing the dialog twice and a second Hide from popping twice.
    /// </summary>
    private bool isShow;

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // Leaves the dialog inactive at scene start; isShow is still false, so nothing is popped.
        Hide();
    }

    /// <summary>
    /// Does nothing while no instance exists. Callbacks are cleared first so the next Set call
    /// starts from empty lists.
    /// </summary>
    public static void Hide()
    {
        if (_instance != null)
        {
            _instance.btChooseAccept.onClick.Clear();
            _instance.btChooseCancel.onClick.Clear();
            _instance.btAccept.onClick.Clear();

            NGUITools.SetActive(_instance.goChoose, false);
            NGUITools.SetActive(_instance.goAccept, false);
			_instance.goPopup.SetActive(false);

            if (_instance.isShow)
            {
                if (_instance.lobbyMain != null)
                {
                    _instance.lobbyMain.popupMono.Pop();
                }
                else if( _instance.ingameUIMgr != null)
                {
                    _instance.ingameUIMgr.popupMono.Pop();
                }
            }
            _instance.isShow = false;
        }
    }

    public static void SetChoosePopup( string content, EventDelegate.Callback cbAccept, EventDelegate.Callback cbCancel )
    {
        if (_instance != null)
        {

            _instance.lbContent.text = content;

            _instance.goPopup.SetActive( true );
            NGUITools.SetActive( _instance.goChoose, true );

            // Callbacks are appended, so a second Set call before Hide leaves both callbacks on
            // the button.
            _instance.btChooseAccept.onClick.Add( new EventDelegate( cbAccept ) );
            _instance.btChooseCancel.onClick.Add( new EventDelegate( cbCancel) );
			if (!_instance.isShow)
			{
				if (_instance.lobbyMain != null)
				{
					_instance.lobbyMain.popupMono.Push(_instance);
				}
				else if( _instance.ingameUIMgr != null)
				{
					_instance.ingameUIMgr.popupMono.Push(_instance);
				}

                _instance.isShow = true;
			}
        }
    }

    public static void SetAcceptPopup( string content, EventDelegate.Callback cbAccept )
    {
        if (_instance != null)
        {
            _instance.lbContent.text = content;
            _instance.goPopup.SetActive( true );
            NGUITools.SetActive( _instance.goAccept, true );
            _instance.btAccept.onClick.Add( new EventDelegate( cbAccept ) );
			if (!_instance.isShow)
			{
				if (_instance.lobbyMain != null)
				{
					_instance.lobbyMain.popupMono.Push(_instance);
				}
				else if( _instance.ingameUIMgr != null)
				{
					_instance.ingameUIMgr.popupMono.Push(_instance);
				}
				
                _instance.isShow = true;
			}
        }
    }

    /// <summary>
    /// Called when the popup stack closes the dialog: it runs the accept callbacks of an accept
    /// dialog or the cancel callbacks of a choose dialog, so closing a choice counts as cancelling.
    /// A callback that calls Hide itself clears isShow, so the trailing Hide does not pop again.
    /// </summary>
    public override void Close(Stack<LobbyMono> popupMono)
	{
		EventDelegate.Execute(btAccept.onClick);
		EventDelegate.Execute(btChooseCancel.onClick);
		Hide();
	}
}
