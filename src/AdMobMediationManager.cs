/*
 * Runs one persistent Google Mobile Ads controller for a bottom smart banner, an interstitial and
 * a rewarded video. Banner and interstitial each try an Adx unit first; when that load fails, its
 * handler drops the Adx object and loads the plain unit, and the show methods use whichever object
 * remains. An interstitial show ends in a close path that waits 0.5 seconds, runs the caller's
 * closeCallback once and requests the next interstitial. Rewarded video moves through the start,
 * loaded and playing flags; a show request waits up to waitingTime seconds and reports LoadFail,
 * Rewarded or Closed through resultCallback. Initialize must run before any load or show, because
 * it sets the unit ids, waitingTime and the rewarded event handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdMobMediationManager : MonoBehaviour
{
	/// <summary>
	/// Filled on first use of Instance and reused after that.
	/// </summary>
	private static AdMobMediationManager _instance = null;

	private int stansAssetBaanerId;
	private bool isShowStansAssetBaaner = false;

	/// <summary>
	/// StartShowAd adds frame time to timer and gives up once it passes waitingTime. Initialize
	/// sets waitingTime to 5; before that it is 0, so the wait ends on the first frame that adds
	/// any time.
	/// </summary>
	private float timer = 0.0f;
	private int waitingTime = 0;

	/// <summary>
	/// After the first call, Initialize skips the one-time setup and only resets the timer and
	/// requests a rewarded load.
	/// </summary>
	private bool isInitialized = false;

	/// <summary>
	/// A non-null resultCallback means a rewarded show is pending. Each outcome handler calls it
	/// once and then clears both callbacks.
	/// </summary>
	private System.Action<AdsResult, string> resultCallback;
	/// <summary>
	/// The interstitial and rewarded paths share this field, so a new show replaces any callback
	/// still pending.
	/// </summary>
	private System.Action closeCallback;

	/// <summary>
	/// These three flags are shared by the Adx and plain interstitial units. isPlayInterstitial
	/// lets the close path run once per show; the other two block load requests that would overlap.
	/// </summary>
	public bool isPlayInterstitial = false;
	public bool isLoadedInterstitial = false;
	public bool isInterstitialLoading = false;

	public bool IsPlayingBGM = false;
	public bool IsPlayingSFX = false;

	private string bannerId = string.Empty;
	/// <summary>
	/// Holds the last ShowBanner or HideBanner choice, so LoadBanner can keep a fallback banner
	/// visible.
	/// </summary>
	private bool isShowBanner = false;

	/// <summary>
	/// Set to null when its load fails, and the null checks in ShowBanner and HideBanner depend on
	/// that.
	/// </summary>
	private BannerView _SmallBannerView_Adx;
	private BannerView _SmallBannerView;

	/// <summary>
	/// Null after its load failed; ShowInterstitialAdx reads null as "use the plain unit".
	/// </summary>
	public InterstitialAd _Interstitial_Adx;
	public InterstitialAd _Interstitial;

	private RewardBasedVideoAd _RewardBasedVideo;

	/// <summary>
	/// Rewarded states: start true and loaded false while loading, start false and loaded true when
	/// ready, both false when idle or after a failure or close. isPlayReward is true while an ad is
	/// being shown.
	/// </summary>
	private bool isPlayReward = false;
	private bool isRewardVideoLoadStart = false;
	private bool isRewardVideoLoadLoaded = false;

	private string vidioAdLoadFailMsg = string.Empty;

	private string _strAdSmallBannerUnitID_Adx = string.Empty;
	private string _strAdSmallBannerUnitID = string.Empty;
	private string _strAdMiddleBannerUnitID = string.Empty;

	private string _strAdInterstitialUnitID_Adx = string.Empty;
	private string _strAdInterstitialUnitID = string.Empty;

	private string _strAdRewardedUnitID = string.Empty;

	/// <summary>
	/// Looks for an existing component in the scene and creates a persistent object only if none is
	/// found. It does not call Initialize.
	/// </summary>
	public static AdMobMediationManager Instance {
		get {
			if(null == _instance) {
				_instance = FindObjectOfType<AdMobMediationManager>();
				if(!_instance) {
					//if no instance exists in the scene, create one
					GameObject container = new GameObject("AdMobMediationManager");
					_instance = container.AddComponent(typeof(AdMobMediationManager)) as AdMobMediationManager;
					DontDestroyOnLoad(container);
				}
			}

			return _instance;
		}
	}

	/// <summary>
	/// The timer reset and LoadRewarded run on every call; everything else runs once.
	/// </summary>
	public void Initialize() {
		timer = 0.0f;
		waitingTime = 5;

		if (!isInitialized) {
			Debug.Log ("INITIALIZING AD SYSTEM");
			isPlayReward = false;
			isInitialized = true;
			DontDestroyOnLoad (gameObject);

			// The unit ids must be set before LoadBannerAdx and LoadInterstitialAdx below, because
			// both read them.
			_strAdSmallBannerUnitID_Adx = "YOUR_ADX_BANNER_UNIT_ID";
			_strAdSmallBannerUnitID = "YOUR_ADMOB_BANNER_UNIT_ID";
			_strAdMiddleBannerUnitID = string.Empty;

			_strAdInterstitialUnitID_Adx = "YOUR_ADX_INTERSTITIAL_UNIT_ID";
			_strAdInterstitialUnitID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

			_strAdRewardedUnitID = "YOUR_ADMOB_REWARDED_UNIT_ID";

			// Handlers are attached inside the one-time block, so calling Initialize again does
			// not add them twice.
			_RewardBasedVideo = RewardBasedVideoAd.Instance;

			_RewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
			_RewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
			_RewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
			_RewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
			_RewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
			_RewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
			_RewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

			LoadBannerAdx ();
			LoadInterstitialAdx ();
		}

		// LoadRewarded has its own checks, so a repeat call does not start a second request while
		// one is loading or ready.
		LoadRewarded ();
	}

	/// <summary>
	/// Builds a default request with no targeting; the banner and interstitial loads all use it.
	/// </summary>
	private AdRequest CreateAdRequest() {
		return new AdRequest.Builder().Build();
	}

	public void LoadBannerAdx() {
		// When offline, no view is created, and ShowBanner later has nothing to show.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return;
		}
		_SmallBannerView_Adx = new BannerView(_strAdSmallBannerUnitID_Adx, AdSize.SmartBanner, AdPosition.Bottom);

		_SmallBannerView_Adx.OnAdLoaded += HandleAdLoadedAdx;
		_SmallBannerView_Adx.OnAdFailedToLoad += HandleAdFailedToLoadAdx;
		_SmallBannerView_Adx.OnAdOpening += HandleAdOpenedAdx;
		_SmallBannerView_Adx.OnAdClosed += HandleAdClosedAdx;
		_SmallBannerView_Adx.OnAdLeavingApplication += HandleAdLeftApplicationAdx;
		
		_SmallBannerView_Adx.LoadAd (CreateAdRequest ());
		// The new banner starts hidden until ShowBanner runs. This also clears isShowBanner.
		HideBanner ();
		Debug.Log ("Request Small Banner.");
	}

	public void LoadBanner() {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return;
		}
		// Runs only from HandleAdFailedToLoadAdx, as the fallback for the Adx banner.
		_SmallBannerView = new BannerView(_strAdSmallBannerUnitID, AdSize.SmartBanner, AdPosition.Bottom);
			
		_SmallBannerView.OnAdLoaded += HandleAdLoaded;
		_SmallBannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
		_SmallBannerView.OnAdOpening += HandleAdOpened;
		_SmallBannerView.OnAdClosed += HandleAdClosed;
		_SmallBannerView.OnAdLeavingApplication += HandleAdLeftApplication;

		_SmallBannerView.LoadAd (CreateAdRequest ());
		// A fallback banner loaded after the caller asked for the banner stays shown.
		if (!isShowBanner) {
			HideBanner ();
		}
		Debug.Log ("Request Small Banner.");
	}

	/// <summary>
	/// Shows whichever banners exist. After a fallback only the plain view is left.
	/// </summary>
	public void ShowBanner() {
		isShowBanner = true;
		if (_SmallBannerView_Adx != null) {
			_SmallBannerView_Adx.Show ();
		}

		if (_SmallBannerView != null) {
			_SmallBannerView.Show ();
		}

		Debug.Log ("Show Banner.");
	}

	public void HideBanner() {
		isShowBanner = false;
		if (_SmallBannerView_Adx != null) {
			_SmallBannerView_Adx.Hide ();
		}

		if (_SmallBannerView != null) {
			_SmallBannerView.Hide ();
		}

		Debug.Log ("Hide Banner.");
	}

	/// <summary>
	/// Destroys both banner views and the plain interstitial, but the fields keep their references.
	/// </summary>
	public void DestroyBanner() {
		if (_SmallBannerView_Adx != null) {
			_SmallBannerView_Adx.Destroy ();
		}

		if (_SmallBannerView != null) {
			_SmallBannerView.Destroy ();
		}

		if (_Interstitial != null) {
			_Interstitial.Destroy ();
		}

		Debug.Log ("Destroy Banner.");
	}

	public void LoadInterstitialAdx() {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return;
		}

		// The flags are shared, so this returns while an ad from either unit is loaded or loading.
		// For example, once the plain fallback has loaded, isLoadedInterstitial is true and no Adx
		// request is made.
		if (isLoadedInterstitial || isInterstitialLoading) {
			return;
		}

		isLoadedInterstitial = false;
		// One of the two load handlers clears this pair again.
		isInterstitialLoading = true;

		// Any previous instance is destroyed before the next is made.
		if (_Interstitial_Adx != null) {
			_Interstitial_Adx.Destroy ();
		}
		_Interstitial_Adx = new InterstitialAd(_strAdInterstitialUnitID_Adx);

		//Called when an ad request has successfully loaded.
		_Interstitial_Adx.OnAdLoaded += HandleInterstitialLoadedAdx;
		//Called when an ad request failed to load.
		_Interstitial_Adx.OnAdFailedToLoad += HandleInterstitialFailedToLoadAdx;

		_Interstitial_Adx.LoadAd(CreateAdRequest());
		Debug.Log("Request Interstitial Adx.");
	}

	public void ShowInterstitialAdx(System.Action closeCallback = null) {
		isPlayInterstitial = true;
		// The callback is stored before any branch, so every path that reaches the close handler
		// can run it.
		this.closeCallback = closeCallback;

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			OnCloseInterstitialAdx();
			return;
		}

		if (_Interstitial_Adx != null) {
			// Subscribed on each show and removed again in OnCloseInterstitialAdx.
			_Interstitial_Adx.OnAdClosed += OnCloseInterstitialAdx;
		}

		// After the Adx unit failed, the loaded plain unit is shown instead. When no ad is ready,
		// the close path runs at once, so the caller's closeCallback still fires after the 0.5
		// second delay and the game continues.
		if (_Interstitial_Adx == null) {
			ShowInterstitial (closeCallback);
		} else if (!isLoadedInterstitial || Application.internetReachability == NetworkReachability.NotReachable || !_Interstitial_Adx.IsLoaded()) {
			OnCloseInterstitialAdx ();
		} else {
			_Interstitial_Adx.Show ();
		}
	}

	/// <summary>
	/// Both the ad's close event and direct calls arrive here. The isPlayInterstitial check keeps
	/// the body to one run per show, and clearing isLoadedInterstitial lets the next load request
	/// get past its guard.
	/// </summary>
	public void OnCloseInterstitialAdx(object sender = null, EventArgs args = null) {
		if (!isPlayInterstitial) {
			return;
		}

		Debug.Log ("OnCloseInterstitialAdx");
		isPlayInterstitial = false;
		isLoadedInterstitial = false;
		if (_Interstitial_Adx != null) {
			_Interstitial_Adx.OnAdClosed -= OnCloseInterstitialAdx;
		}

		StartCoroutine (CloseInterstitialAdx ());
	}

	/// <summary>
	/// Waits 0.5 seconds, runs the stored callback once and then requests another Adx interstitial.
	/// </summary>
	public IEnumerator CloseInterstitialAdx() {
		Debug.Log ("CloseInterstitialAdx");
		yield return new WaitForSeconds (0.5f);
		if (closeCallback != null) {
			closeCallback();
			closeCallback = null;
		}

		LoadInterstitialAdx ();
	}

	/// <summary>
	/// This is the plain-unit version of LoadInterstitialAdx. HandleInterstitialFailedToLoadAdx
	/// calls it after clearing isInterstitialLoading, which lets it past the shared guard.
	/// </summary>
	public void LoadInterstitial() {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return;
		}

		if (isLoadedInterstitial || isInterstitialLoading) {
			return;
		}

		isLoadedInterstitial = false;
		isInterstitialLoading = true;

		if (_Interstitial != null) {
			_Interstitial.Destroy ();
		}
		_Interstitial = new InterstitialAd(_strAdInterstitialUnitID);

		//Called when an ad request has successfully loaded.
		_Interstitial.OnAdLoaded += HandleInterstitialLoaded;
		//Called when an ad request failed to load.
		_Interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;

		_Interstitial.LoadAd(CreateAdRequest());
		Debug.Log("Request Interstitial.");
	}

	public void ShowInterstitial(System.Action closeCallback = null) {
		isPlayInterstitial = true;
		this.closeCallback = closeCallback;

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			OnCloseInterstitial();
			return;
		}

		if (_Interstitial != null) {
			_Interstitial.OnAdClosed += OnCloseInterstitial;
		}

		// The ad is shown only when the flag and the SDK both report it loaded; otherwise the
		// close path runs at once and the caller continues.
		if (!isLoadedInterstitial || Application.internetReachability == NetworkReachability.NotReachable || _Interstitial == null || !_Interstitial.IsLoaded()) {
			OnCloseInterstitial ();
		} else {
			_Interstitial.Show ();
		}
	}

	public void OnCloseInterstitial(object sender = null, EventArgs args = null) {
		if (!isPlayInterstitial) {
			return;
		}

		Debug.Log ("OnCloseInterstitial");
		isPlayInterstitial = false;
		isLoadedInterstitial = false;
		if (_Interstitial != null) {
			_Interstitial.OnAdClosed -= OnCloseInterstitial;
		}

		StartCoroutine (CloseInterstitial ());
	}

	public IEnumerator CloseInterstitial() {
		Debug.Log ("CloseInterstitial");
		yield return new WaitForSeconds (0.5f);
		if (closeCallback != null) {
			closeCallback();
			closeCallback = null;
		}

		// The next request goes through LoadInterstitialAdx, so the Adx unit is tried first again.
		// A new Adx object is built even when the old one was set to null.
		LoadInterstitialAdx ();
	}

	public void HandleAdLoadedAdx(object sender, EventArgs args) {
		Debug.Log("HandleAdLoaded event received Adx : " + args);
	}
	
	/// <summary>
	/// Falls back to the plain banner. Only the failed Adx banner is destroyed and let go.
	/// </summary>
	public void HandleAdFailedToLoadAdx(object sender, AdFailedToLoadEventArgs args) {
		if (_SmallBannerView_Adx != null) {
			_SmallBannerView_Adx.Destroy ();
			_SmallBannerView_Adx = null;
		}
		LoadBanner ();

		Debug.Log("HandleFailedToReceiveAd event received with message Adx : " + args.Message);
	}

	public void HandleAdOpenedAdx(object sender, EventArgs args) {
		Debug.Log("HandleAdOpened event received Adx : " + args);
	}

	public void HandleAdClosedAdx(object sender, EventArgs args) {
		Debug.Log("HandleAdClosed event received Adx");
	}

	public void HandleAdLeftApplicationAdx(object sender, EventArgs args) {
		Debug.Log("HandleAdLeftApplication event received Adx");
	}

	#region not deli banner event

	public void HandleAdLoaded(object sender, EventArgs args) {
		Debug.Log("HandleAdLoaded event received : " + args);
	}
	
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		Debug.Log("HandleFailedToReceiveAd event received with message: " + args.Message);
	}

	public void HandleAdOpened(object sender, EventArgs args) {
		Debug.Log("HandleAdOpened event received : " + args);
	}

	public void HandleAdClosed(object sender, EventArgs args) {
		Debug.Log("HandleAdClosed event received");
	}

	public void HandleAdLeftApplication(object sender, EventArgs args) {
		Debug.Log("HandleAdLeftApplication event received");
	}

	public void HandleNativeExpressAdLoaded(object sender, EventArgs args) {
		Debug.Log("HandleNativeExpressAdAdLoaded event received");
	}

	public void HandleNativeExpresseAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		Debug.Log("HandleNativeExpressAdFailedToReceiveAd event received with message: " + args.Message);
	}
	
	public void HandleNativeExpressAdOpened(object sender, EventArgs args) {
		Debug.Log("HandleNativeExpressAdAdOpened event received");
	}
	
	public void HandleNativeExpressAdClosed(object sender, EventArgs args) {
		Debug.Log("HandleNativeExpressAdAdClosed event received");
	}
	
	public void HandleNativeExpressAdLeftApplication(object sender, EventArgs args) {
		Debug.Log("HandleNativeExpressAdAdLeftApplication event received");
	}
	
	#endregion

	/// <summary>
	/// Detaching the load handlers keeps later events from this object from changing the shared
	/// flags.
	/// </summary>
	public void HandleInterstitialLoadedAdx(object sender, EventArgs args) {
		isLoadedInterstitial = true;
		isInterstitialLoading = false;

		_Interstitial_Adx.OnAdLoaded -= HandleInterstitialLoadedAdx;
		_Interstitial_Adx.OnAdFailedToLoad -= HandleInterstitialFailedToLoadAdx;

		Debug.Log("HandleInterstitialLoaded event received Adx : " + args);
	}
	
	/// <summary>
	/// Clears both flags, drops the Adx reference so ShowInterstitialAdx takes the plain path, then
	/// requests the plain unit. The handlers are removed before the reference is set to null,
	/// because removing them needs the object.
	/// </summary>
	public void HandleInterstitialFailedToLoadAdx(object sender, AdFailedToLoadEventArgs args) {
		isLoadedInterstitial = false;
		isInterstitialLoading = false;

		_Interstitial_Adx.OnAdLoaded -= HandleInterstitialLoadedAdx;
		_Interstitial_Adx.OnAdFailedToLoad -= HandleInterstitialFailedToLoadAdx;
		if (_Interstitial_Adx != null) {
			_Interstitial_Adx = null;
		}

		LoadInterstitial ();

		Debug.Log("HandleInterstitialFailedToLoad event received with message Adx : " + args.Message);
	}

	public void HandleInterstitialOpenedAdx(object sender, EventArgs args) {
		Debug.Log("HandleInterstitialOpened event received Adx : " + args);
	}

	public void HandleInterstitialClosedAdx(object sender, EventArgs args) {
		Debug.Log("HandleInterstitialClosed event received Adx");
	}

	public void HandleInterstitialLeftApplicationAdx(object sender, EventArgs args) {
		Debug.Log("HandleInterstitialLeftApplication event received Adx");
	}

	#region not deli inter event

	public void HandleInterstitialLoaded(object sender, EventArgs args) {
		isLoadedInterstitial = true;
		isInterstitialLoading = false;

		_Interstitial.OnAdLoaded -= HandleInterstitialLoaded;
		_Interstitial.OnAdFailedToLoad -= HandleInterstitialFailedToLoad;

		Debug.Log("HandleInterstitialLoaded event received : " + args);
	}

	/// <summary>
	/// Unlike the Adx handler, this one starts no new request. The next attempt comes from the
	/// close path or an explicit load.
	/// </summary>
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		isLoadedInterstitial = false;
		isInterstitialLoading = false;

		_Interstitial.OnAdLoaded -= HandleInterstitialLoaded;
		_Interstitial.OnAdFailedToLoad -= HandleInterstitialFailedToLoad;

		Debug.Log("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}

	public void HandleInterstitialOpened(object sender, EventArgs args) {
		Debug.Log("HandleInterstitialOpened event received : " + args);
	}
	
	public void HandleInterstitialClosed(object sender, EventArgs args) {
		Debug.Log("HandleInterstitialClosed event received");
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args) {
		Debug.Log("HandleInterstitialLeftApplication event received");
	}

	#endregion
	#region RewardBasedVideo

	/// <summary>
	/// Returns true only when the device is online and a rewarded ad is ready.
	/// </summary>
	public bool CheckLoadReward() {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return false;
		}

		return isRewardVideoLoadLoaded;
	}

	public void LoadRewarded() {
		// Skipped while offline or while an ad is being shown.
		if (Application.internetReachability == NetworkReachability.NotReachable || isPlayReward) {
			return;
		}

		// Returns while a load is in progress or an ad is ready, so a request goes out only when
		// the two flags are equal.
		if ((isRewardVideoLoadStart && !isRewardVideoLoadLoaded) || (!isRewardVideoLoadStart && isRewardVideoLoadLoaded)) {
			return;
		}

		isRewardVideoLoadStart = true;
		isRewardVideoLoadLoaded = false;

		AdRequest request = new AdRequest.Builder ().Build ();
		if (_RewardBasedVideo == null) {
			return;
		}

		_RewardBasedVideo.LoadAd (request, _strAdRewardedUnitID);

		Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>> REQUEST REWARDED!");
	}

	/// <summary>
	/// When offline, only closeCallback runs and resultCallback is never called. Otherwise both
	/// callbacks are stored, isPlayReward is cleared so LoadRewarded may request, and StartShowAd
	/// waits for the result.
	/// </summary>
	public void ShowRewardBasedVideo(System.Action<AdsResult, string> resultCallback, System.Action closeCallback)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			if (closeCallback != null) {
				closeCallback();
			}
			return;
		}

		this.resultCallback = resultCallback;
		this.closeCallback = closeCallback;

		isPlayReward = false;
		LoadRewarded();

		Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>> ShowRewardBasedVideo");

		StartCoroutine (StartShowAd ());
	}

	public IEnumerator StartShowAd() {
		timer = 0.0f;

		// The loop checks once per frame. With waitingTime at 5 and about 60 frames a second, it
		// gives up after about 300 frames. If the ad loads first, HandleRewardBasedVideoLoaded
		// shows it and sets isPlayReward, which also ends the loop.
		while (isRewardVideoLoadStart && !isRewardVideoLoadLoaded && !isPlayReward) {
			timer += Time.deltaTime;

			if (timer > waitingTime) {
				Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>> Waiting OnVideoAdFailedToLoad");
				// OnVideoAdFailedToLoad clears resultCallback, so the null check in the else
				// branch below stops a second report.
				if (resultCallback != null && !isPlayReward) {
					OnVideoAdFailedToLoad ();
				}
				timer = 0.0f;

				break;
			}

			yield return new WaitForEndOfFrame ();
		}

		// Covers an ad that was already ready when the show was requested; in that case the loop
		// never ran.
		if (!isRewardVideoLoadStart && isRewardVideoLoadLoaded && !isPlayReward) {
			isPlayReward = true;
			_RewardBasedVideo.Show ();

			Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>> Reward based video ad is ready");
		} else {
			if (resultCallback != null && !isPlayReward) {
				OnVideoAdFailedToLoad ();
			}

			Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>> Reward based video ad is not ready yet Reload Start");
		}
	}

	/// <summary>
	/// Callers check resultCallback for null first. The message includes waitingTime, for example
	/// "Waiting TimeOut 5Sec". The LoadRewarded call returns at once while the earlier request is
	/// still loading.
	/// </summary>
	public void OnVideoAdFailedToLoad() {
		Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>> OnVideoAdFailedToLoad");
		resultCallback (AdsResult.LoadFail, "Waiting TimeOut "+waitingTime+"Sec"); 
		resultCallback = null;
		closeCallback = null;
		LoadRewarded ();
	}

	/// <summary>
	/// Shows the ad at once if a show is pending; otherwise it stays ready for StartShowAd or
	/// CheckLoadReward.
	/// </summary>
	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args) {
		isRewardVideoLoadStart = false;
		isRewardVideoLoadLoaded = true;

		if (resultCallback != null) {
			isPlayReward = true;
			_RewardBasedVideo.Show ();
		}

		Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>> HandleRewardBasedVideoLoaded event received " + args);
	}
	
	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		isRewardVideoLoadStart = false;
		isRewardVideoLoadLoaded = false;

		// The failure is reported, and a new request made, only when a show is pending and not yet
		// playing.
		if (resultCallback != null && !isPlayReward) {
			resultCallback (AdsResult.LoadFail, args.Message);
			resultCallback = null;
			closeCallback = null;

			LoadRewarded ();
		}

		Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>> HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
	}
	
	public void HandleRewardBasedVideoOpened(object sender, EventArgs args) {
		Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>> HandleRewardBasedVideoOpened event received");
	}
	
	public void HandleRewardBasedVideoStarted(object sender, EventArgs args) {
		Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>> HandleRewardBasedVideoStarted event received");
	}
	
	public void HandleRewardBasedVideoClosed(object sender, EventArgs args) {
		Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>> HandleRewardBasedVideoClosed event received");

		// Rewarded clears resultCallback first when it fires, so each show reports either Rewarded
		// or Closed, never both.
		if (resultCallback != null) {
			Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>> Callback HandleRewardBasedVideoClosed");
			resultCallback (AdsResult.Closed, null);
			resultCallback = null;
			closeCallback = null;
		}

		isPlayReward = false;
		isRewardVideoLoadStart = false;
		// All three flags are reset, so the delayed LoadRewarded passes its guard.
		isRewardVideoLoadLoaded = false;

		Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>> HandleRewardBasedVideoClosed");

		StartCoroutine (RewardedDone ());
	}

	/// <summary>
	/// Can be started twice for one view, once by Rewarded and once by Closed. The second
	/// LoadRewarded returns if the first has already begun loading.
	/// </summary>
	private IEnumerator RewardedDone() {
		yield return new WaitForSeconds (1);
		LoadRewarded ();
	}
	
	public void HandleRewardBasedVideoRewarded(object sender, Reward args) {
		if (resultCallback != null) {
			Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>> Callback HandleRewardBasedVideoRewarded");
			resultCallback (AdsResult.Rewarded, null);
			resultCallback = null;
			closeCallback = null;

			StartCoroutine (RewardedDone ());
		}

		Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>> HandleRewardBasedVideoRewarded");
	}

	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args) {
		Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>> HandleRewardBasedVideoLeftApplication event received");
	}

	#endregion
}
