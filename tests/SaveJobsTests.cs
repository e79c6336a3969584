/*
 * Drives saving, the manual save slot and continuing a run through the built scenes, and reads
 * what was written back from PlayerPrefs. Restart imitates a relaunch by clearing the host, the
 * static data and the flags while keeping the prefs, so the next OpenLobby has to load from what
 * was saved. Kill and LevelUp advance a run by hitting enemies rather than shooting, and Pool
 * reaches the private random list of abilities to check or trim what a level-up can offer. Tests
 * write by pausing or quitting the host and then compare the restored state with values captured
 * before.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// J11, J12, J23: saving, the manual save slot and continuing a run, through the scenes the example builds; then the
// rules they rest on (load defaults, when pause and quit save, the slot's kept fields, the ranking; a failed cloud
// load is in LobbyJobsTests).
public class SaveJobsTests : TestBase
{

	/// <summary>
	/// Each shortcut reads the current singleton again on every access, so after a scene load or a
	/// restart it points at the new instance.
	/// </summary>
	static GameDataMgr.PlayerData Player { get { return GameDataMgr.playerData; } }
	static PlayerCharacter Hero { get { return SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter; } }
	static PlayerAbilityMgr Ability { get { return SingletonMonoBehaviour<PlayerAbilityMgr>.Instance; } }
	static List<NpcCharacter> Enemies { get { return SingletonMonoBehaviour<EnemyMgr>.Instance.GetEnemyList(); } }
	// the abilities a level-up's picks are drawn from
	static Dictionary<string, int> Pool { get { return (Dictionary<string, int>)typeof(PlayerAbilityMgr).GetField("abilityRandomList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Ability); } }

	// the app killed and started again: the same data folder, nothing else kept
	void Restart()
	{
		Host.Reset();
		// These statics are nulled so the next load cannot reuse data still in memory; only
		// PlayerPrefs survive the restart.
		foreach (string p in new[] { "playerData", "optionData", "rankingDatas", "ingameData", "ingameSaveCallback" })
			SetStatic(typeof(GameDataMgr), p, null);
		GameDataMgr.isContinueState = false;
		GameDataMgr.IsLoadedGame = false;
		// Scenes are registered again because the host reset cleared them.
		Scenes.Register();
	}

	/// <summary>
	/// A missing key reads as an empty string, which is handed to the deserializer as it is.
	/// </summary>
	static T Saved<T>(string key) { return CustomMathf.DeserializeFromString<T>(PlayerPrefs.GetString(key, string.Empty)); }

	// kills n enemies of the wave, as shots would
	static void Kill(int n)
	{
		// Each call picks the first living enemy again, so n kills always take n different
		// enemies; a 999 hit is expected to be lethal.
		for (int i = 0; i < n; i++) Enemies.First(e => !e.isDead).Hit(999, HitType.Normal, false);
	}

	// kills until the level label says 2 (the first pick is then on its way)
	static void LevelUp()
	{
		// Up to 40 kills with a frame after each, stopping as soon as the level label leaves "1";
		// the assert fails the test if that never happens.
		for (int i = 0; i < 40 && IngameUIMgr.Instance.lbLevel.text == "1"; i++) { Kill(1); Host.Frame(); }
		Assert.Equal("2", IngameUIMgr.Instance.lbLevel.text);
	}

	[Fact]
	public void J11_PlayerData_DefaultsSavedOnPauseAndQuit_RunSnapshotOfferedThenCancelled()
	{
		OpenLobby();
		// The default player data: 800 gold, 120 crystals, one weapon, one skin, one coupon and a
		// 12-character uuid.
		Assert.Equal(800, Player.gold);
		Assert.Equal(120, Player.crystal);
		Assert.Equal(new[] { "y1h" }, Player.possessWeapon);
		Assert.Equal(new[] { "BusniessMan_01" }, Player.possessCharacterSkin);
		Assert.Equal(new[] { "TOONILAND" }, Player.couponList);
		Assert.Equal(12, Player.uuid.Length);
		Assert.Empty(GameDataMgr.rankingDatas);
		Assert.False(Shown("Continue"));

		// Pausing in the lobby writes player, option and ranking data, but no run snapshot.
		Host.Pause(true);
		Assert.Equal(Player.uuid, Saved<GameDataMgr.PlayerData>("PlayerData").uuid);
		Assert.True(Saved<GameDataMgr.OptionInfo>("OptionData").effectSound);
		Assert.Empty(Saved<List<GameDataMgr.RankingInfo>>("RankingData"));
		Assert.False(PlayerPrefs.HasKey("IngameData"));
		Host.Pause(false);

		Tap("Menu/Start");
		Run(5f);
		Assert.Equal("Ingame", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Kill(2);
		Player.gold = 500;
		// Quitting mid-run writes the 500 gold and a snapshot holding the kill count (2) and one
		// entry for each living enemy.
		Application.Quit();
		Assert.Equal(500, Saved<GameDataMgr.PlayerData>("PlayerData").gold);
		GameDataMgr.IngameData run = Saved<GameDataMgr.IngameData>("IngameData");
		Assert.Equal(2, run.enemyInfo.enemyCount);
		Assert.Equal(Enemies.Count(e => !e.isDead), run.enemyInfo.enemyInfos.Count);

		Restart();
		OpenLobby();
		// After the restart the snapshot is found, so the continue offer is up and the 500 gold
		// came back.
		Assert.True(GameDataMgr.isContinueState);
		Assert.Equal(500, Player.gold);
		// Cancelling both hides the offer and deletes the snapshot, so the next restart offers
		// nothing.
		Tap("Continue/Cancel");
		Assert.False(Shown("Continue"));
		Assert.False(GameDataMgr.isContinueState);
		Assert.False(PlayerPrefs.HasKey("IngameData"));
		Application.Quit();

		Restart();
		OpenLobby();
		Assert.False(GameDataMgr.isContinueState);
		Assert.False(Shown("Continue"));
		NoErrors();
	}

	[Fact]
	public void J12_ManualSlot_SaveShowsDate_LoadKeepsCurrencyAndContinues_ResultZeroesSlotGold()
	{
		OpenLobby();
		Tap("Menu/Start");
		Run(5f);
		// 30 gold earned in the run goes into the slot save.
		GameDataMgr.ingameData.playerInfo.gold = 30;
		Tap("IngameUIMgr/ClickOption");
		Assert.False(Shown("IngameOption/lbSavedTitle"));
		// The saved-title and date appear only after a save, and the date label equals the stored
		// date string.
		Tap("IngameOption/ClickUserSaveButton");
		Assert.True(Shown("IngameOption/lbSavedTitle"));
		Assert.Equal(PlayerPrefs.GetString("UserSavedDate"), Ui("IngameOption/lbSavedDate").GetComponent<UILabel>().text);
		Assert.NotEqual("", PlayerPrefs.GetString("UserSavedDate"));
		int savedEnemies = Enemies.Count(e => !e.isDead);
		Tap("IngameOption/ClickExit");
		Run(1f);
		Tap("IngameResult/ClickLobby");
		Run(2f);
		// Ending the run from the options adds the run gold: 800 + 30 = 830.
		Assert.Equal(830, Player.gold);

		// the lobby's data moves on after the save
		Player.crystal = 55;
		Player.reviewState = 1;
		Player.couponList.Add("SPRING");
		Player.indemnificationCount = 4;
		Player.indemnificationTakeTicks = 1234;
		Player.equipWeaponID = "changed";
		// Loading the slot continues the run with the saved enemies, yet keeps the lobby's newer
		// gold, crystals, review state, coupons and reward box fields. The equipped weapon,
		// though, is set back to "y1h".
		Tap("Menu/LoadGame");
		Run(0.5f);
		Assert.Equal("Ingame", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.True(GameDataMgr.isContinueState);
		Assert.True(GameDataMgr.IsLoadedGame);
		Assert.Equal(830, Player.gold);
		Assert.Equal(55, Player.crystal);
		Assert.Equal(1, Player.reviewState);
		Assert.Contains("SPRING", Player.couponList);
		Assert.Equal(4, Player.indemnificationCount);
		Assert.Equal(1234, Player.indemnificationTakeTicks);
		Assert.Equal("y1h", Player.equipWeaponID);
		Assert.Equal(savedEnemies, Enemies.Count);

		Run(4f);
		Tap("IngameUIMgr/ClickOption");
		Tap("IngameOption/ClickExit");
		Run(1f);
		Tap("IngameResult/ClickLobby");
		// The continued run's 30 gold is paid a second time (830 + 30 = 860), and the slot's gold
		// is then zeroed.
		Assert.Equal(860, Player.gold);
		Assert.Equal(0, Saved<GameDataMgr.IngameData>("UserSaveIngameData").playerInfo.gold);
		NoErrors();
	}

	[Fact]
	public void J23_Continue_RebuildsEnemiesCountsLevelsHealthTimeAndCooldown_CountdownResumesTime()
	{
		OpenLobby();
		// The skill is selected before the start, so the run has a skill button whose cooldown the
		// continue must restore.
		Player.selectSkills.Add("OVP");
		Tap("Menu/Start");
		Run(5f);
		LevelUp();
		Run(4.5f);
		// The first card is picked after the level-up; the skill is used afterwards to start a
		// cooldown.
		Tap("PlayerAbilityMgr/Case1");
		Run(2f);
		Tap("IngameUIMgr/SkillButton/button");
		Run(1f);
		Hero.Health -= 7;
		// Enemies are captured as id plus position, sorted, so the order of restoration does not
		// matter.
		var before = Enemies.Where(e => !e.isDead).Select(e => e.id + e.transform.position).OrderBy(s => s).ToList();
		int health = Hero.Health, exp = Ability.currecntExp;
		float playTime = Ability.playTime, cooldown = IngameUIMgr.Instance.skillButton.currentTiem;
		IngameUIMgr hud = IngameUIMgr.Instance;
		string[] labels = { hud.lbWave.text, hud.lbEnemyKill.text, hud.lbRemainWave.text, hud.lbLevel.text };
		Application.Quit();
		GameDataMgr.IngameData saved = Saved<GameDataMgr.IngameData>("IngameData");
		Dictionary<string, int> levels = saved.playerInfo.abilityInfos;
		Assert.Single(levels);
		// the picked ability saved at its top level (5)
		string picked = levels.Keys.Single();
		// The snapshot is edited by hand to put the single picked ability at level 5, then written
		// back before the restart.
		levels[picked] = 5;
		PlayerPrefs.SetString("IngameData", CustomMathf.SerializeToString(saved));
		PlayerPrefs.Save();

		Restart();
		OpenLobby();
		Tap("Continue/Continue");
		Run(0.5f);
		Assert.Equal(before, Enemies.Select(e => e.id + e.transform.position).OrderBy(s => s).ToList());
		hud = IngameUIMgr.Instance;
		Assert.Equal(labels, new[] { hud.lbWave.text, hud.lbEnemyKill.text, hud.lbRemainWave.text, hud.lbLevel.text });
		// Level 2, experience, health, play time (to two places) and the labels all match the
		// values before the quit.
		Assert.Equal(2, Ability.currentLevel);
		Assert.Equal(5, Ability.GetLevel(TableMgr.GetAbilityInfo(picked).code));
		// and kept out of the pool the picks are drawn from
		Assert.DoesNotContain(picked, Pool.Keys);
		Assert.Equal(exp, Ability.currecntExp);
		Assert.Equal(health, Hero.Health);
		Assert.Equal(playTime, Ability.playTime, 2);
		// A continue starts frozen behind a countdown with the skill button disabled; after 3
		// seconds time runs again and the cooldown is within 0.5 seconds below what it was.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("PlayerAbilityMgr/ContinueGameCount"));
		Assert.False(hud.skillButton.button.enabled);
		Run(3f);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shown("PlayerAbilityMgr/ContinueGameCount"));
		Assert.InRange(hud.skillButton.currentTiem, cooldown - 0.5f, cooldown);

		// the spawn budgets came back, and the restored enemies count on the field: with more than 10 there, a kill
		// respawns only its own kind, while its saved count is under its total
		int alive = Enemies.Count;
		// With more than 10 alive, killing one respawns its own kind while that kind's saved count
		// is below its wave total, so the number alive stays the same.
		string kind = Enemies.First(e => !e.isDead).id;
		Kill(1);
		StageInfo.WaveInfo wave = SingletonMonoBehaviour<EnemyMgr>.Instance.stageInfo.waveInfos[saved.enemyInfo.waveCount];
		Assert.True(alive > 10 && saved.enemyInfo.enemyCounts[kind] < wave.enemyInfos.Find(e => e.enemyId == kind).totalCount);
		Assert.Equal(alive, Enemies.Count);

		// saved in the break after the wave: its number and remaining kills show again from the start
		for (int i = 0; i < 40 && !hud.congWaveUpObject.activeSelf; i++) { Kill(1); Host.Frame(); }
		// Saved during the break between waves, the wave number and remaining-kill labels must
		// show the same values after continuing.
		Assert.True(hud.congWaveUpObject.activeSelf);
		labels = new[] { hud.lbWave.text, hud.lbRemainWave.text };
		Application.Quit();
		Restart();
		OpenLobby();
		Tap("Continue/Continue");
		Run(0.5f);
		Assert.Equal(labels, new[] { IngameUIMgr.Instance.lbWave.text, IngameUIMgr.Instance.lbRemainWave.text });
		NoErrors();
	}

	// ---- the rules and branches these rest on ----

	[Fact]
	public void Continue_WithPickOpen_SameCardsReopenAndTimeStaysFrozenUntilOneIsChosen()
	{
		OpenLobby();
		Tap("Menu/Start");
		Run(5f);
		// two abilities left to draw from: the third card stays hidden
		foreach (string id in Pool.Keys.Skip(2).ToList()) Pool.Remove(id);
		LevelUp();
		Run(4.5f);
		// With the pool cut to two, the third card has a null id.
		string[] offer = Ability.caseAbilitys.Select(c => c.id).ToArray();
		Assert.Null(offer[2]);
		// the experience for level 3 comes while the pick is open; that level waits for the pick
		NpcCharacter victim = Enemies.First(e => !e.isDead);
		// 20 deaths add enough experience for level 3 while the pick is open; the level waits for
		// the pick.
		for (int i = 0; i < 20; i++) PlayerAbilityMgr.EnemyDead(victim);
		Application.Quit();

		Restart();
		OpenLobby();
		Tap("Continue/Continue");
		Run(5f);
		Assert.False(Shown("PlayerAbilityMgr/ContinueGameCount"));
		// The same cards reopen with time frozen and the level still 2; picking the second card
		// sets that ability to level 1 and restarts time.
		Assert.Equal(offer, Ability.caseAbilitys.Select(c => c.id).ToArray());
		Assert.False(Ability.caseAbilitys[2].gameObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("2", IngameUIMgr.Instance.lbLevel.text);
		Tap("PlayerAbilityMgr/Case2");
		Run(2f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1, Ability.GetLevel(TableMgr.GetAbilityInfo(offer[1]).code));
		// The waiting level 3 then arrives and freezes time again for its own pick.
		Run(4.5f);
		Assert.Equal("3", IngameUIMgr.Instance.lbLevel.text);
		Assert.Equal(0f, Time.timeScale);
		NoErrors();
	}

	[Fact]
	public void Continue_SavedBeforeTheFirstWave_StartsTheFirstWave()
	{
		OpenLobby();
		Tap("Menu/Start");
		Run(1f);
		Application.Quit();

		Restart();
		OpenLobby();
		Tap("Continue/Continue");
		Run(4f);
		// A snapshot taken before the first wave starts that wave fresh: 7 enemies.
		Assert.Equal(7, Enemies.Count);
		NoErrors();
	}

	[Fact]
	public void ManualSlot_SavedWhileDead_LoadsANewRunThatEndsInTheLobby()
	{
		OpenLobby();
		Tap("Menu/Start");
		Run(5f);
		Hero.Hit(9999, HitType.Normal, false);
		Tap("IngameUIMgr/ClickOption");
		Tap("IngameOption/ClickUserSaveButton");
		// Saving while dead leaves the slot string empty.
		Assert.Equal("", PlayerPrefs.GetString("UserSaveIngameData"));
		Tap("IngameOption/ClickExit");
		Run(1f);
		Tap("IngameResult/ClickLobby");
		Run(2f);

		Tap("Menu/LoadGame");
		// Loading an empty slot starts a new run at full health and 7 enemies, not a continue;
		// ending it returns to the lobby.
		Run(5f);
		Assert.False(GameDataMgr.isContinueState);
		Assert.Equal(Hero.MaxHealth, Hero.Health);
		Assert.Equal(7, Enemies.Count);
		Tap("IngameUIMgr/ClickOption");
		Tap("IngameOption/ClickExit");
		Run(1f);
		Tap("IngameResult/ClickLobby");
		Run(2f);
		Assert.NotEqual(GameDataMgr.Scene.Ingame, GameDataMgr.currentLoadLevel);
		NoErrors();
	}

	[Fact]
	public void Save_OnLogoScene_WritesNothing()
	{
		Host.LoadScene(0);
		// Runs up to 600 frames until the manager reports the Logo scene.
		for (int i = 0; i < 600 && GameDataMgr.currentLoadLevel != GameDataMgr.Scene.Logo; i++) Host.Frame();
		Assert.Equal("Logo", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		// Neither pause nor quit on Logo writes any key.
		Host.Pause(true);
		Application.Quit();
		Assert.False(PlayerPrefs.HasKey("PlayerData"));
		Assert.False(PlayerPrefs.HasKey("OptionData"));
		Assert.False(PlayerPrefs.HasKey("RankingData"));
	}

	[Fact]
	public void Save_InRun_NoSnapshotWhilePlayerDeadOrOnceResultIsUp()
	{
		OpenLobby();
		Tap("Menu/Start");
		Run(5f);
		// While the player is dead, pausing saves player data but no run snapshot.
		Hero.Hit(99999, HitType.Normal, false);
		Host.Pause(true);
		Assert.True(PlayerPrefs.HasKey("PlayerData"));
		Assert.False(PlayerPrefs.HasKey("IngameData"));

		// revived for gold, the run is live again
		Run(2.5f);
		// After a gold revival a pause writes the snapshot again; it is deleted so the next check
		// starts clean.
		Tap("RevivalSelection/ClickGold");
		Host.Pause(true);
		Assert.True(PlayerPrefs.HasKey("IngameData"));
		PlayerPrefs.DeleteKey("IngameData");

		Tap("IngameUIMgr/ClickOption");
		Tap("IngameOption/ClickExit");
		// Once the result is up after exit, neither pause nor quit writes a snapshot.
		Host.Pause(true);
		Application.Quit();
		Assert.False(PlayerPrefs.HasKey("IngameData"));
		NoErrors();
	}

	[Fact]
	public void LoadGame_WithoutSlot_StaysInLobby()
	{
		OpenLobby();
		// Without a slot, Load Game leaves the menu up and sets neither flag.
		Tap("Menu/LoadGame");
		Run(0.5f);
		Assert.True(Shown("Menu"));
		Assert.False(GameDataMgr.isContinueState);
		Assert.False(GameDataMgr.IsLoadedGame);
		NoErrors();
	}

	[Fact]
	public void SetRanking_KeepsTheTenBestHighestFirst()
	{
		GameDataMgr.LoadData();
		// Twelve scores go in one at a time; the two lowest, 10 and 5, fall out, and the ten kept
		// are sorted highest first.
		foreach (int score in new[] { 50, 80, 20, 90, 10, 60, 70, 30, 40, 100, 5, 95 })
		{
			GameDataMgr.ingameData.playerInfo.score = score;
			GameDataMgr.SetRanking();
		}
		Assert.Equal(new[] { 100, 95, 90, 80, 70, 60, 50, 40, 30, 20 }, GameDataMgr.rankingDatas.Select(r => r.score));
	}
}
