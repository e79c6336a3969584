/*
 * Drives the lobby jobs through the built scenes by tapping UI paths, then asserts on the shared
 * static data, the popup stack and the visible labels. Each test starts from OpenLobby or from
 * scene 0 and reads state through the Player and Main shortcuts, so the asserts follow whatever
 * instances the last load created. Popups share one label and one set of accept and choose
 * buttons, so a test must close each popup with Accept or a choose button before the next step can
 * show its own text. Localized texts are compared by table key, never by literal wording.
 */
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// The lobby jobs J02-J10 driven through the lobby scene the example builds, then the rules they rest on.
public class LobbyJobsTests : TestBase
{

	/// <summary>
	/// Both are read again on every access, so after a scene reload or a restart they point at the
	/// new data and the new lobby rather than the old ones.
	/// </summary>
	static GameDataMgr.PlayerData Player { get { return GameDataMgr.playerData; } }
	static LobbyMain Main { get { return LobbyMain._instance; } }

	/// <summary>
	/// Every lobby popup writes into this one label, so it only holds the text of the popup shown
	/// last.
	/// </summary>
	static string PopupText { get { return Ui("LobbyPopup/goPopup/lbContent").GetComponent<UILabel>().text; } }
	/// <summary>
	/// The accept button closes a single-button popup; the two choose paths below confirm or cancel
	/// a two-button popup.
	/// </summary>
	const string Accept = "LobbyPopup/goPopup/goAccept/btAccept";
	const string ChooseOk = "LobbyPopup/goPopup/goChoose/btChooseAccept";
	const string ChooseCancel = "LobbyPopup/goPopup/goChoose/btChooseCancel";


	[Fact]
	public void J02_GDPR_ConsentAtIntroAndFromSettings()
	{
		// The intro flow can end in a quit that kills the process; when RunKilled returns true the
		// body is skipped in this process.
		if (ChildProcess.RunKilled(this)) return;
		// The locale must be set before the scene loads. With this one the intro is expected to
		// stop at the consent check instead of passing straight to Logo.
		Environment.SetEnvironmentVariable("LC_ALL", "de_DE.UTF-8");
		LoadSceneAndRun(0, 2f);
		GDPRController gdpr = Find<GDPRController>();
		Assert.True(gdpr.introGDPRCheckObject.activeInHierarchy);
		Assert.False(gdpr.loadingUI.activeSelf);
		Assert.Equal("Intro", SceneName);
		// Agreeing both stores the consent flag and moves on to the Logo scene in the same click.
		Click(gdpr.introGDPRCheckObject.transform.Find("Agree").gameObject);
		Assert.True(Prefs.GetBoolean(PrefsKeys.isAgreeGDPR, false));
		Assert.Equal("Logo", SceneName);

		OpenLobby();
		Tap("Option/GDPR");
		Run(0.2f);
		// Disagreeing from settings first shows the close panel and does not quit; only its Quit
		// button clears the stored consent.
		Tap("GDPRController/settingGDPRCheckObject/Disagree");
		Assert.True(Shown("GDPRController/settingGDPRAppCloseObject"));
		Assert.False(Host.IsQuit);
		Tap("GDPRController/settingGDPRAppCloseObject/Quit");
		Run(0.4f);
		Assert.False(Prefs.GetBoolean(PrefsKeys.isAgreeGDPR, true));
		NoErrors();
		// The extra second lets the quit run; nothing after it is expected to execute.
		Run(1f); // the quit kills the process here
	}

