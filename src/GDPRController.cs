/*
 * Decides, at startup or from the settings screen, whether the consent prompt must be shown, using
 * the country code held in Common and the stored agreement flag in Prefs. Initialize is the entry
 * coroutine: it stores the onAgree callback and flow type, waits briefly, shows the loading UI,
 * and then either calls PassGDPR, which hides every panel and invokes onAgree, or
 * OnStartGDPRCheck, which shows the intro or settings panel. Panel buttons then lead to OnAgrre,
 * which records agreement and invokes onAgree, or to OnDisagree, which quits from the intro flow
 * or opens a close-app confirmation from settings. CheckEUWebServer makes the same decision from a
 * server reply, with a three-second timeout, instead of the code list.
 */
using System;
using System.Collections;
using UnityEngine;
using Facebook.Unity;

public class GDPRController : MonoBehaviour {

	public UILabel debugLabel;

	public GameObject introGDPRCheckObject;
	
	public	GameObject	settingGDPRCheckObject;

	public	GameObject	settingGDPRAppCloseObject;

	public	GameObject	loadingUI;

	public	GameObject	introCloseButton;

	public	GameObject	settingCloseButton;
	
	public	Action	onAgree;

	public	bool	isIntro;

	/// <summary>
	/// Matched case-insensitively against Common.gdprCountryCode in Initialize; a match means
	/// consent must be asked for.
	/// </summary>
	string[] gdprCountryCodes = { "gr", "nl", "dk", "de", "lv", "ro", "lu", "lt", "mt", "be", "bg", "se", "es", "sk", "si", "ie", "ee", "gb", "at", "it", "cz", "hr", "cy", "pt", "pl", "fr", "fi", "hu", "is", "li", "no" };

	/// <summary>
	/// Every panel and the debug label start hidden, so the debug text appends later only happen if
	/// something else activates the label.
	/// </summary>
	void Awake () {
		debugLabel.gameObject.SetActive( false );

		introGDPRCheckObject.SetActive( false );
		settingGDPRCheckObject.SetActive( false );
		settingGDPRAppCloseObject.SetActive( false );
	}

	/// <summary>
	/// Must run as a coroutine; onAgree and isIntro are stored before the first yield because
	/// OnAgrre, PassGDPR and OnDisagree read them later. The intro flow waits 1 second, the
	/// settings flow 0.1 seconds.
	/// </summary>
	public IEnumerator Initialize ( Action onAgree, bool isIntro ) {
		this.onAgree = onAgree;
		this.isIntro = isIntro;

		if ( isIntro ) {
			yield return new WaitForSeconds( 1f );
		}else {
			yield return new WaitForSeconds( 0.1f );
		}

        loadingUI.SetActive( true );
		
        bool isStartGDPR = false;
        // An unknown code ("none", "UN" or empty) shows no panel and goes straight to PassGDPR, so
        // the caller continues at once.
        if ( Common.gdprCountryCode == "none" || 
             Common.gdprCountryCode == "UN" ||
             Common.gdprCountryCode == string.Empty || 
             Common.gdprCountryCode == string.Empty ) {
            if ( debugLabel.gameObject.activeInHierarchy ) {
                debugLabel.text += "\nNone GDPR Country Code, Start Check EU Web Server : " + Common.gdprCountryCode;
            }
            
            PassGDPR ();
        }else {

            // Linear scan with an early break, for example "DE" matches "de" because the
            // comparison ignores case, and that sets isStartGDPR.
            for ( int i = 0; i < gdprCountryCodes.Length; i++ ) {
                if ( gdprCountryCodes[i].Equals( Common.gdprCountryCode, StringComparison.InvariantCultureIgnoreCase ) ) {
                    isStartGDPR = true;
                    break;
                }
            }
			
			yield return new WaitForSeconds( 0.1f );

            if ( debugLabel.gameObject.activeInHierarchy ) {
                debugLabel.text += "\nCheck GDPR Country Code : " + Common.gdprCountryCode + " , " + isStartGDPR.ToString();
            }

            // A listed country stores the flag in both Prefs and Common, but the panel appears
            // only while isAgreeGDPR is still false, so a user who agreed once passes through on
            // every later run.
            if ( isStartGDPR ) {
                Prefs.SetBoolean( PrefsKeys.is_GDPR_EU_Country , true );

                Common.isGDPRCountry = true;
                
                if(!Prefs.GetBoolean( PrefsKeys.isAgreeGDPR, false ) ) {
                    OnStartGDPRCheck( isIntro );
                }else {
                    PassGDPR();
                }
            }else {
                // An unlisted country clears the stored flag but leaves Common.isGDPRCountry as it
                // was.
                Prefs.SetBoolean(PrefsKeys.is_GDPR_EU_Country, false);
                PassGDPR();
            }
        }
    }

    /// <summary>
    /// Shows only the panel for the current flow and hides the loading UI, while both close buttons
    /// are enabled in either flow.
    /// </summary>
    public void OnStartGDPRCheck( bool isIntro ) {
        this.isIntro = isIntro;
        loadingUI.SetActive( false );

        if ( isIntro ) {
            introGDPRCheckObject.SetActive( true );
            settingGDPRCheckObject.SetActive( false );
        }else {
            introGDPRCheckObject.SetActive( false );
            settingGDPRCheckObject.SetActive( true );
        }

        introCloseButton.SetActive( true );
        settingCloseButton.SetActive( true );
    }

