using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// J13-J16: waves, enemies, player weapons and control in the Ingame scene, then the rules they rest on.
public class IngameCombatTests : TestBase
{
	static EnemyMgr Enemies { get { return SingletonMonoBehaviour<EnemyMgr>.Instance; } }
	static PlayerCharacter Player { get { return SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter; } }
	static IngameUIMgr Hud { get { return IngameUIMgr.Instance; } }

	// a new run as the lobby starts it, until the enemies come; a stage given instead of "Jpt" (an empty one: only
	// the enemies a test places)
	void StartRun(StageInfo stage = null)
	{
		GameDataMgr.LoadData();
		GameDataMgr.currentLoadLevel = GameDataMgr.Scene.Ingame;
		LoadSceneAndRun(4, 0.5f);
		if (stage != null) Enemies.stageInfo = stage;
		Run(3f);
	}

	// a standing target
	static NpcCharacter Dummy(string id, Vector3 pos) { return Standing(Spawn(id, pos)); }

	// a new run with that weapon equipped in the player data, as the item shop leaves it
	void Equip(string weaponId)
	{
		GameDataMgr.playerData.equipWeaponID = weaponId;
		StartRun(new StageInfo());
	}

	static void Fire(float seconds)
	{
		Stick(JoystickController.Instance.directionJoystick, Vector2.up);
		Host.Run(seconds);
		Stick(JoystickController.Instance.directionJoystick, null);
	}

	// a level-up's ability offer: wait until it is up, take the first
	void PickIfOffered()
	{
		Host.Frame();
		if (!PlayerAbilityMgr.Instance.isPause) return;
		Run(4.5f);
		Click(GameObject.Find("Case1"));
		Run(1.5f);
	}


	[Fact]
	public void J13_Waves_SpawnAroundPlayerCountKillsRespawnInBudgetBreakNextWave()
	{
		StartRun();
		PlayerAbilityMgr.Instance.LevelExp[0] = 1000; // no level-up offer holding the time
		List<NpcCharacter> list = Enemies.GetEnemyList();
		Assert.Equal(5, list.FindAll(e => e.id == "zombie").Count);
		Assert.Equal(2, list.FindAll(e => e.id == "soldier").Count);
		Assert.All(list, e => Assert.InRange(Vector3.Distance(e.transform.position, Player.transform.position), 12f, 30f));
		Assert.Equal("1", Hud.lbWave.text);
		Assert.Equal("10", Hud.lbRemainWave.text);

		// the first kill fills every kind up to its budget (12 zombies, 4 soldiers); later kills respawn nothing
		list[0].Hit(999, HitType.Normal, false);
		Assert.Equal(15, list.Count);
		for (int i = 0; i < 9; i++) list[0].Hit(999, HitType.Normal, false);
		Host.Frame();
		Assert.Equal(6, list.Count);
		Assert.Equal("10", Hud.lbEnemyKill.text);
		Assert.Equal("0", Hud.lbRemainWave.text);
		Assert.True(Hud.congWaveUpObject.activeSelf);

		Run(4.8f);
		Assert.Equal("1", Hud.lbWave.text);
		Run(0.3f);
		Assert.Equal("2", Hud.lbWave.text);
		Assert.False(Hud.congWaveUpObject.activeSelf);
		Assert.Equal("15", Hud.lbRemainWave.text);
		Assert.Equal(6 + 9, list.Count);
		// a kind of the last wave still counts when killed
		list.Find(e => e.id == "soldier").Hit(999, HitType.Normal, false);
		Assert.Equal("11", Hud.lbEnemyKill.text);
		NoErrors();

		// the shipped stage goes past wave 20 and 2000 kills: its targets add up to that, each within its wave's budget
		List<StageInfo.WaveInfo> waves = TableMgr.GetStageInfo("Jpt").waveInfos;
		Assert.True(waves.Count > 20 && waves.Sum(w => w.nextKillCount) >= 2000);
		Assert.All(waves, w => Assert.True(w.enemyInfos.Sum(e => e.totalCount) >= w.nextKillCount));
	}

