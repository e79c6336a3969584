/*
 * Hides its own game object at startup on any system language except Korean.
 */
using UnityEngine;

public class UIGameLevel : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        if(Application.systemLanguage != SystemLanguage.Korean) {
            gameObject.SetActive(false);
        }
	}
}