	[Fact]
	public void J03_LobbyOptions_TogglesFlipFlagLabelSpriteAndEffect()
	{
		OpenLobby();
		LobbyOption o = Find<LobbyOption>();
		AudioSource music = Ui("BGM").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Equal("V. " + Application.version, o.lbVerson_Android.text);
		// The label shows only the last 12 characters of the uuid.
		Assert.Equal(Player.uuid.Substring(Player.uuid.Length - 12), o.lbUUID.text);

		// The first tap turns shadows on. Flag, label text, button sprite and quality level all
		// change together; the second tap reverses all four, with quality level going from 7 to 6.
		Tap("Option/Shadow");
		Assert.True(GameDataMgr.optionData.shadowEffect);
		Assert.Equal("ON", o.lbShadowEffectBt.text);
		Assert.Equal("UI_BTN_YELLOW", o.btShadowSetting.spriteName);
		Assert.Equal(7, QualitySettings.GetQualityLevel());
		Tap("Option/Shadow");
		Assert.Equal("OFF", o.lbShadowEffectBt.text);
		Assert.Equal("UI_BTN_B-GRAY", o.btShadowSetting.spriteName);
		Assert.Equal(6, QualitySettings.GetQualityLevel());

		// Turning effect sound off sets the NGUI sound volume to 0, and turning it back on sets it
		// to 1.
		Tap("Option/EffectSound");
		Assert.False(GameDataMgr.optionData.effectSound);
		Assert.Equal("OFF", o.lbEffectSountBt.text);
		Assert.Equal("UI_BTN_B-GRAY", o.btSoundEffect.spriteName);
		Assert.Equal(0f, NGUITools.soundVolume);
		Tap("Option/EffectSound");
		Assert.Equal(1f, NGUITools.soundVolume);

		// Music off stops the BGM source itself, not only the flag.
		Tap("Option/Music");
		Assert.False(GameDataMgr.optionData.backgroundSound);
		Assert.Equal("OFF", o.lbEffectBackgroundBt.text);
		Assert.Equal("UI_BTN_B-GRAY", o.btSoundBackground.spriteName);
		Assert.False(music.isPlaying);
		Tap("Option/Music");
		Assert.True(music.isPlaying);

		Tap("Option/Help");
		// Opened URLs are read back from Application.lastOpenedURL, so only their ending or
		// beginning is checked.
		Assert.EndsWith("/hc/en-us", Application.lastOpenedURL);
		Tap("Option/Facebook");
		Assert.StartsWith("https://www.facebook.com/", Application.lastOpenedURL);
		NoErrors();
	}

	[Fact]
	public void J04_Language_PopupListsSixteenAndAPickRelabels()
	{
		// With this locale the first start is expected to pick language code 5, and that code is
		// the single toggled button when the popup opens.
		Environment.SetEnvironmentVariable("LC_ALL", "de_DE.UTF-8");
		OpenLobby();
		Assert.Equal(5, GameDataMgr.optionData.languageCode);
		Assert.False(Shown("LanguagePopup"));
		Tap("Option/Language");
		LanguageButton[] buttons = Ui("LanguagePopup/List").GetComponentsInChildren<LanguageButton>();
		// All 16 language buttons are built under the list, and only the one for the current code
		// has its toggle on.
		Assert.Equal(16, buttons.Length);
		Assert.Equal(new[] { 5 }, buttons.Where(b => b.toggle.value).Select(b => b.languageCode));

		// A pick closes the popup without pushing anything on the popup stack. It stores code 2,
		// switches the table's current localization to 2 and relabels the option panel, here to
		// the label asserted next.
		Click(buttons.First(b => b.languageCode == 2).gameObject);
		Assert.False(Shown("LanguagePopup"));
		Assert.Empty(Main.popupMono);
		Assert.Equal(2, GameDataMgr.optionData.languageCode);
		Assert.Equal(2, TableMgr.CurrentLocalize);
		LobbyOption o = Find<LobbyOption>();
		Assert.Equal("日本語", o.lbLanguageBt.text);
		Assert.Equal(TableMgr.LocalizeString("bshn"), o.lbLanguage.text);
		NoErrors();
	}