	[Fact]
	public void Waves_TenTwentyAndKill2000_ReportTheirAchievements()
	{
		PlayGamesPlatform.Activate();
		StageInfo stage = new StageInfo();
		for (int i = 0; i < 21; i++)
		{
			StageInfo.WaveInfo w = new StageInfo.WaveInfo { nextKillCount = 1 };
			w.enemyInfos.Add(new StageInfo.EnemyInfo { enemyId = "zombie", level = 1, tag = "Enemy", maxCount = 1, totalCount = 1 });
			stage.waveInfos.Add(w);
		}
		StartRun(stage);
		for (int wave = 1; wave <= 20; wave++)
		{
			Assert.Equal(wave.ToString(), Hud.lbWave.text);
			Assert.Equal(wave >= 10, PlayGamesPlatform.Achievements.ContainsKey("YOUR_ACHIEVEMENT_ID_WAVE_10"));
			Assert.Equal(wave >= 20, PlayGamesPlatform.Achievements.ContainsKey("YOUR_ACHIEVEMENT_ID_WAVE_20"));
			Enemies.GetEnemyList()[0].Hit(999, HitType.Normal, false);
			PickIfOffered();
			Run(5.5f);
		}
		// 1999 kills so far
		Assert.False(PlayGamesPlatform.Achievements.ContainsKey("YOUR_ACHIEVEMENT_ID_KILL_2000"));
		typeof(EnemyMgr).GetField("enemyCount", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Enemies, 1999);
		Enemies.GetEnemyList().Find(e => !e.isDead).Hit(999, HitType.Normal, false);
		Assert.True(PlayGamesPlatform.Achievements.ContainsKey("YOUR_ACHIEVEMENT_ID_KILL_2000"));
	}

	// one enemy at a time, placed that far from the player: how much of the player's health its attack takes
	NpcCharacter last;
	int Attack(string id, Vector3 pos, float seconds)
	{
		Player.Health = Player.MaxHealth;
		NpcCharacter e = last = Spawn(id, Player.transform.position + pos);
		Run(seconds);
		if (!e.isDead) e.Hit(999, HitType.Normal, false);
		PickIfOffered();
		Run(3.5f);
		return Player.MaxHealth - Player.Health;
	}