    /// <summary>
    /// Persisting isAgreeGDPR is what lets later Initialize runs skip the prompt. onAgree stays
    /// null if Initialize was never run, hence the check.
    /// </summary>
    public void OnAgrre () {
        if( introGDPRCheckObject.activeInHierarchy ) {
            introGDPRCheckObject.SetActive( false );
        }
        if( settingGDPRCheckObject.activeInHierarchy ) {
            settingGDPRCheckObject.SetActive( false );
        }

        Prefs.SetBoolean( PrefsKeys.isAgreeGDPR , true );
        if(onAgree != null)
            onAgree();
    }

    /// <summary>
    /// In the intro flow a refusal quits at once, while from settings it first shows the
    /// confirmation panel that OnClickAppQuit and OnClickCloseAppQuit act on.
    /// </summary>
    public void OnDisagree () {

        if ( isIntro ) {
            AppQuit();
        }else {
            settingGDPRAppCloseObject.SetActive( true );
        }
    }

    public void OnCloseSettingGDPRCheckObject() {
        if ( settingGDPRCheckObject.activeInHierarchy ) {
            settingGDPRCheckObject.SetActive( false );
        }
    }

    public void OnClickAppQuit() {
        AppQuit();
    }

    public void OnClickCloseAppQuit() {
        settingGDPRAppCloseObject.SetActive( false );
    }

	/// <summary>
	/// Shared exit for every case that needs no prompt, so the caller proceeds exactly as it would
	/// after an explicit agreement.
	/// </summary>
	public void PassGDPR() {
		loadingUI.SetActive( false );

		if ( introGDPRCheckObject.activeInHierarchy ) {
			introGDPRCheckObject.SetActive( false );
		}
		if ( settingGDPRCheckObject.activeInHierarchy ) {
			settingGDPRCheckObject.SetActive( false );
		}
		if( onAgree != null )
			onAgree();
	}

    public void OnClickLearnMoreButton() {
        Application.OpenURL( "http://gdprinfo.example:33364/GdprServer/aosdesc.html" );
    }

    /// <summary>
    /// Polls the request once per frame, summing Time.deltaTime, and gives up once more than 3
    /// seconds have passed without completion.
    /// </summary>
    IEnumerator CheckEUWebServer () {
        string url = "http://gdprinfo.example:33364/GdprServer/euip.aspx";
        float timer = 0f;
        float timeOut = 3f;
        bool failed = false;

        WWW www = new WWW( url );

        do {
            if ( timer > timeOut ) {
                failed = true;
                break;
            }

            timer += Time.deltaTime;

            yield return null;
        } while ( !www.isDone );

        // A request error or timeout is treated like a listed country, so the prompt still appears
        // unless agreement was already stored.
        if ( failed || ( !string.IsNullOrEmpty( www.error ) ) ) {
            Debug.LogError( "www.error=" + www.error );
            if ( debugLabel.gameObject.activeInHierarchy ) {
                debugLabel.text += "\nChecked EU Web Server WWW error OR TimeOut";
            }
            www.Dispose();
            
            Common.isGDPRCountry = true;
            
            Prefs.SetBoolean( PrefsKeys.is_GDPR_EU_Country , true );
            if(!Prefs.GetBoolean( PrefsKeys.isAgreeGDPR , false ) ) {
                OnStartGDPRCheck ( isIntro );
            }else {
                PassGDPR ();
            }
            yield break;
        }
        
        if ( debugLabel.gameObject.activeInHierarchy ) {
            debugLabel.text += "\nChecked EU Web Server : " + www.text;
        }

        // Only the exact reply "Y" counts as a consent country, and any other text passes straight
        // to PassGDPR.
        if ( www.text == "Y" ) {
            Common.isGDPRCountry = true;
            Prefs.SetBoolean( PrefsKeys.is_GDPR_EU_Country , true );
            if(!Prefs.GetBoolean( PrefsKeys.isAgreeGDPR , false ) ) {
                OnStartGDPRCheck ( isIntro );
            }else {
                PassGDPR ();
            }
        }else {
            Common.isGDPRCountry = false;
            Prefs.SetBoolean( PrefsKeys.is_GDPR_EU_Country , false );
            PassGDPR ();
        }
        www.Dispose();
    }

    // Update is called once per frame
    void Update () {

    }

    public void AppQuit() {
        StartCoroutine (OnConfirmAppQuit ());
    }

    /// <summary>
    /// Clears the stored agreement first so the next launch asks again, then shows the loading UI
    /// for half a second before ending the process, with Application.Quit as the last call.
    /// </summary>
    private IEnumerator OnConfirmAppQuit() {
        Prefs.SetBoolean ( PrefsKeys.isAgreeGDPR , false );
        
        loadingUI.SetActive( true );
        yield return new WaitForSeconds (0.5f);
        loadingUI.SetActive( false );

        foreach (System.Diagnostics.ProcessThread pt in System.Diagnostics.Process.GetCurrentProcess ().Threads)
            pt.Dispose();

        System.Diagnostics.Process.GetCurrentProcess ().Kill ();
        Application.Quit ();
    }
}
