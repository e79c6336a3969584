/*
 * Runs the in-game options panel, which toggles three settings stored in GameDataMgr.optionData:
 * shadows, effect sound and background music. Start loads localized labels, applies the stored
 * settings to audio, and then deactivates its own GameObject, so the panel starts hidden until
 * something shows it. OnEnable repaints the button sprites each time the panel opens, and each
 * Click toggle flips its flag, updates the ON/OFF label, applies the effect, and sets the sprite
 * to yellow for on or gray for off. ClickExit closes the panel and hands over to
 * ingameMgr.ShowResult.
 */
using UnityEngine;

public class IngameOption : MonoBehaviour
{
	public IngameMgr ingameMgr;
	public UILabel lbShadowEffectBt;
	public UILabel lbEffectSountBt;
	public UILabel lbEffectBackgroundBt;
	public UILabel lbShadowEffect;
	public UILabel lbEffectSound;
	public UILabel lbEffectBackground;

	public UILabel lbSave;
	public UILabel lbContinue;
	public UILabel lbExit;

	public UILabel lbSavedDate;
	public UILabel lbSavedTitle;

    public AudioSource backgroundSound;

    public UISprite btShadowSetting;
    public UISprite btSoundEffect;
    public UISprite btSoundBackground;
    float	currentTimeScale;
	// Use this for initialization
	void Start()
	{
        // The table must be loaded before the LocalizeString lookups below.
        TableMgr.Instance.LoadTable();
        lbShadowEffect.text = TableMgr.LocalizeString("RtCC");
		lbEffectSound.text = TableMgr.LocalizeString("TNpg");
		lbEffectBackground.text = TableMgr.LocalizeString("LjTH");
		lbExit.text = TableMgr.LocalizeString("kIKj");
		lbSave.text = TableMgr.LocalizeString("R30q");
		lbShadowEffectBt.text = GameDataMgr.optionData.shadowEffect ? "ON" : "OFF";
		lbEffectSountBt.text = GameDataMgr.optionData.effectSound ? "ON" : "OFF";
		lbEffectBackgroundBt.text = GameDataMgr.optionData.backgroundSound? "ON" : "OFF";
		UpdateSavedDate();

        if (GameDataMgr.optionData.backgroundSound)
        {
            backgroundSound.Play();
        }

		// With effect sound off, every AudioSource except the one named "UI Ingame" gets
		// NGUITools.soundVolume, which silences them only when that volume is already zero.
		if ( !GameDataMgr.optionData.effectSound )
		{
			AudioSource[] effects = (AudioSource[])GameObject.FindObjectsOfType( typeof( AudioSource ) );
			for ( int i = 0; i < effects.Length; i++ )
			{
				if ( effects[i].name == "UI Ingame" )
					continue;

				effects[i].volume = NGUITools.soundVolume;
			}
		}
			
        // Deactivating here also runs OnDisable, which hides the banner.
        gameObject.SetActive(false);
        // This runs after the loop above, which only ran when effects were off, so an enabled
        // effect setting left at NGUI volume 0 is restored to full volume.
        if(GameDataMgr.optionData.effectSound && NGUITools.soundVolume == 0)
        {
            NGUITools.soundVolume = 1;
        }
	}

	/// <summary>
	/// An empty date string from GetUserDirectSaveDate means no save exists, and the saved title is
	/// then hidden.
	/// </summary>
	void UpdateSavedDate()
	{
		string savedDate = GameDataMgr.Instance.GetUserDirectSaveDate();
		if ( savedDate.Length > 0 )
		{
			lbSavedDate.text = savedDate;
			lbSavedTitle.gameObject.SetActive( true );
		}
		else
		{
			lbSavedDate.text = string.Empty;
			lbSavedTitle.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Refreshes the label right after saving so it shows the new save date.
	/// </summary>
	public void ClickUserSaveButton()
	{
		GameDataMgr.Instance.UserDirectSaveData();
		UpdateSavedDate();
	}

    /// <summary>
    /// Runs every time the panel is shown, while Start sets the labels only once, so the sprites
    /// always match the current flags.
    /// </summary>
    void OnEnable()
    {
        if (GameDataMgr.optionData.shadowEffect)
        {
            btShadowSetting.spriteName = "UI_BTN_YELLOW";
        }
        else
        {
            btShadowSetting.spriteName = "UI_BTN_B-GRAY";
        }

        if (GameDataMgr.optionData.effectSound)
        {
            btSoundEffect.spriteName = "UI_BTN_YELLOW";
        }
        else
        {
            btSoundEffect.spriteName = "UI_BTN_B-GRAY";
        }

        if (GameDataMgr.optionData.backgroundSound)
        {
            btSoundBackground.spriteName = "UI_BTN_YELLOW";
        }
        else
        {
            btSoundBackground.spriteName = "UI_BTN_B-GRAY";
        }
    }

    void OnDisable() {
        AdMobMediationManager.Instance.HideBanner ();
    }

	/// <summary>
	/// Switches the quality level between indices 7 and 6, along with the label and sprite.
	/// </summary>
	public void	ClickShadowEffect()
	{
		GameDataMgr.optionData.shadowEffect = !GameDataMgr.optionData.shadowEffect;
		if (GameDataMgr.optionData.shadowEffect)
		{
            lbShadowEffectBt.text = "ON";
			QualitySettings.SetQualityLevel(7);
		}
		else
		{
            lbShadowEffectBt.text = "OFF";
			QualitySettings.SetQualityLevel(6);
		}

        if (GameDataMgr.optionData.shadowEffect)
        {
            btShadowSetting.spriteName = "UI_BTN_YELLOW";
        }
        else
        {
            btShadowSetting.spriteName = "UI_BTN_B-GRAY";
        }
	}

	/// <summary>
	/// The new volume is pushed to every active AudioSource except "UI Ingame", so sounds already
	/// playing are muted or restored at once.
	/// </summary>
	public void	ClickEffectSound()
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

        AudioSource[] effects = (AudioSource[])GameObject.FindObjectsOfType( typeof( AudioSource ) );
		for ( int i = 0; i < effects.Length; i++ )
		{
			if ( effects[i].name == "UI Ingame" )
				continue;

			effects[i].volume = NGUITools.soundVolume;
		}

        if (GameDataMgr.optionData.effectSound)
        {
            btSoundEffect.spriteName = "UI_BTN_YELLOW";
        }
        else
        {
            btSoundEffect.spriteName = "UI_BTN_B-GRAY";
        }
	}

	/// <summary>
	/// Uses Pause rather than Stop, so turning music back on resumes where it left off.
	/// </summary>
	public void	ClickEffectBackground()
	{
		GameDataMgr.optionData.backgroundSound = !GameDataMgr.optionData.backgroundSound;
        lbEffectBackgroundBt.text = GameDataMgr.optionData.backgroundSound ? "ON" : "OFF";
		if (GameDataMgr.optionData.backgroundSound)
		{
			backgroundSound.Play();
		}
		else
		{
			backgroundSound.Pause();
		}

        if (GameDataMgr.optionData.backgroundSound)
        {
            btSoundBackground.spriteName = "UI_BTN_YELLOW";
        }
        else
        {
            btSoundBackground.spriteName = "UI_BTN_B-GRAY";
        }
	}

	/// <summary>
	/// The panel hides itself before the result screen is shown.
	/// </summary>
	public void	ClickExit()
	{
		gameObject.SetActive(false);

		ingameMgr.ShowResult ();
	}
}
