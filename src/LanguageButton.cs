/*
 * Holds the widgets and language code for one language list entry.
 */
using UnityEngine;

public class LanguageButton : MonoBehaviour {

	public UIButton button;
	public UIToggle toggle;
	public UILabel lbLanguage;
	public int languageCode {
		get;
		set;
	}
}