	[Fact]
	public void J14_Enemies_ChaseAttackTakeHitsDieAndRespawn()
	{
		StartRun(new StageInfo());
		// melee: walks up, the Left attack event opens its collider (10 a swing)
		NpcCharacter zombie = Spawn("zombie", new Vector3(0f, 0f, 10f));
		Run(1f);
		Assert.InRange(zombie.transform.position.z, 5f, 8f);
		Run(3f);
		Assert.Equal(90, Player.Health);
		zombie.Hit(999, HitType.Normal, false);
		PickIfOffered();
		// charger: winds up 3 s, dashes, stops on the player (20); gun ray (5); acid pool (8 a tick); blast (30)
		Vector3 from = Player.transform.position + new Vector3(0f, 0f, 7f);
		Assert.Equal(20, Attack("charger", new Vector3(0f, 0f, 7f), 4.5f));
		Assert.InRange(Vector3.Distance(last.transform.position, from), 4f, 8f);
		Assert.Equal(5, Attack("soldier", new Vector3(0f, 0f, 9f), 0.6f));
		Assert.Equal(30, Attack("boomer", new Vector3(0f, 0f, 1f), 1f));
		int acid = Attack("acider", new Vector3(0f, 0f, 7f), 1.2f);
		Assert.True(acid > 8 && acid % 8 == 0, acid.ToString());
		// the suicide enemy counted once; shot, its death clip's event blows it up and counts it then
		Assert.Equal("5", Hud.lbEnemyKill.text);
		NpcCharacter boomer = Spawn("boomer", new Vector3(0f, 0f, 20f));
		boomer.Hit(999, HitType.Normal, false);
		Assert.Equal("5", Hud.lbEnemyKill.text);
		Run(1.2f);
		Assert.Equal("6", Hud.lbEnemyKill.text);

		// hits show their numbers; death gives score and experience, frees the radar dot, removes the body
		NpcCharacter target = Dummy("zombie", new Vector3(0f, 0f, 6f));
		target.Hit(4, HitType.Normal, false);
		target.Hit(6, HitType.Normal, true);
		UILabel[] numbers = UICamera.eventHandler.GetComponentsInChildren<UILabel>();
		Assert.Equal(Color.white, Array.Find(numbers, l => l.text == "4").color);
		Assert.Equal(1.5f, Array.Find(numbers, l => l.text == "6").transform.localScale.x);
		int score = GameDataMgr.ingameData.playerInfo.score, exp = PlayerAbilityMgr.Instance.currecntExp;
		target.Hit(999, HitType.Normal, false);
		target.Hit(999, HitType.Normal, false);
		Assert.Equal(score + 10, GameDataMgr.ingameData.playerInfo.score);
		Assert.Equal(exp + 5, PlayerAbilityMgr.Instance.currecntExp);
		Assert.Equal("7", Hud.lbEnemyKill.text);
		Assert.False(target.radarDot.activeSelf);
		Run(3.1f);
		Assert.True(target == null);
		// some of the dead drop items
		for (int i = 0; i < 8; i++) Dummy("zombie", new Vector3(-8f + 2f * i, 0f, 12f)).Hit(999, HitType.Normal, false);
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<DropItem>());
		PickIfOffered();

