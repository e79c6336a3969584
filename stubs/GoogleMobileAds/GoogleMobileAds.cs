// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): an ad service that always has an
// ad. Events are raised synchronously in the SDK's order. Tests may list ad unit ids in
// AdBase.FailingUnits (their loads fail) or AdBase.SilentUnits (their loads never answer), and set
// RewardBasedVideoAd.ViewerSkips (the viewer closes a rewarded video before the reward).
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition { Bottom }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	public abstract class AdBase
	{
		public static readonly List<string> FailingUnits = new List<string>();
		public static readonly List<string> SilentUnits = new List<string>();

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		protected bool mLoaded;

		public bool IsLoaded() { return mLoaded; }

		protected void Load(string adUnitId)
		{
			if (SilentUnits.Contains(adUnitId)) return;
			if (FailingUnits.Contains(adUnitId))
			{
				mLoaded = false;
				Raise(OnAdFailedToLoad, new AdFailedToLoadEventArgs { Message = "No fill" });
				return;
			}
			mLoaded = true;
			Raise(OnAdLoaded, EventArgs.Empty);
		}

		// Opening, the subclass's own events while the ad is on screen, then closed; the ad is used up.
		protected void Present(Action whileShown)
		{
			if (!mLoaded) return;
			mLoaded = false;
			Raise(OnAdOpening, EventArgs.Empty);
			if (whileShown != null) whileShown();
			Raise(OnAdClosed, EventArgs.Empty);
		}

		// Handlers left by behaviours destroyed since (a reset world) are not called.
		protected void Raise<T>(EventHandler<T> handler, T args)
		{
			if (handler == null) return;
			foreach (EventHandler<T> h in handler.GetInvocationList())
			{
				UnityEngine.Object owner = h.Target as UnityEngine.Object;
				if ((object)owner == null || owner != null) h(this, args);
			}
		}
	}

	public class BannerView : AdBase
	{
		readonly string mAdUnitId;

		public bool IsShown { get; private set; }
		public bool IsDestroyed { get; private set; }

		// As the SDK: a banner shows itself once loaded, until hidden.
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { mAdUnitId = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			Load(mAdUnitId);
			if (mLoaded) IsShown = !IsDestroyed;
		}

		public void Show() { IsShown = !IsDestroyed && mLoaded; }
		public void Hide() { IsShown = false; }
		public void Destroy() { IsShown = false; IsDestroyed = true; mLoaded = false; }
	}

	public class InterstitialAd : AdBase
	{
		readonly string mAdUnitId;

		public InterstitialAd(string adUnitId) { mAdUnitId = adUnitId; }

		public void LoadAd(AdRequest request) { Load(mAdUnitId); }
		public void Show() { Present(null); }
		public void Destroy() { mLoaded = false; }
	}

	public class RewardBasedVideoAd : AdBase
	{
		static readonly RewardBasedVideoAd sInstance = new RewardBasedVideoAd();
		public static bool ViewerSkips;

		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;

		public static RewardBasedVideoAd Instance { get { return sInstance; } }

		public void LoadAd(AdRequest request, string adUnitId) { Load(adUnitId); }

		public void Show()
		{
			Present(() =>
			{
				Raise(OnAdStarted, EventArgs.Empty);
				if (!ViewerSkips) Raise(OnAdRewarded, new Reward { Type = "Reward", Amount = 1 });
			});
		}
	}
}
