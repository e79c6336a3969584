// The Ingame scene (build index 4) as its scene file would hold it, and the blank prefabs the game loads there and in
// the lobby preview: player per skin, weapons, pet, skill characters, enemies (controllers, skins, animator clip
// events), bullets, drops, effects, radar dots. Every clickable is a child named after the method its UIButton calls.
using System;
using UnityEngine;
using UnityEngine.AI;

public static partial class Scenes
{
	static partial void RegisterIngame()
	{
		Host.RegisterScene(4, "Ingame", Ingame.Build);
		Ingame.RegisterPrefabs();
	}

	public static class Ingame
	{
		// a scene object (or, under a prefab, an asset child) holding these components
		public static GameObject Go(string name, Transform parent, params Type[] components)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		// a prefab; registered under path unless path is null
		public static GameObject Prefab(string path, string name, params Type[] components)
		{
			GameObject go = Host.CreatePrefab(name);
			foreach (Type t in components) go.AddComponent(t);
			if (path != null) Host.RegisterAsset(path, go);
			return go;
		}

		// a game component on its own object, its engine/UI fields given blank objects
		public static T Part<T>(string name, Transform parent) where T : MonoBehaviour
		{
			T c = Go(name, parent).AddComponent<T>();
			Host.FillBlankReferences(c);
			return c;
		}

		public static UIButton Button(Transform parent, MonoBehaviour target, string method)
		{
			UIButton b = Go(method, parent, typeof(UISprite)).AddComponent<UIButton>();
			b.onClick.Add(new EventDelegate(target, method));
			return b;
		}

		static UILabelGroupControl LabelGroup(string name, Transform parent)
		{
			GameObject go = Go(name, parent);
			Go("Label", go.transform, typeof(UILabel));
			return go.AddComponent<UILabelGroupControl>();
		}

		static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
		{
			BoxCollider b = go.GetComponent<BoxCollider>();
			if (b == null) b = go.AddComponent<BoxCollider>();
			b.center = center; b.size = size; b.isTrigger = trigger;
			return b;
		}

		// the Ingame scene; GameDataMgr.currentLoadLevel must already be Ingame (PlayerMgr builds the player in Awake)
		public static void Build()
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

			Transform ui = Go("UI Root", null, typeof(UIRoot)).transform;
			Go("Camera", ui, typeof(Camera), typeof(UICamera));
			Go("PlayerMgr", null).AddComponent<PlayerMgr>();

			JoystickController joy = Part<JoystickController>("JoystickController", ui);
			joy.moveJoystick = Part<UIJoystick>("MoveJoystick", joy.transform);
			joy.directionJoystick = Part<UIJoystick>("DirectionJoystick", joy.transform);

			IngameMgr mgr = Part<IngameMgr>("IngameMgr", null);
			IngameUIMgr hud = Part<IngameUIMgr>("IngameUIMgr", ui);
			Button(hud.transform, hud, "ClickOption");

			RadarController radar = Part<RadarController>("Radar", hud.transform);
			Go("DotGroup", Go("RadarPanel", radar.transform).transform);
			radar.mapTexture.AddComponent<UITexture>();
			hud.radarController = radar;

			UISkillButton skill = Part<UISkillButton>("SkillButton", hud.transform);
			Go("Label", skill.buyInitTimeButton.transform, typeof(UILabel));
			Go("Icon", skill.buyInitTimeButton.transform, typeof(UISprite));
			skill.buyInitTimeButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(skill, "OnClickBuyInitTime"));
			hud.skillButton = skill;

			// starts active: its Start hides it
			IngameOption option = Part<IngameOption>("IngameOption", ui);
			option.ingameMgr = mgr;
			// the music: the one source the effect volume spares
			option.backgroundSound = Go("UI Ingame", ui, typeof(AudioSource)).GetComponent<AudioSource>();
			option.backgroundSound.clip = new AudioClip { name = "Ingame", length = 60f };
			option.backgroundSound.loop = true;
			foreach (string m in new[] { "ClickUserSaveButton", "ClickShadowEffect", "ClickEffectSound", "ClickEffectBackground", "ClickExit" })
				Button(option.transform, option, m);
			Button(option.transform, hud, "ClickOptionClose");
			hud.ingameOption = option;

