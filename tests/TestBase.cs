using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using Facebook.Unity;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

// Each test starts in a fresh world: its own persistent data folder, the host reset, the stand-ins' and the
// game's static run state back to the start (the tables stay loaded), the scene builders registered.
public abstract class TestBase : IDisposable
{
	protected readonly string dataPath;
	// what the game logs as errors, kept to be checked by NoErrors
	readonly StringWriter errors = new StringWriter();
	readonly TextWriter stderr = Console.Error;

	protected TestBase()
	{
		dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
		Environment.SetEnvironmentVariable("LC_ALL", "en_US.UTF-8");
		// the more-games list's address points at this machine, where nothing answers unless a test serves it
		Environment.SetEnvironmentVariable("WWW_REWRITE", "https://cdn.example/=http://127.0.0.1:1/");
		Host.Reset();

		if (Social.Active is PlayGamesPlatform) ((PlayGamesPlatform)Social.Active).SignOut();
		Social.Active = null;
		PlayGamesPlatform.SavedGames.Clear(); PlayGamesPlatform.Scores.Clear(); PlayGamesPlatform.Achievements.Clear();
		SetStatic(typeof(FB), "IsInitialized", false);
		FB.LoggedEvents.Clear();
		AdBase.FailingUnits.Clear(); AdBase.SilentUnits.Clear(); RewardBasedVideoAd.ViewerSkips = false;

		foreach (string p in new[] { "playerData", "optionData", "rankingDatas", "ingameData", "ingameSaveCallback", "cloudeSaveResult", "cloudeLoadResult" })
			SetStatic(typeof(GameDataMgr), p, null);
		GameDataMgr.isContinueState = false; GameDataMgr.IsLoadedGame = false; GameDataMgr.stageID = 0; GameDataMgr.currentLoadLevel = default(GameDataMgr.Scene);
		Common.userCountryCode = Common.gdprCountryCode = "none"; Common.isGDPRCountry = false;
		TableMgr.CurrentLocalize = -1;
		IngameMgr.isResult = false;
		CashItem.priceInfos.Clear();
		SetStatic(typeof(UIFadeInOut), "isTouchLock", false);
		((Dictionary<string, UnityEngine.Object>)typeof(ResourceMgr).GetField("assets", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();

		Scenes.Register();
		Console.SetError(errors);
	}

	public virtual void Dispose() { Console.SetError(stderr); }

	protected void NoErrors() { Assert.True(errors.ToString().Length == 0, errors.ToString()); }

	// a static field or property, public or not
	protected static void SetStatic(Type t, string name, object value)
	{
		const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		FieldInfo f = t.GetField(name, all);
		if (f != null) f.SetValue(null, value);
		else t.GetProperty(name, all).SetValue(null, value);
	}

	protected static void Click(GameObject go) { go.SendMessage("OnClick"); Host.Frame(); }
	protected static void Run(float seconds) { Host.Run(seconds); }
	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	protected static void LoadSceneAndRun(int index, float seconds = 1f)
	{
		Host.LoadScene(index);
		Host.Run(seconds);
	}

	// frames until done (at most a minute of game time); the clock moves on a little each frame for the web requests
	protected static void RunUntil(Func<bool> done)
	{
		for (int i = 0; i < 3600 && !done(); i++) { Host.Frame(); Thread.Sleep(1); }
	}

	protected static int SceneIndex { get { return SceneManager.GetActiveScene().buildIndex; } }

	protected static void BootToLobby()
	{
		RunUntil(() => SceneIndex >= 2);
		Run(1f);
	}

	// the lobby as the logo scene leaves it: tables, native bridge, ads and billing started, the level set
	protected static void OpenLobby(int scene = 2)
	{
		SingletonMonoBehaviour<TableMgr>.Instance.LoadTable();
		CubeZWarNative.Instance.init();
		AdMobMediationManager.Instance.Initialize();
		VelrovoIABManager.Instance.Initialize();
		GameDataMgr.currentLoadLevel = (GameDataMgr.Scene)scene;
		LoadSceneAndRun(scene);
	}

	protected static GameObject Ui(string path) { return GameObject.Find("UI Root").transform.Find(path).gameObject; }
	protected static bool Shown(string path) { return Ui(path).activeInHierarchy; }

	// a player can only press what is on screen
	protected static void Tap(string path)
	{
		Assert.True(Shown(path), path + " is not on screen");
		Click(Ui(path));
	}

	// an enemy placed as a wave places it
	protected static NpcCharacter Spawn(string id, Vector3 pos, int level = 1)
	{
		NpcCharacter e = EnemyMgr.CreateEnemy(id, level, "Enemy", pos);
		e.DeadCallback = e.GetComponent<EnemyDeadDestroy>().EnemyDead;
		return e;
	}

	// that enemy made a standing target
	protected static NpcCharacter Standing(NpcCharacter e)
	{
		e.npcAI.enabled = false;
		e.GetComponent<NavMeshAgent>().enabled = false;
		return e;
	}

	// a thumb on the stick, pushed that way to the rim; null lifts it
	protected static void Stick(UIJoystick stick, Vector2? dir)
	{
		UICamera.lastWorldPosition = stick.stickSprite.cachedTransform.position + (Vector3)(dir.GetValueOrDefault() * 200f);
		stick.SendMessage("OnPress", dir.HasValue);
	}
}
