// The Ingame scene (build index 4) as its scene file would hold it, and the blank prefabs the game loads there and in
// the lobby preview: player per skin, weapons, pet, skill characters, enemies (controllers, skins, animator clip
// events), bullets, drops, effects, radar dots. Every clickable here is a child named after the method its UIButton calls.
using System;
using UnityEngine;
using UnityEngine.AI;

public static partial class Scenes
{
	static partial void RegisterIngame()
	{
		Host.RegisterScene(4, "Ingame", BuildIngame);
		bullet = flash = null;
		if (!TableMgr.isLoad) Host.CreatePrefab("TableMgr").AddComponent<TableMgr>().LoadTable();
		foreach (string skin in TableMgr.GetShopBuyInfos(BuyType.Character))
			Body(typeof(PlayerCharacter), "Prefabs/Character/" + skin);
		foreach (string id in TableMgr.GetShopBuyInfos(BuyType.Skill))
		{
			GameObject alt = Body(typeof(AlternativeCharacter), "Prefabs/Skill/" + TableMgr.GetSkillInfo(id).modelName);
			Weapon(typeof(Gun), null).transform.SetParent(alt.transform.Find("Skin/RightHand"), false);
		}
		// each weapon's model, Weapon_<class>, holds that Weapon class
		foreach (string id in TableMgr.GetShopBuyInfos(BuyType.Weapon))
		{
			string model = TableMgr.GetWeaponInfo(id).modelName;
			Weapon(typeof(Weapon).Assembly.GetType(model.Substring("Weapon_".Length)), model);
		}
		foreach (string id in TableMgr.GetShopBuyInfos(BuyType.Pet))
			Prefab("Prefabs/Pet/" + id, id, typeof(PetAI));

		// the enemies of the stage the data holds
		foreach (StageInfo.WaveInfo wave in TableMgr.GetStageInfo("Jpt").waveInfos)
			foreach (StageInfo.EnemyInfo e in wave.enemyInfos)
			{
				string[] names = TableMgr.GetEnemyInfo(e.enemyId).modalName.Split('_');
				Enemy(names[0], names[names.Length > 1 ? 1 : 0]);
			}
		for (int i = 1; i <= 9; i++)
		{
			string model = TableMgr.GetItemInfo(EItemType.Drop, CustomMathf.StringFormat("drop{0:000}", i)).modelName;
			Prefab("Prefabs/DropItem/" + model, model, typeof(DropItem));
		}
		foreach (string dot in new[] { "EnemyDot", "HP_RadarDot", "Bullet_RadarDot", "GOLD_RadarDot" })
			Prefab("Prefabs/UI/" + dot, dot, typeof(UISprite));
		Prefab("Prefabs/UI/CharacterMessage", "CharacterMessage", typeof(UILabel));
		Prefab("Prefabs/Effect/Fx_Enemy_Oppressor_Bounce", "Fx_Enemy_Oppressor_Bounce", typeof(ParticleSystem));
	}

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
	{
		BoxCollider b = go.GetComponent<BoxCollider>();
		if (b == null) b = go.AddComponent<BoxCollider>();
		b.center = center; b.size = size; b.isTrigger = trigger;
		return b;
	}

	// the Ingame scene; GameDataMgr.currentLoadLevel must already be Ingame (PlayerMgr builds the player in Awake)
	static void BuildIngame()
	{
		GameObject cam = Go("PlayerCamera", null, typeof(Camera), typeof(AudioListener));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 14f, -10f);
		cam.transform.eulerAngles = new Vector3(55f, 0f, 0f);
		Go("ObjectAttachGroups", null);
		Go("EnemyRespawn", null).transform.position = new Vector3(0f, 0f, 25f);
		// the arena's walls: the spawn rays (EnemyPointMgr) hit them 60 away
		for (int i = 0; i < 4; i++)
		{
			GameObject wall = Go("Wall", null);
			wall.transform.eulerAngles = new Vector3(0f, 90f * i, 0f);
			Box(wall, new Vector3(0f, 2f, 60f), new Vector3(120f, 4f, 1f));
		}

