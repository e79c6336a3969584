using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Facebook.Unity;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// J24 ads, J25 app events, J26 device language and country, J27 more games.
public class ServiceJobsTests : TestBase
{
	/// <summary>
	/// Unit ids that tests add to AdBase.FailingUnits or SilentUnits, so that only that unit fails
	/// or never answers while the other units load normally.
	/// </summary>
	const string AdxBanner = "YOUR_ADX_BANNER_UNIT_ID", AdxInterstitial = "YOUR_ADX_INTERSTITIAL_UNIT_ID", Rewarded = "YOUR_ADMOB_REWARDED_UNIT_ID";

	/// <summary>
	/// Reads a private instance field by reflection for checks that have no public accessor; a
	/// misspelt name makes GetField return null, and the call then throws NullReferenceException.
	/// </summary>
	static T Get<T>(object o, string field)
	{
		return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
	}

	[Fact]
	public void J24_Ads_BannerInterstitialAndRewardedVideo()
	{
		AdMobMediationManager ads = AdMobMediationManager.Instance;
		// The first Initialize loads the banner, interstitial and rewarded units; the banner is
		// loaded but not shown until ShowBanner.
		ads.Initialize();
		BannerView banner = Get<BannerView>(ads, "_SmallBannerView_Adx");
		Assert.True(banner.IsLoaded() && !banner.IsShown);
		Assert.True(ads.isLoadedInterstitial && ads._Interstitial_Adx.IsLoaded() && ads.CheckLoadReward());
		// A second Initialize must keep the existing banner, not build a new one, which
		// Assert.Same checks by reference.
		ads.Initialize();
		Assert.Same(banner, Get<BannerView>(ads, "_SmallBannerView_Adx"));
		ads.ShowBanner();
		Assert.True(banner.IsShown);
		ads.HideBanner();
		Assert.False(banner.IsShown);

		int closed = 0;
		// Showing consumes the interstitial at once, and the close callback lands between 0.45 and
		// 0.55 seconds: none after 0.45, one after 0.1 more, and by then a new interstitial is
		// loaded.
		ads.ShowInterstitialAdx(() => closed++);
		Assert.False(ads._Interstitial_Adx.IsLoaded());
		Run(0.45f);
		Assert.Equal(0, closed);
		Run(0.1f);
		Assert.Equal(1, closed);
		Assert.True(ads.isLoadedInterstitial && ads._Interstitial_Adx.IsLoaded());

		List<AdsResult> results = new List<AdsResult>();
		// The first show plays to the end and reports Rewarded; with ViewerSkips set, the second
		// reports Closed. The count stays at the 1 left by the interstitial, so neither show calls
		// its close action once it has reported a result.
		ads.ShowRewardBasedVideo((r, m) => results.Add(r), () => closed++);
		Run(1.5f);
		RewardBasedVideoAd.ViewerSkips = true;
		ads.ShowRewardBasedVideo((r, m) => results.Add(r), () => closed++);
		Run(1.5f);
		Assert.Equal(new[] { AdsResult.Rewarded, AdsResult.Closed }, results);
		Assert.Equal(1, closed);
	}

	[Fact]
	public void Ads_FailedAdxUnitsFallBackToPlainUnits()
	{
		// The failing Adx interstitial leaves _Interstitial_Adx null and the plain interstitial
		// loaded, while the silent Adx banner never reports either way.
		AdBase.FailingUnits.Add(AdxInterstitial);
		AdBase.SilentUnits.Add(AdxBanner);
		AdMobMediationManager ads = AdMobMediationManager.Instance;
		ads.Initialize();
		Assert.Null(ads._Interstitial_Adx);
		Assert.True(ads.isLoadedInterstitial && ads._Interstitial.IsLoaded());

		// the Adx banner fails late, after the banner was asked for: the plain one shows, the plain interstitial stays
		ads.ShowBanner();
		BannerView adx = Get<BannerView>(ads, "_SmallBannerView_Adx");
		// Calling the failure handler by hand plays a late "No fill". It destroys the Adx banner
		// and clears its field, and because a show was already requested, the plain banner is
		// loaded and shown.
		ads.HandleAdFailedToLoadAdx(adx, new AdFailedToLoadEventArgs { Message = "No fill" });
		Assert.True(adx.IsDestroyed);
		Assert.Null(Get<BannerView>(ads, "_SmallBannerView_Adx"));
		BannerView plain = Get<BannerView>(ads, "_SmallBannerView");
		Assert.True(plain.IsLoaded() && plain.IsShown);
		ads.HideBanner();
		Assert.False(plain.IsShown);

		// the Adx show shows the plain unit that stood in
		Assert.True(ads.isLoadedInterstitial && ads._Interstitial.IsLoaded());
		int closed = 0;
		// With no Adx unit, this call shows and consumes the plain interstitial, and its close
		// arrives within 0.6 seconds.
		ads.ShowInterstitialAdx(() => closed++);
		Assert.False(ads._Interstitial.IsLoaded());
		Run(0.6f);
		Assert.Equal(1, closed);
	}