			PlayerAbilityMgr ability = Go("PlayerAbilityMgr", ui, typeof(UIPanel), typeof(Animation)).AddComponent<PlayerAbilityMgr>();
			ability.LevelExp.AddRange(new[] { 50, 100, 150, 200, 300, 400 });
			ability.caseAbilitys = new UIAbilityCase[3];
			for (int i = 0; i < 3; i++)
			{
				UIAbilityCase c = Part<UIAbilityCase>("Case" + (i + 1), ability.transform);
				c.gameObject.AddComponent<BoxCollider2D>();
				c.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(ability, "OnClickCase" + (i + 1)));
				ability.caseAbilitys[i] = c;
			}
			ability.continueGameCount = Part<ContinueGameCount>("ContinueGameCount", ability.transform);
			// after PlayerAbilityMgr (the scene's script order): a continued run places its enemies, under the UI camera,
			// once PlayerAbilityMgr has lifted the touch lock at the same end of frame
			Go("EnemyMgr", null).AddComponent<EnemyMgr>().enemyIcon = Prefab(null, "EnemyIcon", typeof(UISprite), typeof(UIEnemyPositionIcon));

			IngameResult result = Go("IngameResult", ui).AddComponent<IngameResult>();
			result.ingameMgr = mgr;
			result.rankingItem = Part<RankingItem>("RankingItem", result.transform);
			result.btAD = Button(result.transform, result, "ShowRewardAds");
			Go("Glow", result.btAD.transform, typeof(TweenAlpha));
			Button(result.transform, result, "ClickLobby");
			Host.FillBlankReferences(result);
			mgr.ingameResult = result;

			RevivalSelection revival = Go("RevivalSelection", ui).AddComponent<RevivalSelection>();
			revival.lbTitle = LabelGroup("lbTitle", revival.transform);
			revival.lbCrystal = LabelGroup("lbCrystal", revival.transform);
			revival.lbGold = LabelGroup("lbGold", revival.transform);
			revival.btFree = Button(revival.transform, revival, "ClickFree");
			foreach (string m in new[] { "ClickGold", "ClickCrystal", "ClickJump" })
				Button(revival.transform, revival, m);
			Host.FillBlankReferences(revival);
			revival.cashShop = CashShop(revival.transform);
			revival.cashShop.transform.Find("ClickClose").GetComponent<UIButton>().onClick.Add(new EventDelegate(revival, "ClickCashShopClocse"));
			mgr.revivalSelection = revival;

			Part<LobbyPopup>("LobbyPopup", ui).ingameUIMgr = hud;

			result.gameObject.SetActive(false);
			revival.gameObject.SetActive(false);
		}

		public static CashShop CashShop(Transform parent)
		{
			CashShop shop = Go("CashShop", parent).AddComponent<CashShop>();
			shop.lbTitle = LabelGroup("lbTitle", shop.transform);
			GameObject item = Prefab(null, "CashItem");
			item.AddComponent<CashItem>().lbCurrency = LabelGroup("lbCurrency", item.transform);
			Host.FillBlankReferences(item.GetComponent<CashItem>());
			shop.baseItem = item;
			Host.FillBlankReferences(shop);
			shop.tfGoldList.gameObject.AddComponent<UITable>();
			shop.tfCrystalList.gameObject.AddComponent<UITable>();
			Button(shop.transform, shop, "ClickClose");
			return shop;
		}

		// ---- prefabs ----

		public static void RegisterPrefabs()
		{
			bullet = flash = null;
			if (!TableMgr.isLoad) Host.CreatePrefab("TableMgr").AddComponent<TableMgr>().LoadTable();
			foreach (string skin in TableMgr.GetShopBuyInfos(BuyType.Character))
				Body(typeof(PlayerCharacter), "Prefabs/Character/" + skin);
			foreach (string id in TableMgr.GetShopBuyInfos(BuyType.Skill))
			{
				GameObject alt = Body(typeof(AlternativeCharacter), "Prefabs/Skill/" + TableMgr.GetSkillInfo(id).modelName);
				Weapon(typeof(Gun), null).transform.SetParent(alt.transform.Find("Skin/RightHand"), false);
			}
			Weapon(typeof(Gun), "Weapon_Gun");
			Weapon(typeof(Shotgun), "Weapon_Shotgun");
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

		// the player (or a skill's alternative character): collider, audio, parts, controller, skill, and a skin
		// child with the Animator and the "RightHand" bone
		static GameObject Body(Type character, string path)
		{
			GameObject body = Prefab(path, path.Substring(path.LastIndexOf('/') + 1), typeof(AudioSource), typeof(PlayerParts),
				typeof(PlayerController), character, typeof(PlayerSkill));
			body.tag = "Player";
			Box(body, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f));
			Transform skin = Go("Skin", body.transform, typeof(Animator), typeof(SkinnedMeshRenderer)).transform;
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
			Go("Light", flash.transform, typeof(Light));
			return flash;
		}

		/// <summary>A weapon prefab of that Weapon type with its muzzle, bullet, flash and effects (registered as
		/// Prefabs/Weapon/name unless name is null). Tests may register one under a WeaponInfo's modelName.</summary>
		public static GameObject Weapon(Type type, string name)
		{
			GameObject go = Prefab(name != null ? "Prefabs/Weapon/" + name : null, name ?? type.Name, typeof(AudioSource));
			if (typeof(Gun).IsAssignableFrom(type)) go.AddComponent<RaycastHitCollider>();
			Weapon w = (Weapon)go.AddComponent(type);
			Ranged r = w as Ranged;
			if (r != null)
			{
				r.bulletPoint = Go("BulletPoint", go.transform).transform;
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

		/// <summary>The animator controller asset of an enemy skin: its Attack clip opens and closes the Left attack
		/// (unless the AI sends those itself), its Dead clip sends DeadEvent.</summary>
		public static RuntimeAnimatorController EnemyController(bool attackEvents)
		{
			RuntimeAnimatorController ac = new RuntimeAnimatorController();
			if (attackEvents)
			{
				ac.AddEvent("Attack", 0.4f, "AttackEventEnter", (int)CharacterAnimator.AttackEvent.Left);
				ac.AddEvent("Attack", 0.8f, "AttackEventExit", (int)CharacterAnimator.AttackEvent.Left);
			}
			ac.AddEvent("Dead", 1f, "DeadEvent", 0);
			return ac;
		}

		// the melee/blast damage collider, closed until the attack event
		static NpcAttackController Attack(GameObject enemy, Vector3 center, Vector3 size)
		{
			GameObject go = Go("Attack", enemy.transform);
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
					gun.shoopPointName = "ShootPoint";
					nav.stoppingDistance = 10f;
					npc = gun;
					break;
				case "NpcProjectiles":
					NpcProjectiles spit = c.AddComponent<NpcProjectiles>();
					spit.projectile = Prefab(null, "Acid", typeof(ProjectileParabolaController));
					spit.fragment = Prefab(null, "AcidPool", typeof(EffectAciderGround));
					spit.shoopPointName = "ShootPoint";
					nav.stoppingDistance = 8f;
					npc = spit;
					break;
				case "NpcExplosion":
					NpcExplosion boom = c.AddComponent<NpcExplosion>();
					boom.npcAttackController = Attack(c, new Vector3(0f, 1f, 0f), new Vector3(6f, 2f, 6f));
					boom.fragment = Prefab(null, "Blast", typeof(EffectBoomerExplosion));
					Go("Shadow", c.transform, typeof(Projector));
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
						GameObject shield = Go("Shield", c.transform);
						shield.tag = "EnemyShield";
						shield.layer = LayerMask.NameToLayer("EnemyShield");
						melee.shild = Box(shield, new Vector3(0f, 1f, 0.8f), new Vector3(1.2f, 2f, 0.2f));
						ai = typeof(EnemyOppressorAI);
					}
					npc = melee;
					break;
			}
			npc.deadEffect = Prefab(null, "DeadEffect", typeof(CharacterDeadEffect));
			((NpcAI)c.AddComponent(ai)).moveSpeedOffset = 3f;

			GameObject s = Prefab("Prefabs/EnemySkin/" + skin + "_1", skin + "_1", typeof(SkinnedMeshRenderer));
			s.AddComponent<Animator>().runtimeAnimatorController = EnemyController(mesh != "EnemyRuggerMan");
			Go("ShootPoint", s.transform).transform.localPosition = new Vector3(0f, 1.2f, 0.6f);
		}
	}
}