	[Fact]
	public void J05_SignInAndCloud_SaveStoresLoadRestoresAndRestarts()
	{
		OpenLobby();
		LobbyOption o = Find<LobbyOption>();
		// Signed out, the button offers sign-in.
		Assert.Equal("Sign In", o.lbSignInOut.text);
		// the first sign-in loads the cloud data, and accepting restarts the game
		GameDataMgr.PlayerData other = new GameDataMgr.PlayerData();
		other.gold = 777;
		// The cloud file is written before the first sign-in, so that sign-in finds data and loads
		// it: the uuid becomes the cloud one and a popup asks to restart.
		PlayGamesPlatform.SavedGames["CloudeData.sav"] = CustomMathf.SerializeToByte(other);
		Tap("Option/SignInOut");
		Assert.Equal("Sign Out", o.lbSignInOut.text);
		Assert.True(GameDataMgr.isGoogleLogin);
		Assert.Equal(other.uuid, Player.uuid);
		Assert.Equal(TableMgr.LocalizeString("ljWq"), PopupText);
		// Accepting that popup goes back to Intro, so the lobby has to be opened again before
		// anything else is tapped.
		Tap(Accept);
		Assert.Equal("Intro", SceneName);
		OpenLobby();
		o = Find<LobbyOption>();
		Tap("Option/SignInOut");
		Assert.Equal("Sign In", o.lbSignInOut.text);
		Assert.False(GameDataMgr.isGoogleLogin);
		// a later sign-in loads nothing
		Player.gold = 1234;
		Tap("Option/SignInOut");
		Assert.Equal(1234, Player.gold);
		Assert.False(Shown("LobbyPopup/goPopup"));

		Player.gold = 4321;
		// Saving writes the current player data, gold 4321, into the cloud file and stamps a save
		// time that the label then contains.
		Tap("Option/CloudSave");
		Assert.NotEqual("-", GameDataMgr.optionData.cloudSaveTime);
		Assert.Contains(GameDataMgr.optionData.cloudSaveTime, o.lbCloudTime.text);
		Assert.Equal(4321, CustomMathf.DeserializeFromByte<GameDataMgr.PlayerData>(PlayGamesPlatform.SavedGames["CloudeData.sav"]).gold);
		Tap(Accept);

		other = new GameDataMgr.PlayerData();
		other.gold = 777;
		PlayGamesPlatform.SavedGames["CloudeData.sav"] = CustomMathf.SerializeToByte(other);
		// Loading asks first; only after the choose button is the cloud data applied (gold 777 and
		// its uuid), and the accept popup after that restarts to Intro.
		Tap("Option/CloudLoad");
		Assert.Equal(TableMgr.LocalizeString("EPjS"), PopupText);
		Tap(ChooseOk);
		Assert.Equal(777, Player.gold);
		Assert.Equal(other.uuid, Player.uuid);
		Tap(Accept);
		Assert.Equal("Intro", SceneName);
		NoErrors();
	}

	[Fact]
	public void J06_Restoration_ReportsNothingThenCreditsRestoredCrystals()
	{
		OpenLobby();
		// With nothing owned, restoration only reports and credits nothing.
		Tap("Option/Restoration");
		Assert.Equal(TableMgr.LocalizeString("myBV"), PopupText);
		Tap(Accept);
		Assert.False(Shown("LobbyPopup/goPopup"));

		int crystal = Player.crystal;
		// With crystal02 owned, the popup reports 550, but the crystals are added only when that
		// popup is accepted: the count is unchanged before Accept and 550 higher after it, and the
		// lobby label follows.
		VelrovoGoogleIAB.Instance.ownedPurchases.Add("crystal02");
		Tap("Option/Restoration");
		Assert.Equal(string.Format(TableMgr.LocalizeString("YsiN"), "550"), PopupText);
		Assert.Equal(crystal, Player.crystal);
		Tap(Accept);
		Assert.Equal(crystal + 550, Player.crystal);
		Assert.Equal((crystal + 550).ToString(), Main.lbCrystal.text);

		// Offline, restoration stops at the network message.
		Application.internetReachability = NetworkReachability.NotReachable;
		Tap("Option/Restoration");
		Assert.Equal(TableMgr.LocalizeString("OUXL"), PopupText);
		NoErrors();
	}