	[Fact]
	public void Ads_InterstitialCloseCallbackWithoutAdOrOffline()
	{
		// With the Adx interstitial silent, nothing is loaded, yet the close callback still fires
		// between 0.45 and 0.55 seconds after the show, so a caller waiting on it moves on.
		AdBase.SilentUnits.Add(AdxInterstitial);
		AdMobMediationManager ads = AdMobMediationManager.Instance;
		ads.Initialize();
		int closed = 0;
		ads.ShowInterstitialAdx(() => closed++);
		Run(0.45f);
		Assert.Equal(0, closed);
		Run(0.1f);
		Assert.Equal(1, closed);

		// Offline, the callback still comes within 0.6 seconds, bringing the count to 2.
		Application.internetReachability = NetworkReachability.NotReachable;
		ads.ShowInterstitialAdx(() => closed++);
		Run(0.6f);
		Assert.Equal(2, closed);
	}

	[Fact]
	public void Ads_RewardedVideoLoadFailTimeoutAndOffline()
	{
		// A failing rewarded unit reports LoadFail within one second.
		AdBase.FailingUnits.Add(Rewarded);
		AdMobMediationManager ads = AdMobMediationManager.Instance;
		ads.Initialize();
		List<AdsResult> results = new List<AdsResult>();
		int closed = 0;
		ads.ShowRewardBasedVideo((r, m) => results.Add(r), () => closed++);
		Run(1f);
		Assert.Equal(new[] { AdsResult.LoadFail }, results);

		AdBase.FailingUnits.Clear();
		// A silent unit reports LoadFail only after a timeout between 4.9 and 5.2 seconds: one
		// result at 4.9 seconds, two after 0.3 more.
		AdBase.SilentUnits.Add(Rewarded);
		ads.ShowRewardBasedVideo((r, m) => results.Add(r), () => closed++);
		Run(4.9f);
		Assert.Single(results);
		Run(0.3f);
		Assert.Equal(new[] { AdsResult.LoadFail, AdsResult.LoadFail }, results);

		// Offline, no result arrives in 6 seconds, but the close action runs once, taking closed
		// from 0 to 1.
		Application.internetReachability = NetworkReachability.NotReachable;
		ads.ShowRewardBasedVideo((r, m) => results.Add(r), () => closed++);
		Run(6f);
		Assert.Equal(2, results.Count);
		Assert.Equal(1, closed);
	}

	[Fact]
	public void J25_AppEvents_LoggedWithParameters()
	{
		FacebookManager fb = FacebookManager.Instance;
		// Initialize sets FB.IsInitialized and logs ActivatedApp as event 0.
		fb.Initialize();
		Assert.True(FB.IsInitialized);
		Assert.Equal(AppEventName.ActivatedApp, FB.LoggedEvents[0].Name);

		fb.LogAppEvent("StageClear", "Stage 3", "Stage-3", true);
		fb.LogAppEventBuyItem("BuyItem", "Weapon", "y1h", 100f);
		fb.LogPurchase("ChargeShopDia", "crystal01", 1.99f, "USD");
		// LogAppEventBuyItem writes two events. The first is SpentCredits, with 100 to sum and the
		// item and type as custom parameters; the second is named after its first argument, with
		// the item in Description. So indexes 2 and 3 come from one call, and the purchase lands
		// at 4.
		AppEvent stage = FB.LoggedEvents[1], spent = FB.LoggedEvents[2], buy = FB.LoggedEvents[3], purchase = FB.LoggedEvents[4];
		Assert.Equal("StageClear", stage.Name);
		Assert.Equal("Stage 3", stage.Parameters[AppEventParameterName.ContentID]);
		Assert.Equal("Stage-3", stage.Parameters[AppEventParameterName.Description]);
		Assert.Equal(true, stage.Parameters[AppEventParameterName.Success]);
		Assert.Equal(AppEventName.SpentCredits, spent.Name);
		Assert.Equal(100f, spent.ValueToSum);
		Assert.Equal("y1h", spent.Parameters["BuyItem"]);
		Assert.Equal("Weapon", spent.Parameters["Type"]);
		Assert.Equal("BuyItem", buy.Name);
		Assert.Equal("y1h", buy.Parameters[AppEventParameterName.Description]);
		Assert.Equal(AppEventName.Purchased, purchase.Name);
		Assert.Equal(1.99f, purchase.ValueToSum);
		Assert.Equal("crystal01", purchase.Parameters["ChargeShopDia"]);
		Assert.Equal("USD", purchase.Parameters[AppEventParameterName.Currency]);

		// Each Initialize logs ActivatedApp again, making six events with the new one at index 5.
		fb.Initialize();
		Assert.Equal(6, FB.LoggedEvents.Count);
		Assert.Equal(AppEventName.ActivatedApp, FB.LoggedEvents[5].Name);
	}

