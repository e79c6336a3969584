/*
 * Drives the lobby options panel: Awake builds the table of selectable language names and the map
 * from device language to those codes, Start resolves an unset language code and fills the
 * language popup, and OnEnable redraws the toggle buttons each time the panel shows. Toggle
 * handlers flip flags in GameDataMgr.optionData and apply them at once to quality, sound volume or
 * background music. Cloud save, cloud load and purchase restoration check reachability and sign-in
 * first, show UILoading while waiting, and report through the shared LobbyPopup, whose accept or
 * choose callbacks carry the next step.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class LobbyOption : LobbyMono
{
	/// <summary>
	/// Owner of the popup stack that the language popup is pushed on and closed from, and of the
	/// Crystal count that restoration adds to.
	/// </summary>
	public LobbyMain lobbyMain;
	public LanguagePopup languagePopup;
	public GameObject goCouponButton;
	public GameObject goCouponPopup;
	public GameObject goLogInOut;
	public GameObject btDev;

	public UILabel lbShadowEffectBt;
	public UILabel lbEffectSountBt;
	public UILabel lbEffectBackgroundBt;
	public UILabel lbLanguageBt;
	public UILabel lbUUIDBt;

	public UILabel lbDeveloper;

	public UILabel lbShadowEffect;
	public UILabel lbEffectSound;
	public UILabel lbEffectBackground;
	public UILabel lbLanguage;
	public UILabel lbRestoration;
	public UILabel lbUUID;
	public UILabel lbSignInOut;
	public UILabel lbCloudTime;
	public UILabel lbCustomer;
	public UILabel lbSave;
	public UILabel lbLoad;
    public UILabel lbUserId;
	public UILabel lbVerson_Android;
	public UILabel lbVerson_iOS;
	/// <summary>
	/// Version label that is actually written; Awake points it at the Android label, so
	/// lbVerson_iOS is never set here.
	/// </summary>
	UILabel lbVerson;

    public AudioSource backgroundSound;

    /// <summary>
    /// Language code to display name; codes 0 to 15 are the values stored in
    /// optionData.languageCode and handed to TableMgr.CurrentLocalize.
    /// </summary>
    Dictionary<int, string> languages = new Dictionary<int, string>();
	/// <summary>
	/// Device language to code; Chinese and ChineseSimplified share 3, Unknown falls back to 1, and
	/// no device language maps to 15, which can only be picked from the popup.
	/// </summary>
	Dictionary<SystemLanguage, int> languageCodes = new Dictionary<SystemLanguage, int>();

	public GDPRController gdprController;
	public GameObject gdprCheckButton;

    public UISprite btShadowSetting;
    public UISprite btSoundEffect;
    public UISprite btSoundBackground;

	void Awake()
	{
		btDev.SetActive(false);
		languages.Add(0, "한국어");
		languages.Add(1, "English");
		languages.Add(2, "日本語");
		languages.Add(3, "简化字");
		languages.Add(4, "正體字");
		languages.Add(5, "Deutsche");
		languages.Add(6, "italiano");
		languages.Add(7, "Español");
		languages.Add(8, "Français");
		languages.Add(9, "Bahasa melayu");
		languages.Add(10, "português");
		languages.Add(11, "tiếng Việt");
		languages.Add(12, "Türkçe");
		languages.Add(13, "ภาษาไทย");
		languages.Add(14, "Русский язык");
		languages.Add(15, "हिन्दी");

        languageCodes.Add( SystemLanguage.Korean, 0 );
        languageCodes.Add( SystemLanguage.English, 1 );
        languageCodes.Add( SystemLanguage.Japanese, 2 );
        languageCodes.Add( SystemLanguage.Chinese, 3 );
        languageCodes.Add( SystemLanguage.ChineseSimplified, 3 );
        languageCodes.Add( SystemLanguage.ChineseTraditional, 4 );
        languageCodes.Add( SystemLanguage.German, 5 );
        languageCodes.Add( SystemLanguage.Italian, 6 );
        languageCodes.Add( SystemLanguage.Spanish, 7 );
        languageCodes.Add( SystemLanguage.French, 8 );
        languageCodes.Add( SystemLanguage.Indonesian, 9 );
        languageCodes.Add( SystemLanguage.Portuguese, 10 );
        languageCodes.Add( SystemLanguage.Vietnamese, 11 );
        languageCodes.Add( SystemLanguage.Turkish, 12 );
        languageCodes.Add( SystemLanguage.Thai, 13 );
        languageCodes.Add( SystemLanguage.Russian, 14 );
        languageCodes.Add( SystemLanguage.Unknown, 1 );

        // The coupon button is switched on here only for a Korean device language; on other
        // devices it keeps the state the scene gives it.
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            NGUITools.SetActive(goCouponButton, true);
        }
        
		lbVerson = lbVerson_Android;

		// The GDPR button shows in a GDPR country or once agreement is stored under
		// PrefsKeys.isAgreeGDPR, which defaults to false.
		if(Common.isGDPRCountry || Prefs.GetBoolean(PrefsKeys.isAgreeGDPR,false))
		{
			gdprCheckButton.SetActive(true);
		}
		else
		{
			gdprCheckButton.SetActive(false);
		}
	}
    // Use this for initialization
    void Start()
	{
		// SetFont runs here before the language is resolved and again inside ChangeLanguage below,
		// so the labels end up in the final language.
		this.SetFont();
		lbVerson.text = string.Format("V. {0}", Application.version );


		lbShadowEffectBt.text = GameDataMgr.optionData.shadowEffect?"ON":"OFF";
		lbEffectSountBt.text = GameDataMgr.optionData.effectSound?"ON":"OFF";
		lbEffectBackgroundBt.text = GameDataMgr.optionData.backgroundSound?"ON":"OFF";
		if (GameDataMgr.optionData.backgroundSound)
		{
			this.backgroundSound.Play();
		}

		string uuid = GameDataMgr.playerData.uuid;
		// Keeps only the last 12 characters, e.g. a 36-character uuid drops its first 24, so the
		// uuid needs at least 12 characters.
		lbUUID.text = uuid.Remove( 0, uuid.Length - 12);

		// A code of -1 or less means no language chosen yet; it is taken from the device language
		// when mapped, otherwise 1, and stays stored in optionData from then on.
		if(GameDataMgr.optionData.languageCode <= -1 )
		{
			if(Application.systemLanguage != SystemLanguage.Unknown)
			{
				if(languageCodes.ContainsKey(Application.systemLanguage))
				{
					GameDataMgr.optionData.languageCode = languageCodes[Application.systemLanguage];
				}
				else
				{
					GameDataMgr.optionData.languageCode = 1; //EN
				}
			}
			else
			{
				GameDataMgr.optionData.languageCode = 1; //EN
			}
		}
		foreach (KeyValuePair<int, string> language in languages)
		{
			// One button per language, flagged as selected when its key matches the current code;
			// each calls ClickCountryCode on this object by name.
			languagePopup.CreateButton( language.Value, language.Key, this, "ClickCountryCode", GameDataMgr.optionData.languageCode == language.Key );
		}
		languagePopup.Realignment();
		// Applies the resolved code to TableMgr and relabels everything before the popup is hidden
		// until ClickLanguage opens it.
		this.ChangeLanguage();
		languagePopup.gameObject.SetActive( false );


		// Restores the NGUI volume when the saved flag says effects are on but the volume sits at
		// 0, keeping flag and volume in step as ClickEffectSound does.
		if (GameDataMgr.optionData.effectSound == true && NGUITools.soundVolume == 0f)
		{
			NGUITools.soundVolume = 1f;
		}
	}

	/// <summary>
	/// Runs on every showing of the panel, so sign-in state, cloud save time, coupon text and
	/// button sprites reflect changes made while it was hidden; yellow marks a setting on and gray
	/// marks it off.
	/// </summary>
	void OnEnable()
	{
		if (Social.localUser.authenticated)
			lbSignInOut.text = "Sign Out";
		else
			lbSignInOut.text = "Sign In";

		lbCloudTime.text = string.Format("{0} : {1}",TableMgr.LocalizeString("tvyq"), GameDataMgr.optionData.cloudSaveTime);

		if (GameDataMgr.optionData.languageCode == (int)LanguageType.Korean)
		{
			this.goCouponButton.transform.Find("Label").GetComponent<UILabel>().text = "쿠폰 입력";
		}
		else
		{
			this.goCouponButton.transform.Find("Label").GetComponent<UILabel>().text = "Coupon";
		}

        if (GameDataMgr.optionData.shadowEffect == true)
        {
            this.btShadowSetting.spriteName = "UI_BTN_YELLOW";
        }
        else
        {
            this.btShadowSetting.spriteName = "UI_BTN_B-GRAY";
        }
        if (GameDataMgr.optionData.effectSound == true)
        {
            this.btSoundEffect.spriteName = "UI_BTN_YELLOW";
        }
        else
        {
            this.btSoundEffect.spriteName = "UI_BTN_B-GRAY";
        }
        if (GameDataMgr.optionData.backgroundSound == true)
        {
            this.btSoundBackground.spriteName = "UI_BTN_YELLOW";
        }
        else
        {
            this.btSoundBackground.spriteName = "UI_BTN_B-GRAY";
        }
    }

	/// <summary>
	/// Reads each static label from TableMgr in its current localization, so it has to run after
	/// TableMgr.CurrentLocalize is set.
	/// </summary>
	void SetFont()
	{
		this.lbShadowEffect.text = TableMgr.LocalizeString("RtCC");
		this.lbEffectSound.text = TableMgr.LocalizeString("TNpg");
		this.lbEffectBackground.text = TableMgr.LocalizeString("LjTH");
		this.lbLanguage.text = TableMgr.LocalizeString("bshn");
        this.lbUserId.text = TableMgr.LocalizeString("uL4y");
		this.lbDeveloper.text = TableMgr.LocalizeString("Hdbr");
		this.lbCloudTime.text = string.Format("{0} : {1}", TableMgr.LocalizeString("tvyq"),GameDataMgr.optionData.cloudSaveTime );
		this.lbSave.text = TableMgr.LocalizeString("R30q");
		this.lbLoad.text = TableMgr.LocalizeString("BgMG");
		this.lbRestoration.text = TableMgr.LocalizeString("iIcv");
	}

	/// <summary>
	/// Applies optionData.languageCode: CurrentLocalize is set first so SetFont picks up the new
	/// strings, and the button shows the name from languages, whose indexer throws
	/// KeyNotFoundException for a code outside 0 to 15.
	/// </summary>
	void ChangeLanguage()
	{
		int languageCode = GameDataMgr.optionData.languageCode;

		TableMgr.CurrentLocalize = languageCode;
		lbLanguageBt.text = languages[ languageCode ];

		SetFont();

		Debug.Log( TableMgr.CurrentLocalize );
		// The coupon label is not taken from TableMgr: it gets Korean text for LanguageType.Korean
		// and "Coupon" for every other code.
		if (GameDataMgr.optionData.languageCode == (int)LanguageType.Korean)
		{
			this.goCouponButton.transform.Find("Label").GetComponent<UILabel>().text = "쿠폰 입력";
		}
		else
		{
			this.goCouponButton.transform.Find("Label").GetComponent<UILabel>().text = "Coupon";
		}
    }

    /// <summary>
    /// Callback from CubeZWarNative.CashRestoration. An empty string or "0" shows a plain message;
    /// any other value is formatted into the message and, once accepted, parsed as an int and added
    /// to lobbyMain.Crystal, e.g. "300" adds 300.
    /// </summary>
    void RestorationResult( string strResult )
    {
		if (strResult == string.Empty || strResult == "0")
        {
			LobbyPopup.SetAcceptPopup( TableMgr.LocalizeString("myBV")
										, ()=>{ 
											LobbyPopup.Hide();
										});
        }
        else
        {
			LobbyPopup.SetAcceptPopup( string.Format(TableMgr.LocalizeString("YsiN"), strResult)
										, ()=>{
											lobbyMain.Crystal += int.Parse(strResult);
											LobbyPopup.Hide();
										});
        }
	}

    /// <summary>
    /// Expects UILoading to be showing from ClickCloudSave; the callback hides it, refreshes the
    /// saved time only on success, and reports under the same heading key used for the Save label.
    /// </summary>
    void CloudSave()
    {
		GameDataMgr.CloudeSaveGame((isSuccess) =>
		{
			UILoading.Hide();

			if (isSuccess)
			{
				this.lbCloudTime.text = string.Format("{0} : {1}", TableMgr.LocalizeString("tvyq"), GameDataMgr.optionData.cloudSaveTime);
			}

			LobbyPopup.SetAcceptPopup(string.Format("{0} {1}",TableMgr.LocalizeString("R30q"), TableMgr.LocalizeString(isSuccess?"dhOj":"mcqy")),
			()=>{
				LobbyPopup.Hide();
			});
		});
    }

    /// <summary>
    /// Hides the loading indicator shown by ClickCloudLoad while the player confirms, then shows it
    /// again for the load itself.
    /// </summary>
    void CloudeLoad()
    {
		UILoading.Hide();

		LobbyPopup.SetChoosePopup( TableMgr.LocalizeString("EPjS")
									, ()=>{
										LobbyPopup.Hide();
										UILoading.Show();							
										GameDataMgr.CloudeLoadGame((isSuccess) => {
											UILoading.Hide();

											if (isSuccess)
											{
												lbCloudTime.text = string.Format("{0} : {1}",TableMgr.LocalizeString("tvyq"), GameDataMgr.optionData.cloudSaveTime);
												// After a successful load the accept button hides
												// the banner and loads scene 0 instead of hiding the
												// popup, so the game restarts on the loaded data.
												LobbyPopup.SetAcceptPopup( TableMgr.LocalizeString("ljWq")
																			, ()=>{
																				AdMobMediationManager.Instance.HideBanner();
																				Application.LoadLevel(0);
																			});
											}
											else
											{
												LobbyPopup.SetAcceptPopup( string.Format("{0} {1}", TableMgr.LocalizeString("BgMG"), TableMgr.LocalizeString("mcqy"))
																			, ()=>{
																				LobbyPopup.Hide();
																			});
											}
										});
									},()=>{
										LobbyPopup.Hide();
									});
    }

	/// <summary>
	/// Called by name from each language button. The popup is closed through the lobby's popup
	/// stack every time; language data and labels change only when a different code was picked.
	/// </summary>
	public void ClickCountryCode( LanguageButton languageButton )
	{
		languagePopup.Close(lobbyMain.popupMono);

		if (GameDataMgr.optionData.languageCode != languageButton.languageCode)
		{
			GameDataMgr.optionData.languageCode = languageButton.languageCode;
			this.ChangeLanguage();
		}
	}

    /// <summary>
    /// Shadows are toggled by switching the whole quality level: 7 when on, 6 when off.
    /// </summary>
    public void ClickShadowEffect()
    {
        GameDataMgr.optionData.shadowEffect = !GameDataMgr.optionData.shadowEffect;

        if (GameDataMgr.optionData.shadowEffect)
        {
            lbShadowEffectBt.text = "ON";
            QualitySettings.SetQualityLevel( 7 );
        }
        else
        {
            lbShadowEffectBt.text = "OFF";
            QualitySettings.SetQualityLevel( 6 );
        }

        if (GameDataMgr.optionData.shadowEffect == true)
        {
            this.btShadowSetting.spriteName = "UI_BTN_YELLOW";
        }
        else
        {
            this.btShadowSetting.spriteName = "UI_BTN_B-GRAY";
        }
    }

    /// <summary>
    /// The effect flag and NGUITools.soundVolume move together, 1 for on and 0 for off.
    /// </summary>
    public void ClickEffectSound()
    {
        GameDataMgr.optionData.effectSound = !GameDataMgr.optionData.effectSound;

        if (GameDataMgr.optionData.effectSound)
        {
            lbEffectSountBt.text = "ON";
            NGUITools.soundVolume = 1f;
        }
        else
        {
            lbEffectSountBt.text = "OFF";
            NGUITools.soundVolume = 0f;
        }

        if (GameDataMgr.optionData.effectSound == true)
        {
            this.btSoundEffect.spriteName = "UI_BTN_YELLOW";
        }
        else
        {
            this.btSoundEffect.spriteName = "UI_BTN_B-GRAY";
        }
    }

    public void ClickEffectBackground()
    {
        GameDataMgr.optionData.backgroundSound = !GameDataMgr.optionData.backgroundSound;
        lbEffectBackgroundBt.text = GameDataMgr.optionData.backgroundSound ? "ON" : "OFF";

        if (GameDataMgr.optionData.backgroundSound)
        {
            this.backgroundSound.Play();
        }
        else
        {
            this.backgroundSound.Pause();
        }
        if (GameDataMgr.optionData.backgroundSound == true)
        {
            this.btSoundBackground.spriteName = "UI_BTN_YELLOW";
        }
        else
        {
            this.btSoundBackground.spriteName = "UI_BTN_B-GRAY";
        }
    }

	/// <summary>
	/// Activates the popup and pushes it on lobbyMain.popupMono so that closing it, from
	/// ClickCountryCode or through the stack, pops it again.
	/// </summary>
	public void ClickLanguage()
	{
		languagePopup.gameObject.SetActive( true );
		lobbyMain.popupMono.Push(languagePopup);
	}

    /// <summary>
    /// Restoration needs a connection; offline, only a message popup appears and no native call is
    /// made.
    /// </summary>
    public void ClickRestoration()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            CubeZWarNative.Instance.CashRestoration(this.RestorationResult);
        }
        else {
			LobbyPopup.SetAcceptPopup(TableMgr.LocalizeString("OUXL")
										,()=> {
											LobbyPopup.Hide();
										});
		}
    }

    public void ClickFacebookLink()
    {
        Application.OpenURL("https://www.facebook.com/examplegamesplay");
    }

    public void ClickSignInOut()
    {
        // Signing in shows UILoading until the callback, sets isGoogleLogin to the result either
        // way and on success starts the first cloud data load; signing out casts Social.Active to
        // PlayGamesPlatform, so that must be the active platform.
        if (!Social.localUser.authenticated)
        {
            UILoading.Show();

            Social.localUser.Authenticate((bool success) =>
            {
                UILoading.Hide();

                if (success)
                {
                    this.lbSignInOut.text = "Sign Out";
					GameDataMgr.FirstLoadCloudeLoadData();
				}
				GameDataMgr.isGoogleLogin = success;
			});
        }
        else
        {
            ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
            this.lbSignInOut.text = "Sign In";
            GameDataMgr.isGoogleLogin = false;
        }
    }


    public void ClickDeveloper()
    {


    }
	
	/// <summary>
	/// UILoading is shown before any sign-in so it covers both the authenticate step and the save;
	/// CloudSave's callback hides it, and a failed sign-in hides it here with no message.
	/// </summary>
	public void ClickCloudSave() {
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			UILoading.Show();

            if (!Social.localUser.authenticated) {
				Social.localUser.Authenticate((bool success) => {
					if (success)
						this.CloudSave();
					else
						UILoading.Hide(); // Fail Auth!
				});
			} else {
				this.CloudSave();
			}
		} else {
			LobbyPopup.SetAcceptPopup(TableMgr.LocalizeString("OUXL")
										,()=> {
											LobbyPopup.Hide();
										});
		}
	}

	/// <summary>
	/// Same sign-in sequence as ClickCloudSave, but CloudeLoad hides the loading indicator straight
	/// away to ask for confirmation.
	/// </summary>
	public void ClickCloudLoad()
	{
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            UILoading.Show();

            if (!Social.localUser.authenticated)
            {
                Social.localUser.Authenticate((bool success) =>
                {
                    if (success)
                        this.CloudeLoad();
                    else
                        UILoading.Hide(); // Fail Auth!
                });
            }
            else
            {
                this.CloudeLoad();
            }
        }
        else
        {
			LobbyPopup.SetAcceptPopup(TableMgr.LocalizeString("OUXL")
										,()=> {
											LobbyPopup.Hide();
										});
		}
	}

	public void OnClickGDPRButton()
	{
		gdprController.OnStartGDPRCheck(false);
	}

	public void OnZenDeskURLOpen()
	{
		// The Korean language code opens the Korean help page; every other code opens the English
		// one.
		if (GameDataMgr.optionData.languageCode == (int)LanguageType.Korean)
		{
			Application.OpenURL("https://help.example/hc/ko");
		}
		else
		{
			Application.OpenURL("https://help.example/hc/en-us");
		}
	}
}