	[Fact]
	public void J07_CashShop_GoldForCrystalsAndCrystalsThroughBilling()
	{
		// The price is set before the lobby builds the shop, so the first crystal pack shows
		// "0.99".
		VelrovoGoogleIAB.Instance.SetPrice("crystal01", "$0.99", "USD");
		OpenLobby();
		// Exactly 10 crystals pay for the first gold item: crystals go 10 to 0 and gold rises by
		// 1000.
		Player.crystal = 10;
		int gold = Player.gold;
		Tap("Goods/CashGold");
		Assert.True(Shown("CashShop/GoldList") && !Shown("CashShop/CrystalList"));
		Assert.Equal(2, Ui("CashShop/GoldList").transform.childCount);
		// The open cash shop is on top of the popup stack.
		Assert.Same(Main.cashShop, Main.popupMono.Peek());

		Tap("CashShop/GoldList/CashItem(Clone)");
		Assert.Equal(0, Player.crystal);
		Assert.Equal(gold + 1000, Player.gold);
		Assert.Equal(TableMgr.LocalizeString("w4ma"), PopupText);
		Tap(Accept);
		// With 0 crystals the second gold item raises the shortage question; two confirmations
		// lead to the crystal list with no popup left.
		Click(Ui("CashShop/GoldList").transform.GetChild(1).gameObject);
		Assert.Equal(TableMgr.LocalizeString("OI2A"), PopupText);
		Tap(ChooseOk);
		Tap(ChooseOk);
		Assert.True(Shown("CashShop/CrystalList") && !Shown("LobbyPopup/goPopup"));
		Assert.Equal("0.99", Ui("CashShop/CrystalList").transform.GetChild(0).GetComponent<CashItem>().lbBuyValue.text);

		GameObject pack = Ui("CashShop/CrystalList").transform.GetChild(0).gameObject;
		// The first click, with the billing answer left as it is, ends in a message and credits
		// nothing; then a cancelled purchase and an offline paid one each show their own message
		// and leave crystals at 0.
		Click(pack);
		Assert.Equal(TableMgr.LocalizeString("dFYN"), PopupText);
		Tap(Accept);
		VelrovoGoogleIAB.Instance.nextPurchase = VelrovoGoogleIAB.PurchaseAnswer.Cancelled;
		Click(pack);
		Assert.Equal(TableMgr.LocalizeString("lwOe"), PopupText);
		Tap(Accept);
		Application.internetReachability = NetworkReachability.NotReachable;
		VelrovoGoogleIAB.Instance.nextPurchase = VelrovoGoogleIAB.PurchaseAnswer.Paid;
		Click(pack);
		Assert.Equal(TableMgr.LocalizeString("OUXL"), PopupText);
		Tap(Accept);
		Assert.Equal(0, Player.crystal);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Online and paid, the pack credits 100 crystals and logs exactly one purchase event in
		// USD.
		Click(pack);
		Assert.Equal(100, Player.crystal);
		Assert.Equal(TableMgr.LocalizeString("w4ma"), PopupText);
		AppEvent purchase = FB.LoggedEvents.Single(e => e.Name == "fb_mobile_purchase");
		Assert.Equal("USD", purchase.Parameters["fb_currency"]);
		Tap(Accept);

		// Closing empties the popup stack.
		Tap("CashShop/Close");
		Assert.False(Shown("CashShop"));
		Assert.Empty(Main.popupMono);
		// opened as the callers open it, its close runs the callback once; a second tap runs it no more
		int closed = 0;
		Main.cashShop.gameObject.SetActive(true);
		Main.cashShop.SetShop(GoodsType.Gold, () => closed++);
		Tap("CashShop/Close");
		// Click on the now-hidden button still reaches the handler, and the callback count stays
		// at 1.
		Click(Ui("CashShop/Close"));
		Assert.Equal(1, closed);
		NoErrors();
	}