	[Fact]
	public void J26_DeviceLanguageAndCountry()
	{
		Environment.SetEnvironmentVariable("LC_ALL", "ko_KR.UTF-8");
		// Once a language is known, changing LC_ALL to ja_JP no longer changes it, but
		// GetDeviceLangByAds reads the current locale and gives "jp".
		Assert.Equal(LanguageType.Korean, Common.GetSystemLanguage());
		Environment.SetEnvironmentVariable("LC_ALL", "ja_JP.UTF-8");
		Assert.Equal(LanguageType.Korean, Common.GetSystemLanguage());
		Assert.Equal("jp", Common.GetDeviceLangByAds());
		// an unreadable stored value is replaced by English
		Prefs.SetString(PrefsKeys.Language, "Klingon");
		// The unreadable value is overwritten in prefs with "English", not just ignored.
		Assert.Equal(LanguageType.English, Common.GetSystemLanguage());
		Assert.Equal("English", Prefs.GetString(PrefsKeys.Language, string.Empty));
		// Fills both gdprCountryCode and userCountryCode from the locale, "jp" for ja_JP.
		Common.GetGDPRCountryCode();
		Assert.Equal("jp", Common.gdprCountryCode);
		Assert.Equal("jp", Common.userCountryCode);
	}

	[Fact]
	public void Common_LocaleBranchesMapToLanguageAndAdCountry()
	{
		// Each case is locale:LanguageType name:ad country code, split on ':'. Unlike
		// GetSystemLanguage, GetDeviceLang follows every LC_ALL change, and an unknown locale
		// gives English and "us".
		string[] cases = { "ko_KR:Korean:kr", "zh_CN:Chinese_Simplified:cn", "zh_TW:Chinese_Traditional:tw", "in_ID:Indonesian:id",
			"hi_IN:Hindi:in", "vi_VN:Vietnamese:vn", "xx_YY:English:us" };
		foreach (string c in cases)
		{
			string[] p = c.Split(':');
			Environment.SetEnvironmentVariable("LC_ALL", p[0] + ".UTF-8");
			Assert.Equal(p[1], Common.GetDeviceLang().ToString());
			Assert.Equal(p[2], Common.GetDeviceLangByAds());
		}
		// The "C" locale carries no country, so userCountryCode becomes "none".
		Environment.SetEnvironmentVariable("LC_ALL", "C");
		Common.GetGDPRCountryCode();
		Assert.Equal("none", Common.userCountryCode);
	}

	// ---- J27: a local server stands for the more-games address ----

	HttpListener server;
	/// <summary>
	/// Per-path request counts; the listener thread writes them and tests read them, so every
	/// access takes lock(hits).
	/// </summary>
	readonly Dictionary<string, int> hits = new Dictionary<string, int>();
	/// <summary>
	/// Body returned for any path ending in ".json"; every other path gets the fixed image bytes.
	/// </summary>
	string moreList;

