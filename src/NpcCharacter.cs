/*
 * Base enemy character. SetAbility is the setup step: it records id, level and tag, wires the
 * NpcAnimator into the AI, and derives damage, health, move speed, experience, score and a
 * weighted drop table from an NpcAbility. Animation attack events on the Left channel call
 * AttackStart and AttackStop, which subclasses override. Hit shows a damage number and sound,
 * subtracts health and either kills the NPC or plays a hit reaction; Dead notifies DeadCallback
 * and EnemyMgr and then rolls a drop.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class NpcCharacter : Character {

	public GameObject deadEffect;
	protected int damage;
	public string[] attackSound;
	public bool isHitType;
	public GameObject radarDot;

	public UIEnemyPositionIcon positionIcon { get; set; }
	public NpcAI npcAI { get; protected set; }
	public NpcAnimator npcAnimator { get; protected set; }
	public NpcAbility ability { get; private set; }
	public bool isOperation { get; private set; }
	public string id { get; private set; }
	public int level { get; private set; }
	public int experience { get; private set; }
	public int score { get; private set; }
	public string NpcTag { get; private set; }

	protected override void Awake() {
		base.Awake();
		npcAI = GetComponentInChildren<NpcAI>();
	}
	protected override void Start() {
		base.Start();
	}
	protected override void Update() {
		base.Update();
	}

	/// <summary>
	/// Sets current and maximum health to the same value.
	/// </summary>
	void SetHealth(int health) {
		Health = MaxHealth = health;
	}

	/// <summary>
	/// Keys are drop ids drop001 to drop009, or "null" for no drop; values are relative weights.
	/// </summary>
	Dictionary<string, int> dropList = new Dictionary<string, int>();
	protected virtual void OnHit(HitCollider hitCollider, Character target, int penetrationCount) {
		target.Hit(damage, HitType.Normal, false, true);
	}
	public override void AttackEvent(bool isAttack, int attackEvent) {
		// Only the Left event is handled; every other value is ignored.
		NpcAnimator.AttackEvent ae = (NpcAnimator.AttackEvent)attackEvent;
		if (isAttack) {
			switch (ae) {
				case NpcAnimator.AttackEvent.Left:
					AttackStart();
					break;
				default:
					break;
			}
		} else {
			switch (ae) {
				case NpcAnimator.AttackEvent.Left:
					AttackStop();
					break;
				default:
					break;
			}
		}
	}
	protected virtual void AttackStart() {
		if (audioSource != null && attackSound != null && attackSound.Length > 0) {
			audioSource.PlayOneShot(ResourceMgr.GetSound(attackSound[Random.Range(0, attackSound.Length)]));
		}
	}
	protected virtual void AttackStop() {
	}

	protected virtual void Initialize() {
	}
	public void SetAbility(NpcAbility _ability, string _id, int _level, string _tag) {
		id = _id;
		level = _level;
		NpcTag = _tag;
		// Must come before npcAI.SetAnimator, which is what lets the AI's Update start working.
		npcAnimator = GetComponentAnimator<NpcAnimator>();
		characterAnimator = npcAnimator;
		npcAI.SetAnimator(npcAnimator);
		characterParts.Reset();
		ability = _ability;
		ability.SetLevel(level);
		damage = (int)ability.GetAbilityLevel(NpcAbility.LevelValue.Damage);
		SetHealth((int)ability.GetAbilityLevel(NpcAbility.LevelValue.Health));
		// Ability move speed is scaled by 0.01, e.g. 150 becomes 1.5, and RestMoveSpeed then caps
		// it.
		RestMoveSpeed(ability.GetAbilityLevel(NpcAbility.LevelValue.MoveSpeed) * 0.01f);
		experience = (int)ability.GetAbilityOther(NpcAbility.OtherValue.Experience);
		score = (int)ability.GetAbilityLevel(NpcAbility.LevelValue.Score);
		int maxDropWeight = 0;
		// Other values 1 to 9 are read as drop weights; e.g. weights 30 and 50 give two entries
		// plus a "null" entry of weight 100, because the largest is below 100. SetAbility can run
		// only once per instance, since Dictionary.Add throws on a repeated key.
		for (int i = 1; i <= 9; ++i) {
			int dropWeight = (int)ability.GetAbilityOther((NpcAbility.OtherValue)i);
			if (dropWeight > 0) {
				dropList.Add(CustomMathf.StringFormat("drop{0:000}", i), dropWeight);
				if (dropWeight > maxDropWeight)
					maxDropWeight = dropWeight;
			}
		}
		if (maxDropWeight < 100)
			dropList.Add("null", 100);
		Initialize();
	}

	protected override void RestMoveSpeed(float speed) {
		// Cap applies before the per-character offset, e.g. 3.0 with offset 1.2 becomes 2.5 × 1.2
		// = 3.0.
		if (speed > 2.5f)
			speed = 2.5f;
		speed *= moveSpeedOffset;
		npcAI.SetSpeed(speed);
		npcAnimator.SetMoveSpeed(speed);
	}

	/// <summary>
	/// Hit this enemy
	/// </summary>
	/// <param name="damage"> Damage receive to this enemy.</param>
	/// <param name="isCritical"> is criticalHit?. </param>
	public override void Hit(int damage, bool isCritical, bool isAnim) {
		if (!isCritical) {
			UICaracterMessage.EnemyHit(transform.position + characterCollider.center, damage);
			audioSource.PlayOneShot(ResourceMgr.GetSound("Gun_Hit_02"));
		} else {
			UICaracterMessage.EnemyCritical(transform.position + characterCollider.center, damage);
			audioSource.PlayOneShot(ResourceMgr.GetSound("Gun_Cri_Hit_01"));
		}

		Health -= damage;
		characterParts.HitEffect();
		if (Health <= 0) {
			Dead();
		} else if ((currentDebuffs & Debuff.Stun) == 0 && !isUncontroll && isAnim) {
			if (isHitType) {
				// Integer Random.Range excludes the upper bound, so HitType is 0 or 1.
				npcAnimator.AnimType(CharacterAnimator.hashIds.HitType, Random.Range(0, 2));
			}
			npcAnimator.Hit();
		}
	}

	void RandomItem() {
		var drop = CustomMathf.WeightedRandomizer<string>(dropList);
		// The "null" key means no item is dropped.
		if (drop != "null") {
			var item = TableMgr.GetItemInfo(EItemType.Drop, drop);
			var di = CustomMathf.Instantiate<DropItem>(ResourceMgr.GetDropItem(item.modelName), transform.position);
			di.SetData(item);
		}
	}
	/// <summary>
	/// Target Dead.
	/// </summary>
	public override void Dead() {
		base.Dead();
		npcAnimator.Dead();
		isDead = true;
		// With a deadEffect, the normal renderers are hidden and the effect plays using the
		// character's material.
		if (deadEffect != null) {
			characterParts.RendererDisable();
			CharacterDeadEffect cde = CustomMathf.Instantiate<CharacterDeadEffect>(deadEffect, transform);
			cde.Play(characterParts.GetMaterial());
		}

		if (DeadCallback != null) {
			DeadCallback(this);
		}
		EnemyMgr.EnemyDead(this);
		RandomItem();
	}
}