	[Fact]
	public void J08_ItemShop_BuyEquipSelectAndClose()
	{
		OpenLobby();
		// Gold 5000 and no crystals set up the arithmetic below: the shotgun at 3000 leaves 2000.
		Player.gold = 5000;
		Player.crystal = 0;
		Tap("Menu/Shop");
		Run(0.5f);
		Assert.False(Shown("Menu"));
		// The item shop replaces the menu and sits on top of the popup stack, with the first gun
		// preselected.
		Assert.Same(Find<ItemShop>(), Main.popupMono.Peek());
		Assert.True(Ui("ItemShop/GunList/W01").GetComponent<ShopItem>().toggle.value);

		// a locked weapon: its price, bought with gold once, unlocked and equipped on the preview
		Tap("ItemShop/GunList/W02");
		Assert.Equal("3000", Ui("ItemShop/TopGroup").GetComponent<ShopTopGroup>().lbPrice.text);
		Tap("ItemShop/TopGroup/Buy");
		Assert.Equal(2000, Player.gold);
		Assert.Contains("shotgun", Player.possessWeapon);
		Assert.False(Ui("ItemShop/GunList/W02").GetComponent<ShopItem>().goLock.activeSelf);
		Assert.Equal("shotgun", Player.equipWeaponID);
		// Buying equips at once: the preview character's weapon is a Shotgun instance.
		Assert.IsType<Shotgun>(SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter.weapon);

		// a character for crystals: shortage leads to the crystal shop, then the purchase shows the random machine
		Tap("ItemShop/Tabs/Character");
		Assert.True(Ui("ItemShop/CharacterList/C01").GetComponent<ShopItem>().toggle.value);
		Tap("ItemShop/CharacterList/C02");
		Tap("ItemShop/TopGroup/Buy");
		// Two confirmations of the shortage question open the crystal list; its close returns to
		// the item shop.
		Tap(ChooseOk);
		Tap(ChooseOk);
		Assert.True(Shown("CashShop/CrystalList"));
		Tap("CashShop/Close");
		Player.crystal = 60;
		// With 60 crystals the purchase charges 50 (60 to 10), equips the skin on the preview, and
		// pushes the random machine over the shop until its close.
		Tap("ItemShop/TopGroup/Buy");
		Assert.Equal(10, Player.crystal);
		Assert.True(Shown("RandomMachine"));
		Assert.Same(Main.randomMachine.GetComponent<RandomMachine>(), Main.popupMono.Peek());
		Assert.Equal("PoliceMan_01", Player.equipCharacterSkin);
		Assert.StartsWith("PoliceMan_01", SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter.name);
		Tap("RandomMachine/Close");
		Assert.Same(Find<ItemShop>(), Main.popupMono.Peek());

		// items: a fourth selection refunds the oldest; cancel refunds the picked one
		Tap("ItemShop/Tabs/Item");
		foreach (string card in new[] { "I01", "I02", "I03", "I04" })
		{
			Tap("ItemShop/ItemList/" + card);
			Tap("ItemShop/TopGroup/Buy");
		}
		// Each card is bought once. After the fourth, the first selection drops out and its cost
		// comes back, so only 200, 300 and 400 are charged: 2000 - 900 = 1100. Cancel then removes
		// item004 and refunds its 400, leaving 1500.
		Assert.Equal(2000 - 200 - 300 - 400, Player.gold);
		Assert.Equal(new[] { "item002", "item003", "item004" }, Player.selectItem);
		Tap("ItemShop/TopGroup/Cancel");
		Assert.Equal(2000 - 200 - 300, Player.gold);
		Assert.Equal(new[] { "item002", "item003" }, Player.selectItem);

		// skills: one at a time
		Tap("ItemShop/Tabs/Skill");
		Tap("ItemShop/SkillList/S01");
		Tap("ItemShop/TopGroup/Buy");
		Tap("ItemShop/SkillList/S02");
		Tap("ItemShop/TopGroup/Buy");
		// Only the first skill is kept and charged 800 (1500 to 700); the second buy takes neither
		// gold nor a slot.
		Assert.Equal(new[] { "nOC" }, Player.selectSkills);
		Assert.Equal(1500 - 800, Player.gold);

		// a pet for gold: charged, owned, equipped on the preview
		Player.gold = 2000;
		Tap("ItemShop/Tabs/Pet");
		Tap("ItemShop/PetList/P01");
		Tap("ItemShop/TopGroup/Buy");
		// The pet costs exactly the 2000 set above.
		Assert.Equal(0, Player.gold);
		Assert.Equal("Drone_01", Player.equipPet);
		Assert.StartsWith("Drone_01", SingletonMonoBehaviour<PlayerMgr>.Instance.pet.name);

		Tap("ItemShop/Back");
		// Back restores the menu and empties the popup stack.
		Run(0.5f);
		Assert.True(Shown("Menu"));
		Assert.Empty(Main.popupMono);
		NoErrors();
	}

	[Fact]
	public void J09_RewardBox_OpenShowsRewardAndWaitCloseCredits()
	{
		// LoadData gives default data. The last take is 2 hours ago with count 4, so the box can
		// open.
		GameDataMgr.LoadData();
		Player.indemnificationCount = 4;
		Player.indemnificationTakeTicks = DateTime.Now.AddHours(-2).Ticks;
		OpenLobby();
		int gold = Player.gold, shown = 0;
		// Counts interstitial openings so the test can show the close shows one ad.
		AdMobMediationManager.Instance._Interstitial_Adx.OnAdOpening += (s, e) => shown++;
		Tap("Menu/RewardBox");
		Tap("Indemnification/Box/Open");
		// The box open animation needs about 1.5 seconds before its result labels are filled.
		Run(1.5f);
		Indemnification box = Main.indemnification;
		Assert.Equal("+100", box.lbValue.text);
		Assert.EndsWith("1" + TableMgr.LocalizeString("h07b") + " 20" + TableMgr.LocalizeString("ndQn"), box.lbIndemnificationTime.text);

		Tap("Indemnification/goResult/Close");
		// The reward is credited only on close: Gold and its label rise by 100, the count goes 4
		// to 5, the take time is reset to now and the lobby button is disabled.
		Assert.Equal(gold + 100, Main.Gold);
		Assert.Equal((gold + 100).ToString(), Main.lbGold.text);
		Assert.Equal(5, Player.indemnificationCount);
		Assert.True(new TimeSpan(DateTime.Now.Ticks - Player.indemnificationTakeTicks).TotalSeconds < 5);
		Assert.Equal(1, shown);
		Assert.False(Shown("Indemnification"));
		Assert.False(Main.btIndemnification.isEnabled);
		Assert.Empty(Main.popupMono);
		NoErrors();
	}