	void Serve(string json)
	{
		moreList = json;
		// Binding port 0 lets the system choose a free loopback port; the probe is stopped so
		// HttpListener can take that number.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		Environment.SetEnvironmentVariable("WWW_REWRITE", "https://cdn.example/=http://127.0.0.1:" + port + "/");
		// Serves one request at a time until the listener stops; GetContext throws once Dispose
		// closes the listener, which ends the thread.
		new Thread(() =>
		{
			while (server.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = server.GetContext(); } catch (Exception) { return; }
				string path = ctx.Request.Url.AbsolutePath;
				lock (hits) hits[path] = (hits.ContainsKey(path) ? hits[path] : 0) + 1;
				// a PNG header of an 8x4 image
				byte[] body = path.EndsWith(".json") ? Encoding.UTF8.GetBytes(moreList)
					: new byte[] { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 8, 0, 0, 0, 4 };
				ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
			}
		}) { IsBackground = true }.Start();
	}

	public override void Dispose()
	{
		// Clears the rewrite so later tests do not reach a closed port, and closing the listener
		// also stops the serving thread.
		base.Dispose();
		Environment.SetEnvironmentVariable("WWW_REWRITE", null);
		if (server != null) server.Close();
	}

	int Hits(string path) { lock (hits) return hits.ContainsKey(path) ? hits[path] : 0; }

	// as Logo does: yield return StartCoroutine(MoreGameManager.Instance.Initialize()), frames until it ends
	static MoreGameManager InitializeMoreGames()
	{
		// Pumps frames every 2 ms until the coroutine ends or 20 seconds pass; Assert.True fails
		// the test if the limit was reached.
		MoreGameManager mgr = MoreGameManager.Instance;
		bool done = false;
		mgr.StartCoroutine(Track(mgr.Initialize(), () => done = true));
		for (DateTime end = DateTime.Now.AddSeconds(20); !done && DateTime.Now < end; Thread.Sleep(2)) Host.Frame();
		Assert.True(done);
		return mgr;
	}

	static IEnumerator Track(IEnumerator routine, Action done)
	{
		// Yielding an IEnumerator runs it as a nested coroutine, so done runs only after
		// Initialize has fully finished.
		yield return routine;
		done();
	}

	/// <summary>
	/// Builds the more-games JSON: six image keys pointing at /img/&lt;key&gt;, and four packages
	/// written as name:iOS id:allowed countries:denied countries, with '|' between codes.
	/// </summary>
	static string MoreList(string denyAppId)
	{
		string images = "";
		foreach (string k in new[] { "BG_IMG_URL_ROW", "GOTIT_IMG_URL", "ICONBACK_IMG_URL", "MORE_IMG_URL", "START_IMG_URL", "X_IMG_URL" })
			images += "\"" + k + "\":\"https://cdn.example/img/" + k + "\",";
		string packages = "";
		foreach (string p in new[] { "com.velrovo.czw:1::", "com.a:2::kr|jp", "com.b:3:kr:kr", "com.c:4::jp" })
		{
			string[] f = p.Split(':');
			packages += (packages.Length > 0 ? "," : "") + "{\"AOS_PACKAGE\":\"" + f[0] + "\",\"iOS_APPID\":\"" + f[1] + "\",\"AOS_ALLOW_CONTRY_CODE\":\"" + f[2]
				+ "\",\"AOS_DENY_CONTRY_CODE\":\"" + f[3] + "\",\"IMG_URL\":\"https://cdn.example/img/" + f[0] + "\"}";
		}
		return "{\"DENY_APPID\":\"" + denyAppId + "\",\"RATE\":100," + images + "\"PACKAGE\":[" + packages + "]}";
	}

	[Fact]
	public void J27_MoreGames_ListFilteredAndImagesCachedOnDisk()
	{
		// Under a Korean locale only com.b and com.c are expected to remain; com.a lists kr among
		// its denied codes.
		Environment.SetEnvironmentVariable("LC_ALL", "ko_KR.UTF-8");
		Serve(MoreList("com.other.app"));
		MoreGameManager mgr = InitializeMoreGames();
		Assert.True(mgr.isDownloadComplete);
		Assert.Equal(new[] { "com.b", "com.c" }, mgr.moreGamePackages.ConvertAll(p => p.aosPackage));
		Assert.Equal(8, mgr.moreGamePackages[1].itemBGTexture.width);
		Assert.Equal(4, mgr.mainBGTexture.height);
		// Each image is requested with ".png" added and fetched once, then stored under
		// dataPath/attachments by package name or image key.
		Assert.Equal(1, Hits("/img/com.b.png"));
		Assert.True(File.Exists(Path.Combine(dataPath, "attachments", "com.c")));
		Assert.True(File.Exists(Path.Combine(dataPath, "attachments", "X_IMG_URL")));

		// A second run fetches the list again (2 hits) but no images, which are read back from the
		// disk cache with the same 8 by 4 size.
		mgr = InitializeMoreGames();
		Assert.Equal(2, Hits("/new_morelist/arcade/morelist.json"));
		Assert.Equal(1, Hits("/img/com.b.png"));
		Assert.Equal(1, Hits("/img/BG_IMG_URL_ROW.png"));
		Assert.Equal(8, mgr.moreGamePackages[0].itemBGTexture.width);
		Assert.Equal(4, mgr.closeBGTexture.height);
	}

	[Fact]
	public void MoreGames_DeniedAppOrUnreachableServerLeavesListEmpty()
	{
		// Adding this app's identifier to DENY_APPID, after '|', empties the list and stops all
		// image downloads.
		Serve(MoreList("com.other.app|" + Application.identifier));
		MoreGameManager mgr = InitializeMoreGames();
		Assert.Empty(mgr.moreGamePackages);
		Assert.Equal(0, Hits("/img/com.c.png"));

		// With no server on the rewritten port, the list stays empty but isDownloadComplete is
		// still set, so a caller waiting on it moves on.
		Environment.SetEnvironmentVariable("WWW_REWRITE", "https://cdn.example/=http://127.0.0.1:1/");
		mgr = InitializeMoreGames();
		Assert.Empty(mgr.moreGamePackages);
		Assert.True(mgr.isDownloadComplete);
	}
}
