/*
 * Plays the in-game scene frame by frame through the host and checks the game's own objects
 * against the numbers its tables give. Each job test first calls Loadout to read the saved player
 * and change its loadout, then calls Begin, which loads scene 4 and runs 3 s; the loadout has to
 * be set before Begin, because J17 shows that the run applies it on the new start. The helpers
 * turn ability ids into table values and live stats, open and pick level-up offers, and place
 * standing enemies at offsets from the player. The expected values in the asserts therefore come
 * from table data, such as a zombie's 30 health or a soldier kill's score of 15.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// J17-J22: level-up, radar and HUD, skills, pets, in-game options, death/revival/result; then the rules they rest on.
public class IngameJobsTests : TestBase
{
	/// <summary>
	/// Read anew on each call, because each Begin loads the scene again and J19 starts a new run on
	/// each pass of its loop.
	/// </summary>
	static PlayerCharacter Player { get { return SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter; } }
	static PlayerAbilityMgr Abilities { get { return PlayerAbilityMgr.Instance; } }
	static List<NpcCharacter> Enemies { get { return SingletonMonoBehaviour<EnemyMgr>.Instance.GetEnemyList(); } }

	// the saved player as the lobby leaves it (ads ready, as the logo scene leaves them); a test picks its loadout
	static GameDataMgr.PlayerData Loadout()
	{
		GameDataMgr.LoadData();
		// J22's free revival and the doubling of the result's gold both go through ad buttons, so
		// they depend on this call.
		AdMobMediationManager.Instance.Initialize();
		return GameDataMgr.playerData;
	}

	// the run starts as the lobby starts it; without waves only the enemies a test places
	static void Begin(bool waves)
	{
		GameDataMgr.currentLoadLevel = GameDataMgr.Scene.Ingame;
		LoadSceneAndRun(4, 0.5f);
		// Done after the scene has loaded, which is when the enemy manager exists, and before
		// Run(3f) gives its waves any frames; an empty StageInfo leaves it nothing to place.
		if (!waves) SingletonMonoBehaviour<EnemyMgr>.Instance.stageInfo = new StageInfo();
		Run(3f);
	}

	// a standing enemy placed as a wave places it, that far from the player
	static NpcCharacter Dummy(string id, Vector3 offset, int level = 1) { return Standing(Spawn(id, Player.transform.position + offset, level)); }

	/// <summary>
	/// The stick is released afterwards, because frames run later would otherwise keep moving the
	/// player.
	/// </summary>
	static void Walk(Vector2 dir, float seconds)
	{
		Stick(JoystickController.Instance.moveJoystick, dir);
		Run(seconds);
		Stick(JoystickController.Instance.moveJoystick, null);
	}

	static GameObject Child(Component parent, string name) { return parent.transform.Find(name).gameObject; }

	/// <summary>
	/// The tolerance is 1e-3 world units, and the failure message shows both vectors.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual); }

	// the cases of an offer once it is up (2 s wait, 2 s easing)
	static List<UIAbilityCase> Offer()
	{
		// 4.2 s covers the 2 s wait and the 2 s easing, with 0.2 s to spare. The filter is needed
		// because caseAbilitys holds every card, shown or hidden.
		Run(4.2f);
		return Abilities.caseAbilitys.Where(c => c.gameObject.activeSelf).ToList();
	}

	static void Pick(UIAbilityCase c) { Click(c.gameObject); Run(1.2f); }

	static int Code(string abilityId) { return TableMgr.GetAbilityInfo(abilityId).code; }

	static int Level(string abilityId) { return Abilities.GetLevel(Code(abilityId)); }

	// the table value of an ability at a level, for the equipped weapon, character, pet or selected skill
	static float TableValue(string abilityId, int level)
	{
		int code = Code(abilityId);
		GameDataMgr.PlayerData d = GameDataMgr.playerData;
		// The thousands digit of the code picks the owner: 1 is the weapon, 2 the character, 3 the
		// pet, and anything else the first selected skill. A hundreds digit of 0 picks
		// InnateAbility, any other digit PublicAbility, and the last two digits index into it. For
		// example, code 1005 gives the weapon, 1005/100%10 = 0, so InnateAbility[5].
		ObjectInfo info = code / 1000 == 1 ? TableMgr.GetWeaponInfo(d.equipWeaponID) : code / 1000 == 2 ? (ObjectInfo)TableMgr.GetCharacterInfo(d.equipCharacterID)
			: code / 1000 == 3 ? TableMgr.GetPetInfo(d.equipPet) : TableMgr.GetSkillInfo(d.selectSkills[0]);
		return TableMgr.GetAbilityValue((code / 100 % 10 == 0 ? info.InnateAbility : info.PublicAbility)[code % 100]).levelValue[level];
	}

	// what the game reads of that ability now: the weapon's value, the character's health or speed, the pet's, the skill's
	static float Stat(string abilityId)
	{
		int code = Code(abilityId), col = code % 100;
		switch (code / 1000)
		{
			case 1: return Player.weapon.ability.GetValue((Weapon.Ability.GunValue)col);
			// Column 0 of a character ability is the maximum health; any other column is the move
			// speed times 100, so that it can be compared with the table value in J17.
			case 2: return col == 0 ? Player.MaxHealth : Player.MoveSpeed * 100f;
			case 3: return SingletonMonoBehaviour<PlayerMgr>.Instance.pet.ability.GetValue(1, col);
			default: return Player.GetSkillValue(col);
		}
	}


	[Fact]
	public void J17_LevelUp_KillsGiveExperienceLevelRefillsHealthOffersDistinctPicksThatRaiseTheAbility()
	{
		// item001 presets ability 4vZ to level 1, which puts the weapon damage at 12 from the
		// start.
		Loadout().selectItem.Add("item001");
		Begin(true);
		// the shop's item preset its ability (weapon damage) on the new start
		Assert.Equal(1, Level("4vZ"));
		Assert.Equal(12, Player.weapon.damage);

		// Lowered so that the refill at level-up can be seen.
		Player.Health = 10;
		int exp = 0;
		// Each kill's experience is summed until the level changes. Below the threshold of 50 the
		// manager's count must equal that sum, and Host.Frame lets the level-up run.
		while (Abilities.currentLevel == 1)
		{
			NpcCharacter e = Enemies.Find(n => !n.isDead);
			exp += e.experience;
			e.Hit(999, HitType.Normal, false);
			if (exp < 50) Assert.Equal(exp, Abilities.currecntExp);
			Host.Frame();
		}
		// Experience past 50 carries over into the new level.
		Assert.Equal(exp - 50, Abilities.currecntExp);
		Assert.Equal(Player.MaxHealth, Player.Health);
		Assert.Equal("2", IngameUIMgr.Instance.lbLevel.text);
		Assert.True(Abilities.isPause);

		// Three seconds into the easing, the time scale is on its way down; once the offer is up
		// it is 0.
		Run(3f);
		Assert.InRange(Time.timeScale, 0.01f, 0.99f);
		List<UIAbilityCase> offer = Offer();
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(3, offer.Select(c => c.id).Distinct().Count());

		UIAbilityCase pick = offer[0];
		int level = Level(pick.id);
		Pick(pick);
		Assert.Equal(level + 1, Level(pick.id));
		Assert.Equal(TableValue(pick.id, level + 1), Stat(pick.id));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Abilities.isPause);
		Assert.False(JoystickController.Instance.isPause);

		// one kill worth two levels: the second level waits for the first pick, each pick raises the card picked
		Abilities.LevelExp[1] = Abilities.currecntExp + 2;
		Abilities.LevelExp[2] = 2;
		Enemies.Find(n => !n.isDead).Hit(999, HitType.Normal, false);
		offer = Offer();
		Assert.Equal("3", IngameUIMgr.Instance.lbLevel.text);
		// Takes the second card, so that a card other than the first is also checked.
		pick = offer[1];
		level = Level(pick.id);
		Pick(pick);
		Assert.Equal(level + 1, Level(pick.id));
		// The second offer comes only after the first pick, and it stops time again at level 4.
		Offer();
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("4", IngameUIMgr.Instance.lbLevel.text);
		NoErrors();
	}

	[Fact]
	public void J18_RadarAndHud_MapSlidesDotsFollowOrPinItemDotsComeAndGoSkillButtonCountsDown()
	{
		Loadout().selectSkills.Add("OVP");
		Begin(false);
		RadarController radar = IngameUIMgr.Instance.radarController;
		float zoom = radar.radarZoom;
		Transform map = radar.inRadarGroup.transform;
		// The map moves against the player: a move of (x, z) in the world shifts it by (-x, -z)
		// times the radar zoom, so a 2-unit step right moves it -2·zoom in x.
		Vector3 map0 = map.localPosition, start = Player.transform.position;

		Walk(Vector2.right, 1f);
		Host.Frame();
		Vector3 moved = Player.transform.position - start;
		Assert.True(moved.magnitude > 1f);
		Near(map0 - new Vector3(moved.x, moved.z, 0f) * zoom, map.localPosition);

		// a dot per live enemy: where it is within the radius, on the rim in its direction beyond
		NpcCharacter near = Dummy("zombie", new Vector3(3f, 0f, 4f));
		NpcCharacter[] far = { Dummy("soldier", new Vector3(0f, 0f, 40f)), Dummy("zombie", new Vector3(-30f, 0f, -30f)) };
		Host.Frame();
		Assert.True(near.radarDot.activeSelf);
		Assert.NotSame(near.radarDot, far[0].radarDot);
		// The near enemy, at (3, 0, 4), is 5 units away, inside the radius, so its world x and z
		// become the dot's x and y, scaled by the zoom.
		Near(map0 + new Vector3(3f, 4f, 0f) * zoom, near.radarDot.transform.localPosition);
		// The rim radius is taken from the first far dot; every far dot must lie at that radius to
		// 3 decimals and point the way its enemy lies.
		float rim = far[0].radarDot.transform.localPosition.magnitude;
		foreach (NpcCharacter e in far)
		{
			Vector3 rel = e.transform.position - Player.transform.position, dot = e.radarDot.transform.localPosition;
			Assert.Equal(rim, dot.magnitude, 3);
			Near(new Vector3(rel.x, rel.z, 0f).normalized, dot.normalized);
		}
		GameObject nearDot = near.radarDot;
		near.Hit(999, HitType.Normal, false);
		Assert.False(nearDot.activeSelf);

		// a drop adds an item dot, which goes with it
		Transform dots = radar.transform.Find("RadarPanel/DotGroup");
		Func<int> itemDots = () => dots.Cast<Transform>().Count(t => t.name.Contains("_RadarDot"));
		// Kills up to 40 placed zombies and stops at the first one that leaves a drop.
		for (int i = 0; i < 40 && Find<DropItem>() == null; i++) Dummy("zombie", new Vector3(0f, 0f, 20f)).Hit(999, HitType.Normal, false);
		Assert.NotNull(Find<DropItem>());
		Assert.Equal(1, itemDots());
		// By 15.5 s the drop is gone, and its dot with it.
		Run(15.5f);
		Assert.Null(Find<DropItem>());
		Assert.Equal(0, itemDots());

		// the skill button counts the duration and cooldown down, then takes clicks again
		UISkillButton skill = IngameUIMgr.Instance.skillButton;
		Click(skill.button.gameObject);
		Assert.False(skill.button.enabled);
		// The timer counts the duration and the cooldown together: 34 falls to 4 after 30 s, and
		// 4.1 s more brings the button back with the timer hidden.
		Assert.Equal("34", skill.timer.text);
		Run(30f);
		Assert.Equal("4", skill.timer.text);
		Run(4.1f);
		Assert.True(skill.button.enabled);
		Assert.False(skill.timer.enabled);
		NoErrors();
	}

	[Fact]
	public void J19_Skills_ButtonTransformsThePlayerForTheDurationThenCoolsDown()
	{
		GameDataMgr.PlayerData data = Loadout();
		// Each skill gets a fresh run, because Begin loads the scene again.
		foreach (string id in new[] { "OVP", "nOC" })
		{
			data.selectSkills.Clear();
			data.selectSkills.Add(id);
			Begin(true);
			UISkillButton skill = IngameUIMgr.Instance.skillButton;
			PlayerCharacter player = Player;
			Vector3 at = player.transform.position;
			Click(skill.button.gameObject);

			AlternativeCharacter alt = SingletonMonoBehaviour<PlayerMgr>.Instance.alternativeCharacter;
			Assert.NotNull(alt);
			Assert.False(player.gameObject.activeSelf);
			Assert.All(Enemies, e => Assert.Same(alt, e.npcAI.targetCharacter));
			Walk(Vector2.up, 0.5f);
			Assert.True(alt.transform.position.z > at.z + 0.5f);
			Assert.Equal(at, player.transform.position);
			// Dummy adds the player's position, which is still at, so this offset places the
			// soldier 5 units ahead of the alternative character. Level 10 keeps it alive through
			// the shots.
			NpcCharacter target = Dummy("soldier", alt.transform.position - at + new Vector3(0f, 0f, 5f), 10);
			Stick(JoystickController.Instance.directionJoystick, Vector2.up);
			Run(0.5f);
			Stick(JoystickController.Instance.directionJoystick, null);
			Assert.True(target.Health < target.MaxHealth);
			player.Health = 70;
			// The alternative character shares the player's 70 health and is not killed by the
			// hit.
			alt.Hit(9999, HitType.Normal, false);
			Assert.False(alt.isDead);
			Assert.Equal(70, alt.Health);
			Assert.Equal(70, player.Health);

			// After the 4.1 s, the player is back where the alternative character walked to and is
			// the enemies' target again, and the skill has gone into its cooldown, which reads 29.
			Run(4.1f);
			Assert.True(alt == null);
			Assert.Null(SingletonMonoBehaviour<PlayerMgr>.Instance.alternativeCharacter);
			Assert.True(player.gameObject.activeSelf);
			Assert.True(player.transform.position.z > at.z + 0.5f);
			Assert.All(Enemies, e => Assert.Same(player, e.npcAI.targetCharacter));
			Vector3 back = player.transform.position;
			Walk(Vector2.right, 0.5f);
			Assert.True(player.transform.position.x > back.x + 0.5f);
			Assert.False(skill.button.enabled);
			Assert.Equal("29", skill.timer.text);
		}
		NoErrors();
	}

	[Fact]
	public void J20_Pets_FollowsThePlayerHitsLowestPetOrderFirstLevelingRaisesDamage()
	{
		GameDataMgr.PlayerData data = Loadout();
		data.possessPet.Add("Drone_01");
		data.equipPet = "Drone_01";
		Begin(false);
		PetAI pet = SingletonMonoBehaviour<PlayerMgr>.Instance.pet;

		Walk(Vector2.up, 2f);
		Run(1f);
		Vector3 gap = Player.transform.position - pet.transform.position;
		gap.y = 0f;
		// The pet keeps followDistance from the player on the ground plane, within 0.1.
		Assert.InRange(gap.magnitude, pet.followDistance - 0.1f, pet.followDistance + 0.1f);

		// a zombie (pet order 2) right by the pet, a soldier (1) further off: the soldier is hit first
		NpcCharacter zombie = Dummy("zombie", -gap + new Vector3(1.5f, 0f, 0f));
		NpcCharacter soldier = Dummy("soldier", -gap + new Vector3(0f, 0f, -4f));
		Run(0.5f);
		Assert.Equal(30, zombie.Health);
		// The soldier is hit even though it stands further away, and the zombie stays at its full
		// 30.
		Assert.Equal(20, soldier.Health);
		soldier.Hit(999, HitType.Normal, false);
		Run(1.2f);
		// Once the soldier is dead, the zombie goes from 30 to 25. After the pet damage upgrade, a
		// fresh zombie goes from 30 to 24 in 0.5 s.
		Assert.Equal(25, zombie.Health);
		zombie.Hit(999, HitType.Normal, false);

		// level-ups until the pet's damage is offered; taking it raises the hit
		for (int i = 0; i < 30 && Level("a3100") == 0; i++)
		{
			PlayerAbilityMgr.SelectionAbility(false);
			List<UIAbilityCase> offer = Offer();
			Pick(offer.FirstOrDefault(c => c.id == "a3100") ?? offer[0]);
		}
		Assert.Equal(1, Level("a3100"));
		zombie = Dummy("zombie", pet.transform.position - Player.transform.position + new Vector3(1f, 0f, 0f));
		Run(0.5f);
		Assert.Equal(24, zombie.Health);
		NoErrors();
	}

	[Fact]
	public void J21_Options_TogglesEffectVolumeSparesUiIngameHoldsAbilityAnimationExitShowsResult()
	{
		Loadout();
		Begin(false);
		IngameUIMgr hud = IngameUIMgr.Instance;
		IngameOption option = hud.ingameOption;
		AudioSource ui = GameObject.Find("UI Ingame").GetComponent<AudioSource>();
		ui.volume = 0.7f;

		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Assert.True(hud.isOptionState);
		Assert.Equal(0f, Time.timeScale);
		Click(Child(option, "ClickEffectSound"));
		Assert.False(GameDataMgr.optionData.effectSound);
		Assert.Equal("OFF", option.lbEffectSountBt.text);
		AudioSource[] sources = UnityEngine.Object.FindObjectsOfType<AudioSource>();
		Assert.True(sources.Length > 2);
		// With effect sound off, every source is muted except the UI Ingame one, which keeps its
		// 0.7; a zombie spawned afterwards is muted as well.
		Assert.All(sources, a => Assert.Equal(a == ui ? 0.7f : 0f, a.volume));
		Assert.Equal(0f, Spawn("zombie", new Vector3(0f, 0f, 30f)).audioSource.volume);
		Click(Child(option, "ClickEffectSound"));
		Assert.All(sources, a => Assert.Equal(a == ui ? 0.7f : 1f, a.volume));
		Click(Child(option, "ClickShadowEffect"));
		Assert.True(GameDataMgr.optionData.shadowEffect);
		// Turning shadows on sets quality level 7.
		Assert.Equal(7, QualitySettings.GetQualityLevel());
		Assert.True(ui.isPlaying);
		Click(Child(option, "ClickEffectBackground"));
		Assert.False(ui.isPlaying);
		Assert.False(GameDataMgr.optionData.backgroundSound);
		Assert.Equal("OFF", option.lbEffectBackgroundBt.text);
		Click(Child(option, "ClickOptionClose"));
		Assert.False(hud.isOptionState);
		Assert.Equal(1f, Time.timeScale);

		// opened while the ability offer eases time down, the panel holds the easing until it closes
		PlayerAbilityMgr.SelectionAbility(false);
		Run(3f);
		float eased = Time.timeScale;
		Assert.InRange(eased, 0.3f, 0.7f);
		Host.PressKey(KeyCode.Escape);
		Run(5f);
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		// Allows one frame of easing, 0.05, below the value held while the panel was open.
		Assert.InRange(Time.timeScale, eased - 0.05f, eased);
		Run(0.5f);
		Assert.InRange(Time.timeScale, 0.01f, eased - 0.01f);
		Run(1f);
		// Once the panel is closed, the easing goes on and reaches 0 within 1.5 s.
		Assert.Equal(0f, Time.timeScale);
		Pick(Abilities.caseAbilitys[0]);

		Click(Child(hud, "ClickOption"));
		// Exiting from the options closes them and shows the result.
		Click(Child(option, "ClickExit"));
		Assert.False(option.gameObject.activeSelf);
		Assert.True(IngameMgr.isResult);
		Assert.True(Find<IngameMgr>().ingameResult.gameObject.activeSelf);
		NoErrors();
	}

	static void Die()
	{
		Run(3.1f);
		Player.Hit(9999, HitType.Normal, false);
		// Runs 2.1 s after the lethal hit, so that the revival offer is up when control returns to
		// the test.
		Run(2.1f);
	}

	static void Revived(RevivalSelection offer, int revivalsLeft)
	{
		Assert.False(Player.isDead);
		Assert.Equal(Player.MaxHealth, Player.Health);
		Assert.Equal(revivalsLeft, GameDataMgr.ingameData.playerInfo.revaivalCount);
		Assert.False(offer.gameObject.activeSelf);
	}

	[Fact]
	public void J22_DeathRevivalResult_PaidRevivalsCashShopResultAdRewardBackToLobby()
	{
		Loadout();
		Begin(false);
		IngameMgr mgr = Find<IngameMgr>();
		RevivalSelection offer = mgr.revivalSelection;
		Stack<LobbyMono> popups = IngameUIMgr.Instance.popupMono;
		Dummy("soldier", new Vector3(0f, 0f, 5f)).Hit(999, HitType.Normal, false);
		// The run's gold is set to 120, which is what the result shows and what the ad later
		// doubles.
		GameDataMgr.ingameData.playerInfo.gold = 120;

		Die();
		Assert.True(offer.gameObject.activeSelf);
		Assert.Equal("3", offer.lbCount.text);
		Click(Child(offer, "ClickGold"));
		Assert.Equal(300, GameDataMgr.playerData.gold);
		Revived(offer, 2);

		Die();
		Assert.Equal("2", offer.lbCount.text);
		Click(Child(offer, "ClickCrystal"));
		Assert.Equal(20, GameDataMgr.playerData.crystal);
		Revived(offer, 1);

		// too little gold: the cash shop opens over the offer; closed, an ad revives
		Die();
		Click(Child(offer, "ClickGold"));
		Click(Find<LobbyPopup>().btChooseAccept.gameObject);
		Assert.True(offer.cashShop.gameObject.activeSelf);
		Assert.Same(offer.cashShop, popups.Peek());
		Click(Child(offer.cashShop, "Close"));
		Assert.False(offer.cashShop.gameObject.activeSelf);
		Assert.Same(offer, popups.Peek());
		Click(offer.btFree.gameObject);
		Run(0.5f);
		Revived(offer, 0);
		Assert.Empty(popups);

		// none left: the result, a new record with the run's row and gold
		Die();
		Assert.False(offer.gameObject.activeSelf);
		IngameResult result = mgr.ingameResult;
		Assert.True(result.gameObject.activeSelf);
		Assert.True(result.goNew.activeSelf);
		Assert.Equal("-", result.rankingItem.lbRank.text);
		// The soldier killed at the start is the run's one kill, and it gives the score of 15.
		Assert.Equal("1", result.rankingItem.lbEnemyCount.text);
		Assert.Equal("15", result.rankingItem.lbScore.text);
		Assert.Equal("BusniessMan_01", result.rankingItem.spCharacter.spriteName);
		Assert.Equal("+120", result.lbGold.text);

		// the ad doubles it, once
		Click(result.btAD.gameObject);
		Run(1f);
		Assert.Equal("+240", result.lbGold.text);
		Assert.False(result.btAD.isEnabled);
		// A second click changes nothing, because the doubling is given only once.
		Click(result.btAD.gameObject);
		Run(1f);
		Assert.Equal("+240", result.lbGold.text);

		// back: gold credited, ranking recorded and reported, a lobby with the run ended
		Host.PressKey(KeyCode.Escape);
		Run(1f);
		// The 240 of doubled run gold is added to the 300 left after the revivals. The saved run
		// is cleared, so no IngameData key remains.
		Assert.Equal(300 + 240, GameDataMgr.playerData.gold);
		Assert.Equal(15, GameDataMgr.rankingDatas.Single().score);
		Assert.Equal(15, PlayGamesPlatform.Scores["LEADERBOARD_ID_PLACEHOLDER"]);
		Assert.Contains(SceneManager.GetActiveScene().buildIndex, new[] { 2, 3 });
		Assert.False(GameDataMgr.isContinueState);
		Assert.Equal(0, GameDataMgr.ingameData.playerInfo.gold);
		Assert.False(PlayerPrefs.HasKey("IngameData"));
		NoErrors();
	}

	// ---- the rules these rest on ----

	[Fact]
	public void LevelUp_MaxedAbilityLeavesThePool()
	{
		// These three items preset ability enT to level 2.
		Loadout().selectItem.AddRange(new[] { "item004", "item005", "item006" });
		Begin(false);
		Assert.Equal(2, Level("enT"));
		string maxed = null;
		int offersAfter = 0;
		for (int i = 0; i < 40 && offersAfter < 5; i++)
		{
			PlayerAbilityMgr.SelectionAbility(false);
			List<UIAbilityCase> offer = Offer();
			Assert.Equal(3, offer.Count);
			if (maxed != null)
			{
				Assert.DoesNotContain(offer, c => c.id == maxed);
				offersAfter++;
			}
			// Always taking the card with the highest level brings one ability to 5 soonest. After
			// that, five more offers must each still hold three cards and must never include it.
			UIAbilityCase pick = offer.OrderByDescending(c => Level(c.id)).First();
			Pick(pick);
			if (maxed == null && Level(pick.id) == 5) maxed = pick.id;
		}
		Assert.Equal(5, offersAfter);
		NoErrors();
	}

	[Fact]
	public void Revival_DeclinedWhileRevivalsRemain_ShowsTheResult()
	{
		Loadout();
		Begin(false);
		RevivalSelection offer = Find<IngameMgr>().revivalSelection;
		Die();
		// Declining keeps the player dead with all 3 revivals unused, goes to the result, and
		// leaves no popup open.
		Click(Child(offer, "ClickJump"));
		Assert.True(Player.isDead);
		Assert.Equal(3, GameDataMgr.ingameData.playerInfo.revaivalCount);
		Assert.True(IngameMgr.isResult);
		Assert.Empty(IngameUIMgr.Instance.popupMono);
		NoErrors();
	}

	[Fact]
	public void Result_NoRecordNoGold_NoMarkAndNoAdOffer()
	{
		Loadout();
		// Records a ranking of 100 before the run and sets the score back to 0, so that the run's
		// 15 is not a new record.
		GameDataMgr.ingameData.playerInfo.score = 100;
		GameDataMgr.SetRanking();
		GameDataMgr.ingameData.playerInfo.score = 0;
		Begin(false);
		Dummy("soldier", new Vector3(0f, 0f, 5f)).Hit(999, HitType.Normal, false);
		Find<IngameMgr>().ShowResult();
		IngameResult result = Find<IngameMgr>().ingameResult;
		Assert.False(result.goNew.activeSelf);
		Assert.Equal("15", result.rankingItem.lbScore.text);
		// With no gold earned, the ad button is disabled and its TweenAlpha child is off.
		Assert.False(result.btAD.isEnabled);
		Assert.False(result.btAD.GetComponentInChildren<TweenAlpha>(true).gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void WeightedRandomizer_PicksByWeightNeverAZeroWeight()
	{
		Dictionary<string, int> weights = new Dictionary<string, int> { { "first", 0 }, { "a", 1 }, { "b", 3 }, { "last", 0 } };
		Dictionary<string, int> got = weights.Keys.ToDictionary(k => k, k => 0);
		// The zero-weight keys sit first and last, so a pick that strays to either end would show.
		// With weights 1 and 3 over 4000 draws, about 1000 and 3000 are expected, and the ratio
		// must fall between 2.6 and 3.4.
		for (int i = 0; i < 4000; i++) got[CustomMathf.WeightedRandomizer(weights)]++;
		Assert.Equal(0, got["first"] + got["last"]);
		Assert.InRange(got["b"] / (float)got["a"], 2.6f, 3.4f);
	}

	[Fact]
	public void Timer_DueAfterItsIntervalOfGameTimeThenRestarts()
	{
		Timer t = new Timer(1f, false);
		Assert.True(new Timer(1f, true).timeup);
		Run(0.9f);
		Assert.False(t.timeup);
		// At time scale 0 the 1 s run adds no game time, so the timer stays at 0.9.
		Time.timeScale = 0f;
		Run(1f);
		Assert.False(t.timeup);
		Time.timeScale = 1f;
		Run(0.15f);
		// 0.9 + 0 + 0.15 = 1.05 s of game time reaches the 1 s interval. Reading timeup then
		// restarts the timer, so the next read is false.
		Assert.True(t.timeup);
		Assert.False(t.timeup);
		t.SetTimeUp();
		Assert.True(t.timeup);
	}
}