	[Fact]
	public void J10_PopupsAndBackKey_CloseTopElseQuitPanel()
	{
		OpenLobby(3);
		int accepted = 0, cancelled = 0;
		// Each callback hides the popup itself; the choose button only runs the accept callback.
		LobbyPopup.SetChoosePopup("?", () => { accepted++; LobbyPopup.Hide(); }, () => { cancelled++; LobbyPopup.Hide(); });
		Tap(ChooseOk);
		Assert.Equal(1, accepted);
		Assert.False(Shown("LobbyPopup/goPopup"));

		Tap("Option/Language");
		LobbyPopup.SetChoosePopup("?", () => accepted++, () => cancelled++);
		// With a choose popup over the language popup, Escape runs its cancel callback and closes
		// only that popup.
		Host.PressKey(KeyCode.Escape);
		Run(0.1f);
		Assert.Equal(1, cancelled);
		Assert.Equal(1, accepted);
		Assert.False(Shown("LobbyPopup/goPopup"));
		Assert.True(Shown("LanguagePopup"));
		// On an accept-only popup, Escape runs the accept callback.
		LobbyPopup.SetAcceptPopup("!", () => accepted++);
		Host.PressKey(KeyCode.Escape);
		Run(0.1f);
		Assert.Equal(2, accepted);
		// The third Escape closes the language popup itself, which empties the stack.
		Host.PressKey(KeyCode.Escape);
		Run(0.1f);
		Assert.False(Shown("LanguagePopup"));
		Assert.Empty(Main.popupMono);

		// With nothing left on the stack, Escape opens the quit panel, and its Accept quits the
		// host.
		Host.PressKey(KeyCode.Escape);
		Run(0.1f);
		Assert.True(Shown("GameQuit"));
		Tap("GameQuit/Accept");
		Assert.True(Host.IsQuit);
		NoErrors();
	}

	// ---- the rules these jobs rest on ----