		GameObject ui = Go("UI Root", null, typeof(UIRoot));
		Go("Camera", ui, typeof(Camera), typeof(UICamera));
		Go("PlayerMgr", null).AddComponent<PlayerMgr>();

		JoystickController joy = Part<JoystickController>(ui);
		joy.moveJoystick = Part<UIJoystick>(joy.gameObject, "MoveJoystick");
		joy.directionJoystick = Part<UIJoystick>(joy.gameObject, "DirectionJoystick");

		IngameMgr mgr = Part<IngameMgr>(null);
		IngameUIMgr hud = Part<IngameUIMgr>(ui);
		Button(hud.gameObject, hud, "ClickOption");

		RadarController radar = Part<RadarController>(hud.gameObject, "Radar");
		Go("DotGroup", Go("RadarPanel", radar.gameObject));
		radar.mapTexture.AddComponent<UITexture>();
		// a 100-pixel radius; at 5 pixels a unit, enemies within 20 units show inside, the rest on the rim (70·√2 out)
		radar.radarRidus = 100f;
		radar.radarOutRidus = 70f;
		radar.radarZoom = 5f;
		hud.radarController = radar;

		UISkillButton skill = Part<UISkillButton>(hud.gameObject, "SkillButton");
		Go("Label", skill.buyInitTimeButton, typeof(UILabel));
		Go("Icon", skill.buyInitTimeButton, typeof(UISprite));
		skill.buyInitTimeButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(skill, "OnClickBuyInitTime"));
		hud.skillButton = skill;

		// starts active: its Start hides it
		IngameOption option = Part<IngameOption>(ui);
		option.ingameMgr = mgr;
		// the music: the one source the effect volume spares
		option.backgroundSound = Go("UI Ingame", ui, typeof(AudioSource)).GetComponent<AudioSource>();
		option.backgroundSound.clip = new AudioClip { name = "Ingame", length = 60f };
		option.backgroundSound.loop = true;
		foreach (string m in new[] { "ClickUserSaveButton", "ClickShadowEffect", "ClickEffectSound", "ClickEffectBackground", "ClickExit" })
			Button(option.gameObject, option, m);
		Button(option.gameObject, hud, "ClickOptionClose");
		hud.ingameOption = option;

		PlayerAbilityMgr ability = Go("PlayerAbilityMgr", ui, typeof(UIPanel), typeof(Animation)).AddComponent<PlayerAbilityMgr>();
		ability.LevelExp.AddRange(new[] { 50, 100, 150, 200, 300, 400 });
		ability.caseAbilitys = new UIAbilityCase[3];
		for (int i = 0; i < 3; i++)
		{
			UIAbilityCase c = Part<UIAbilityCase>(ability.gameObject, "Case" + (i + 1));
			c.gameObject.AddComponent<BoxCollider2D>();
			c.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(ability, "OnClickCase" + (i + 1)));
			ability.caseAbilitys[i] = c;
		}
		ability.continueGameCount = Part<ContinueGameCount>(ability.gameObject);
		// after PlayerAbilityMgr (the scene's script order): a continued run places its enemies, under the UI camera,
		// once PlayerAbilityMgr has lifted the touch lock at the same end of frame
		Go("EnemyMgr", null).AddComponent<EnemyMgr>().enemyIcon = Prefab(null, "EnemyIcon", typeof(UISprite), typeof(UIEnemyPositionIcon));

		IngameResult result = Go("IngameResult", ui).AddComponent<IngameResult>();
		result.ingameMgr = mgr;
		result.rankingItem = Part<RankingItem>(result.gameObject);
		result.btAD = Button(result.gameObject, result, "ShowRewardAds");
		Go("Glow", result.btAD.gameObject, typeof(TweenAlpha));
		Button(result.gameObject, result, "ClickLobby");
		Host.FillBlankReferences(result);
		mgr.ingameResult = result;

		RevivalSelection revival = Go("RevivalSelection", ui).AddComponent<RevivalSelection>();
		revival.lbTitle = LabelGroup("lbTitle", revival.gameObject);
		revival.lbCrystal = LabelGroup("lbCrystal", revival.gameObject);
		revival.lbGold = LabelGroup("lbGold", revival.gameObject);
		revival.btFree = Button(revival.gameObject, revival, "ClickFree");
		foreach (string m in new[] { "ClickGold", "ClickCrystal", "ClickJump" })
			Button(revival.gameObject, revival, m);
		Host.FillBlankReferences(revival);
		revival.cashShop = NewCashShop(revival.gameObject, null);
		revival.cashShop.transform.Find("Close").GetComponent<UIButton>().onClick.Add(new EventDelegate(revival, "ClickCashShopClocse"));
		mgr.revivalSelection = revival;

		NewPopup(ui).ingameUIMgr = hud;

		result.gameObject.SetActive(false);
		revival.gameObject.SetActive(false);
	}

	// ---- prefabs ----

	// the player (or a skill's alternative character): collider, audio, parts, controller, skill, and a skin
	// child with the Animator and the "RightHand" bone
	static GameObject Body(Type character, string path)
	{
		GameObject body = Prefab(path, path.Substring(path.LastIndexOf('/') + 1), typeof(AudioSource), typeof(PlayerParts),
			typeof(PlayerController), character, typeof(PlayerSkill));
		body.tag = "Player";
		Box(body, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f));
		GameObject skin = Go("Skin", body, typeof(Animator), typeof(SkinnedMeshRenderer));
		Go("RightHand", skin).transform.localPosition = new Vector3(0.3f, 1f, 0.3f);
		return body;
	}

	static GameObject bullet, flash;

	static GameObject Bullet()
	{
		if (bullet) return bullet;
		bullet = Prefab(null, "Bullet", typeof(BulletController), typeof(SingleHitCollider));
		bullet.AddComponent<SphereCollider>().isTrigger = true;
		return bullet;
	}

	// a muzzle flash: light, tint and particles
	static GameObject Flash()
	{
		if (flash) return flash;
		flash = Prefab(null, "Flash", typeof(ParticleSystem), typeof(GunFlash));
		Go("Light", flash, typeof(Light));
		return flash;
	}

	/// <summary>A weapon prefab of that Weapon type with its muzzle, bullet, flash and effects (registered as
	/// Prefabs/Weapon/name unless name is null).</summary>
	static GameObject Weapon(Type type, string name)
	{
		GameObject go = Prefab(name != null ? "Prefabs/Weapon/" + name : null, name ?? type.Name, typeof(AudioSource));
		if (typeof(Gun).IsAssignableFrom(type)) go.AddComponent<RaycastHitCollider>();
		Weapon w = (Weapon)go.AddComponent(type);
		Ranged r = w as Ranged;
		if (r != null)
		{
			r.bulletPoint = Go("BulletPoint", go).transform;
			r.bulletPoint.localPosition = new Vector3(0f, 0f, 0.8f);
			r.bulletPrefab = Bullet();
		}
		Gun g = w as Gun;
		if (g != null) g.flash = Flash();
		Squirt s = w as Squirt;
		if (s != null) { s.flash = Flash(); s.particlePrefab = Prefab(null, "Stream", typeof(ParticleSystem)); }
		Sniper sn = w as Sniper;
		if (sn != null) sn.aimPrefab = Prefab(null, "Aim", typeof(AimController));
		Host.FillBlankReferences(w);
		return go;
	}

	// the melee/blast damage collider, closed until the attack event
	static NpcAttackController Attack(GameObject enemy, Vector3 center, Vector3 size)
	{
		GameObject go = Go("Attack", enemy);
		Box(go, center, size, true);
		go.AddComponent<Rigidbody>().isKinematic = true;
		go.AddComponent<SingleHitCollider>();
		NpcAttackDefault a = go.AddComponent<NpcAttackDefault>();
		a.hitTags = new[] { "Player" };
		return a;
	}

	// controller Prefabs/Enemy/<mesh> (the NpcCharacter kind the mesh names) and skin Prefabs/EnemySkin/<skin>_1
	static void Enemy(string mesh, string skin)
	{
		GameObject c = Prefab("Prefabs/Enemy/" + mesh, mesh, typeof(AudioSource), typeof(Rigidbody), typeof(NavMeshAgent),
			typeof(CharacterParts), typeof(EnemyDeadDestroy));
		c.tag = "Enemy";
		c.layer = LayerMask.NameToLayer("Enemy");
		c.GetComponent<Rigidbody>().isKinematic = true;
		Box(c, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f));
		NavMeshAgent nav = c.GetComponent<NavMeshAgent>();
		nav.speed = 3.5f;
		nav.stoppingDistance = 1.8f;
		NpcCharacter npc;
		Type ai = typeof(NpcAI);
		switch (mesh)
		{
			case "NpcGun":
				c.AddComponent<RaycastHitCollider>();
				NpcGun gun = c.AddComponent<NpcGun>();
				gun.bulletPrefab = Bullet();
				gun.flash = Flash();
				nav.stoppingDistance = 10f;
				npc = gun;
				break;
			case "NpcProjectiles":
				NpcProjectiles spit = c.AddComponent<NpcProjectiles>();
				spit.projectile = Prefab(null, "Acid", typeof(ProjectileParabolaController));
				spit.fragment = Prefab(null, "AcidPool", typeof(EffectAciderGround));
				nav.stoppingDistance = 8f;
				npc = spit;
				break;
			case "NpcExplosion":
				NpcExplosion boom = c.AddComponent<NpcExplosion>();
				boom.npcAttackController = Attack(c, new Vector3(0f, 1f, 0f), new Vector3(6f, 2f, 6f));
				boom.fragment = Prefab(null, "Blast", typeof(EffectBoomerExplosion));
				Go("Shadow", c, typeof(Projector));
				nav.stoppingDistance = 1.5f;
				npc = boom;
				break;
			case "EnemyRuggerMan":
				EnemyRuggerMan charger = c.AddComponent<EnemyRuggerMan>();
				charger.npcAttackController = Attack(c, new Vector3(0f, 1f, 0.6f), new Vector3(1.2f, 2f, 0.6f));
				nav.stoppingDistance = 8f;
				ai = typeof(EnemyRuggerManAI);
				npc = charger;
				break;
			default:
				NpcShortrange melee = c.AddComponent<NpcShortrange>();
				melee.npcAttackController = Attack(c, new Vector3(0f, 1f, 1f), new Vector3(1.5f, 2f, 2f));
				if (mesh == "EnemyOppressor")
				{
					GameObject shield = Go("Shield", c);
					shield.tag = "EnemyShield";
					shield.layer = LayerMask.NameToLayer("EnemyShield");
					melee.shild = Box(shield, new Vector3(0f, 1f, 0.8f), new Vector3(1.2f, 2f, 0.2f));
					ai = typeof(EnemyOppressorAI);
				}
				npc = melee;
				break;
		}
		if (npc is NpcRanged) ((NpcRanged)npc).shoopPointName = "ShootPoint";
		npc.deadEffect = Prefab(null, "DeadEffect", typeof(CharacterDeadEffect));
		((NpcAI)c.AddComponent(ai)).moveSpeedOffset = 3f;

		// the skin's animator controller: its Attack clip opens and closes the Left attack (unless the AI sends those
		// itself), its Dead clip sends DeadEvent
		GameObject s = Prefab("Prefabs/EnemySkin/" + skin + "_1", skin + "_1", typeof(SkinnedMeshRenderer));
		RuntimeAnimatorController ac = new RuntimeAnimatorController();
		if (mesh != "EnemyRuggerMan")
		{
			ac.AddEvent("Attack", 0.4f, "AttackEventEnter", (int)CharacterAnimator.AttackEvent.Left);
			ac.AddEvent("Attack", 0.8f, "AttackEventExit", (int)CharacterAnimator.AttackEvent.Left);
		}
		ac.AddEvent("Dead", 1f, "DeadEvent", 0);
		s.AddComponent<Animator>().runtimeAnimatorController = ac;
		Go("ShootPoint", s).transform.localPosition = new Vector3(0f, 1.2f, 0.6f);
	}
}
