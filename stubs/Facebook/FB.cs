// Stand-in for the Facebook SDK for Unity (Facebook.Unity): Init and app-event logging. Logged
// events are printed and kept in FB.LoggedEvents for tests to read.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);

	public static class AppEventName
	{
		public const string ActivatedApp = "fb_mobile_activate_app";
		public const string Purchased = "fb_mobile_purchase";
		public const string SpentCredits = "fb_mobile_spent_credits";
	}

	public static class AppEventParameterName
	{
		public const string ContentID = "fb_content_id";
		public const string Currency = "fb_currency";
		public const string Description = "fb_description";
		public const string Success = "fb_success";
	}

	public class AppEvent
	{
		public string Name;
		public float? ValueToSum;
		public Dictionary<string, object> Parameters;
	}

	public sealed class FB
	{
		public static readonly List<AppEvent> LoggedEvents = new List<AppEvent>();

		public static bool IsInitialized { get; private set; }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
		{
			// Sets IsInitialized and calls onInitComplete before returning, and onHideUnity is
			// ignored; the Facebook SDK completes Init asynchronously and calls onHideUnity when
			// its dialogs show or hide the game.
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void ActivateApp() { LogAppEvent(AppEventName.ActivatedApp, null, null); }

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			AppEvent ev = new AppEvent { Name = logEvent, ValueToSum = valueToSum,
				Parameters = parameters != null ? new Dictionary<string, object>(parameters) : new Dictionary<string, object>() };
			LoggedEvents.Add(ev);
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, object> p in ev.Parameters) pairs.Add(p.Key + "=" + p.Value);
			Debug.Log("FB event " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : "") + " {" + string.Join(", ", pairs.ToArray()) + "}");
		}

		public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters = null)
		{
			Dictionary<string, object> p = parameters != null ? new Dictionary<string, object>(parameters) : new Dictionary<string, object>();
			p[AppEventParameterName.Currency] = currency;
			LogAppEvent(AppEventName.Purchased, logPurchase, p);
		}
	}
}
