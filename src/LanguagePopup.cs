/*
 * Lists language choices in a popup: callers call CreateButton once per language, then Realignment
 * so the UITable lays out the new rows. Closing hides the popup and pops the top of the caller's
 * popup stack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LanguagePopup : LobbyMono
{

	public GameObject languageButton;

	public UILabelGroupControl title;

	public Transform tfList;

	bool isStart = false;

	void Start()
	{
		isStart = true;
	}

	void OnEnable()
	{
		// Skips the first enable, which runs before Start, and refreshes the localized title on
		// later openings.
		if( isStart )
			title.text = TableMgr.LocalizeString ("LI5i");
	}

	public override void Close(Stack<LobbyMono> popupMono)
	{
		gameObject.SetActive(false);
		popupMono.Pop();
	}

	public void CreateButton(string name, int code, MonoBehaviour targetMono, string callbackFuntion, bool isCheck)
	{
		LanguageButton btn = CustomMathf.Instantiate<LanguageButton> (languageButton, tfList);
		btn.lbLanguage.text = name;
		btn.languageCode = code;
		EventDelegate clickCallback = new EventDelegate (targetMono, callbackFuntion);
		// The callback's first argument is the clicked button itself.
		clickCallback.parameters [0] = new EventDelegate.Parameter { obj = btn, expectedType = typeof(LanguageButton) };
		EventDelegate.Add (btn.button.onClick, clickCallback);
		btn.toggle.value = isCheck;
	}

	public void Realignment()
	{
		tfList.GetComponent<UITable> ().Reposition ();
	}
}