	static string SceneName { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

	[Fact]
	public void GDPR_DisagreeAtIntro_ClearsConsentAndQuits()
	{
		// The disagree path quits, so it runs in the same killable way as J02.
		if (ChildProcess.RunKilled(this)) return;
		Environment.SetEnvironmentVariable("LC_ALL", "fr_FR.UTF-8");
		LoadSceneAndRun(0, 2f);
		Click(Find<GDPRController>().introGDPRCheckObject.transform.Find("Disagree").gameObject);
		Run(0.4f);
		Assert.False(Prefs.GetBoolean(PrefsKeys.isAgreeGDPR, true));
		Run(1f); // the quit kills the process here
	}

	[Fact]
	public void GDPR_StoredConsentOtherCountryAndNoCountry_PassAtOnce()
	{
		// With consent already stored, every locale passes to Logo at once. The locale still
		// decides the EU flag: true for de_DE, false for en_US.
		Prefs.SetBoolean(PrefsKeys.isAgreeGDPR, true);
		Environment.SetEnvironmentVariable("LC_ALL", "de_DE.UTF-8");
		LoadSceneAndRun(0, 1.5f);
		Assert.Equal("Logo", SceneName);
		Assert.True(Prefs.GetBoolean(PrefsKeys.is_GDPR_EU_Country, false));

		Environment.SetEnvironmentVariable("LC_ALL", "en_US.UTF-8");
		LoadSceneAndRun(0, 1.5f);
		Assert.Equal("Logo", SceneName);
		Assert.False(Prefs.GetBoolean(PrefsKeys.is_GDPR_EU_Country, true));

		// no region: the region flag is left as it was
		Prefs.SetBoolean(PrefsKeys.is_GDPR_EU_Country, true);
		Environment.SetEnvironmentVariable("LC_ALL", "C");
		LoadSceneAndRun(0, 1.5f);
		Assert.Equal("Logo", SceneName);
		Assert.True(Prefs.GetBoolean(PrefsKeys.is_GDPR_EU_Country, false));
		NoErrors();
	}

	[Fact]
	public void Language_UnknownDeviceLanguage_StartsInEnglish()
	{
		// An unknown device language falls back to code 1, labelled English.
		Environment.SetEnvironmentVariable("LC_ALL", "xx_XX.UTF-8");
		OpenLobby();
		Assert.Equal(1, GameDataMgr.optionData.languageCode);
		Assert.Equal("English", Find<LobbyOption>().lbLanguageBt.text);
		NoErrors();
	}

	[Fact]
	public void Cloud_BadBytesKeepTheDataAndOfflineAsksForNetwork()
	{
		OpenLobby();
		// Bytes that do not deserialize are not applied at first sign-in; the local data is
		// uploaded over them, as the uuid read back shows.
		PlayGamesPlatform.SavedGames["CloudeData.sav"] = new byte[] { 1, 2, 3 };
		int gold = Player.gold;
		string uuid = Player.uuid;
		// at the first sign-in they are not loaded: the local data goes up in their place
		Tap("Option/SignInOut");
		Assert.Equal(uuid, CustomMathf.DeserializeFromByte<GameDataMgr.PlayerData>(PlayGamesPlatform.SavedGames["CloudeData.sav"]).uuid);
		PlayGamesPlatform.SavedGames["CloudeData.sav"] = new byte[] { 1, 2, 3 };
		// A confirmed load of bad bytes leaves gold and uuid unchanged and shows a message built
		// from two keys joined by a space.
		Tap("Option/CloudLoad");
		Tap(ChooseOk);
		Assert.Equal(gold, Player.gold);
		Assert.Equal(uuid, Player.uuid);
		Assert.Equal(string.Format("{0} {1}", TableMgr.LocalizeString("BgMG"), TableMgr.LocalizeString("mcqy")), PopupText);
		Tap(Accept);

		// Offline, cloud save shows the network message and keeps the save time at "-".
		Application.internetReachability = NetworkReachability.NotReachable;
		Tap("Option/CloudSave");
		Assert.Equal(TableMgr.LocalizeString("OUXL"), PopupText);
		Assert.Equal("-", GameDataMgr.optionData.cloudSaveTime);
		NoErrors();
	}

	[Fact]
	public void RewardBox_ClosedUntilItsWaitAndCountStopsAtTheCap()
	{
		GameDataMgr.LoadData();
		Player.indemnificationCount = 4;
		// 59 minutes since the last take is not enough; the tap opens nothing and the button stays
		// disabled.
		Player.indemnificationTakeTicks = DateTime.Now.AddMinutes(-59).Ticks;
		OpenLobby();
		Click(Ui("Menu/RewardBox"));
		Assert.False(Shown("Indemnification"));
		Assert.False(Main.btIndemnification.isEnabled);

		// the lobby rechecks while the box is closed
		Player.indemnificationCount = 18;
		Player.indemnificationTakeTicks = DateTime.Now.AddHours(-6).Ticks;
		// A short run lets the lobby recheck the wait and enable the button again without a
		// reload.
		Run(0.1f);
		Tap("Menu/RewardBox");
		Tap("Indemnification/Box/Open");
		Run(1.5f);
		Tap("Indemnification/goResult/Close");
		// At count 18 the count does not rise, yet the reward is still paid: default gold 800 +
		// 100 = 900.
		Assert.Equal(18, Player.indemnificationCount);
		Assert.Equal(900, Player.gold);
		NoErrors();
	}

	[Fact]
	public void ItemShop_ShortageChargesNothingAndBuysNothing()
	{
		OpenLobby();
		// One gold short of the 3000 price.
		Player.gold = 2999;
		Tap("Menu/Shop");
		Run(0.5f);
		Tap("ItemShop/GunList/W02");
		Tap("ItemShop/TopGroup/Buy");
		Assert.Equal(TableMgr.LocalizeString("OI2A"), PopupText);
		// Cancelling the shortage question leaves gold, owned weapons and the equipped weapon
		// ("y1h") unchanged, with the shop still on top.
		Tap(ChooseCancel);
		Assert.Equal(2999, Player.gold);
		Assert.DoesNotContain("shotgun", Player.possessWeapon);
		Assert.Equal("y1h", Player.equipWeaponID);
		Assert.Same(Find<ItemShop>(), Main.popupMono.Peek());
		NoErrors();
	}
}