		// left far away for playerLangthTime (3 s), it comes back near the player
		NpcCharacter far = Spawn("zombie", new Vector3(0f, 0f, 55f));
		Run(3.5f);
		Assert.InRange(Vector3.Distance(far.transform.position, Player.transform.position), 15f, 30f);
		NoErrors();
	}

	[Fact]
	public void SpawnPoint_NothingForTheRaysToHit_IsTheScenesEnemyRespawn()
	{
		StartRun(new StageInfo());
		foreach (BoxCollider wall in UnityEngine.Object.FindObjectsOfType<BoxCollider>()) if (wall.name == "Wall") wall.enabled = false;
		System.Threading.Tasks.Task<Vector3> point = System.Threading.Tasks.Task.Run(() => EnemyPointMgr.GetRandomPoint());
		Assert.True(point.Wait(5000));
		Assert.Equal(new Vector3(0f, 0f, 25f), point.Result);
	}

	[Fact]
	public void Drops_DrawnFromTheEnemysRowWeightsAgainstNothingAtHundred()
	{
		StartRun(new StageInfo());
		// zombie: drop001..drop009 weighted by its row's other values 1-9, no drop weighted 100
		float[] w = TableMgr.GetEnemyInfo("zombie").otherValue;
		float total = 100f;
		for (int i = 1; i <= 9; i++) total += w[i];
		const int kills = 540;
		for (int i = 0; i < kills; i++) Dummy("zombie", new Vector3(20f, 0f, 20f)).Hit(999, HitType.Normal, false);
		Dictionary<string, int> got = new Dictionary<string, int>();
		foreach (DropItem d in UnityEngine.Object.FindObjectsOfType<DropItem>())
		{
			Assert.Same(TableMgr.GetItemInfo(EItemType.Drop, d.itemInfo.Id), d.itemInfo);
			Assert.StartsWith(d.itemInfo.modelName, d.name);
			int n;
			got.TryGetValue(d.itemInfo.Id, out n);
			got[d.itemInfo.Id] = n + 1;
		}
		for (int i = 1; i <= 9; i++)
		{
			int n;
			got.TryGetValue("drop00" + i, out n);
			float expected = kills * w[i] / total, slack = 3f * Mathf.Sqrt(expected) + 1f;
			Assert.InRange(n, expected - slack, expected + slack);
		}
		NoErrors();
	}

	[Fact]
	public void J15_PlayerWeapons_EachHurtsAsItsFileSays()
	{
		StartRun(new StageInfo());
		// gun: one shot 8-10, critical x1.5; the flash fades; 20 shots overheat it until it has cooled
		NpcCharacter a = Dummy("zombie", new Vector3(0f, 0f, 6f));
		Fire(0.1f);
		Assert.InRange(30 - a.Health, 8, 15);
		Light flash = Player.weapon.GetComponentInChildren<Light>();
		Assert.True(flash.intensity > 0f);
		Run(0.3f);
		Assert.Equal(0f, flash.intensity);
		Stick(JoystickController.Instance.directionJoystick, Vector2.up);
		Run(4.5f);
		Assert.False(JoystickController.Instance.isAttack);
		Run(5.5f);
		Assert.True(JoystickController.Instance.isAttack);
		Stick(JoystickController.Instance.directionJoystick, null);
		Run(6f);

		// shotgun: a fan of pellets, hits applied one every 0.1 s
		Equip("shotgun");
		NpcCharacter[] fan = { Dummy("zombie", new Vector3(-1f, 0f, 5f)), Dummy("zombie", new Vector3(0f, 0f, 5f)), Dummy("zombie", new Vector3(1.6f, 0f, 5f)) };
		Fire(0.02f);
		Assert.InRange(Array.FindAll(fan, e => e.Health < 30).Length, 0, 1);
		Run(0.5f);
		Assert.All(fan, e => Assert.True(e.Health < 30));

		// minigun: 10 a hit, no spread, pushes back; its barrel spins up at 100 a second to 50 degrees a frame, and
		// down again when the trigger is let go
		Equip("minigun");
		NpcCharacter big = Dummy("charger", new Vector3(0f, 0f, 6f));
		Transform barrel = ((Minigun)Player.weapon).tfBarrel;
		Func<float, float> turn = s => { Host.Run(s); Quaternion q = barrel.localRotation; Host.Frame(); return Quaternion.Angle(q, barrel.localRotation); };
		Stick(JoystickController.Instance.directionJoystick, Vector2.up);
		Assert.Equal(100f / 60f * 2f, turn(1f / 60f), 1);
		Assert.Equal(50f, turn(0.5f), 1);
		Stick(JoystickController.Instance.directionJoystick, null);
		Assert.Equal(0f, turn(0.5f), 1);
		Assert.True(big.Health < 60 && (60 - big.Health) % 10 == 0);
		Assert.True(big.transform.position.z > 6.2f);

		// RPG: the blast hurts what is within 4 of the hit
		Equip("rpg");
		NpcCharacter hit = Dummy("charger", new Vector3(0f, 0f, 8f)), near = Dummy("charger", new Vector3(3f, 0f, 8f)), away = Dummy("charger", new Vector3(0f, 0f, 14f));
		Fire(0.1f);
		Run(0.3f);
		Assert.True(hit.Health < 60 && near.Health < 60);
		Assert.Equal(60, away.Health);

		// railgun: through up to 7
		Equip("railgun");
		List<NpcCharacter> line = new List<NpcCharacter>();
		for (int i = 0; i < 8; i++) line.Add(Dummy("charger", new Vector3(0f, 0f, 20f + 2f * i)));
		Fire(0.1f);
		Run(0.5f);
		Assert.Equal(7, line.FindAll(e => e.Health < 60).Count);
		Assert.Equal(60, line[7].Health);

		// sniper: what is under the reticle dies
		Equip("sniper");
		NpcCharacter aimed = Dummy("charger", new Vector3(0.3f, 0f, 6f));
		Fire(0.5f);
		Assert.True(aimed.isDead);

		// ice thrower: its stream freezes instead of hurting
		Equip("icethrower");
		NpcCharacter frozen = Dummy("charger", new Vector3(0f, 0f, 5f));
		Fire(0.3f);
		Assert.Equal(0.5f, frozen.moveSlow);
		NoErrors();
	}

	[Fact]
	public void J16_Control_SticksMoveTurnAndFireCameraFollowsDeadOrPausedSendNothing()
	{
		StartRun(new StageInfo());
		JoystickController joy = JoystickController.Instance;
		Transform cam = Camera.main.transform;
		Vector3 camOffset = cam.position - Player.transform.position;
		// the move stick to the right for 1 s: 5 units (moveSpeed 5 x the character's 100 %), the camera follows
		Stick(joy.moveJoystick, Vector2.right);
		Run(1f);
		Stick(joy.moveJoystick, null);
		Assert.InRange(Player.transform.position.x, 4.8f, 5.2f);
		Run(1.5f);
		Assert.True(Vector3.Distance(cam.position, Player.transform.position + camOffset) < 0.1f);
		// the aim stick to the left turns the player and fires
		Stick(joy.directionJoystick, Vector2.left);
		Run(0.2f);
		Assert.True(Vector3.Distance(Player.transform.forward, Vector3.left) < 0.01f);
		Assert.True(joy.isAttack && Player.Overheat > 0f);
		Stick(joy.directionJoystick, null);
		// paused (an offer or the options up) or dead: the sticks send nothing
		Vector3 at = Player.transform.position;
		joy.isPause = true;
		Stick(joy.moveJoystick, Vector2.up);
		Run(0.5f);
		Assert.Equal(at, Player.transform.position);
		joy.isPause = false;
		Player.Hit(999, HitType.Normal, false);
		Stick(joy.directionJoystick, Vector2.right);
		Run(0.5f);
		Assert.Equal(at, Player.transform.position);
		Assert.False(joy.isAttack);
		Assert.True(Vector3.Distance(Player.transform.forward, Vector3.left) < 0.01f);
		NoErrors();
	}

	[Fact]
	public void GetDamage_RollsFromAccuracyToFullDamage_CriticalsScaleAtTheirRate()
	{
		Gun gun = Host.CreatePrefab("Gun").AddComponent<Gun>();
		gun.damage = 10; gun.accuracy = 0.8f; gun.criProbability = 0.05f; gun.criDamage = 1.5f;
		List<int> normal = new List<int>(), critical = new List<int>();
		for (int i = 0; i < 4000; i++)
		{
			int d = gun.damage;
			(gun.GetDamage(ref d) ? critical : normal).Add(d);
		}
		Assert.Equal(new[] { 8, 9, 10 }, new SortedSet<int>(normal));
		Assert.Subset(new HashSet<int> { 12, 14, 15 }, new HashSet<int>(critical));
		Assert.InRange(critical.Count, 140, 260);
	}

	[Fact]
	public void AreaFindEnemys_LiveInRadius_LowestPetOrderOnlyWhenAsked_ExcludesLeftOut()
	{
		StartRun(new StageInfo());
		NpcCharacter zombie = Dummy("zombie", new Vector3(2f, 0f, 0f)), soldier = Dummy("soldier", new Vector3(0f, 0f, 3f));
		Dummy("boomer", new Vector3(0f, 0f, 6f));
		// a shot boomer stays listed until its death clip's event, dead
		Dummy("boomer", new Vector3(-2f, 0f, 0f)).Hit(999, HitType.Normal, false);
		Assert.Equal(new HashSet<NpcCharacter> { zombie, soldier }, new HashSet<NpcCharacter>(EnemyMgr.AreaFindEnemys(Vector3.zero, 5f)));
		Assert.Equal(new[] { soldier }, EnemyMgr.AreaFindEnemys(Vector3.zero, 5f, true));
		Assert.Equal(new[] { zombie }, EnemyMgr.AreaFindEnemys(Vector3.zero, 5f, true, soldier));
		NoErrors();
	}
}
