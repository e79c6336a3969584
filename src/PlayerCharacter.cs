using UnityEngine;

/// <summary>
/// The player's character. Ability codes are routed by type: 1 weapon, 2 character (0 health,
/// 1 move speed in percent), 4 skill (0 duration, 1 cooldown in seconds); 3 (pet) is not here.
/// </summary>
public class PlayerCharacter : Character {
	public float revivalInvincibleTime = 3f;
	public float revivalArmoredTime = 10f;

	protected PlayerParts playerParts;

	ObjectAbility characterAbility;
	ObjectAbility skillAbility;
	float invincibleTime;
	float armoredTime;

	/// <summary>
	/// Heat of the weapon; PlayerController adds to it per shot and cools it down.
	/// </summary>
	public float Overheat { get; set; }

	/// <summary>
	/// Move speed factor from the character ability (1 = 100 percent).
	/// </summary>
	public float MoveSpeed { get; private set; }

	public Weapon weapon { get { return playerParts.WeaponRight; } }

	/// <summary>
	/// Invincibility left from a revival, in seconds.
	/// </summary>
	public float InvincibleTime { get { return invincibleTime; } }

	public void SetInvincible(float time) {
		invincibleTime = time;
		isInvincible = time > 0;
	}

	protected override void Awake() {
		base.Awake();
		playerParts = characterParts as PlayerParts;
		MoveSpeed = 1;
	}

	protected override void Update() {
		base.Update();
		if (invincibleTime > 0 && (invincibleTime -= Time.deltaTime) <= 0)
			isInvincible = false;
		if (armoredTime > 0)
			armoredTime -= Time.deltaTime;
	}

	/// <summary>
	/// Called once the skin is under the character: the animator and renderers of that skin.
	/// </summary>
	public void SetSkin() {
		characterParts.Reset();
		characterAnimator = GetComponentAnimator<CharacterAnimator>();
	}

	/// <summary>
	/// Abilities of the equipped character and the selected skill; health starts full.
	/// </summary>
	public void SetAbility(CCharacterInfo characterInfo, SkillInfo skillInfo) {
		characterAbility = new ObjectAbility(characterInfo);
		if (skillInfo != null)
			skillAbility = new ObjectAbility(skillInfo);
		SetValue();
		Health = MaxHealth;
	}

	void SetValue() {
		int previousMaxHealth = MaxHealth;
		MaxHealth = (int)characterAbility.GetValue(1, 0);
		// A raised maximum raises the current health by the same amount.
		if (previousMaxHealth > 0 && MaxHealth > previousMaxHealth)
			Health += MaxHealth - previousMaxHealth;
		MoveSpeed = characterAbility.GetValue(1, 1) * 0.01f;
		RestMoveSpeed(MoveSpeed);
	}

	public float GetSkillValue(int index) {
		return skillAbility == null ? 0 : skillAbility.GetValue(0, index);
	}

	ObjectAbility GetAbility(int type) {
		switch (type) {
			case 1:
				return playerParts.WeaponRight.ability;
			case 2:
				return characterAbility;
			default:
				return skillAbility;
		}
	}

	public int GetAbilityLevel(int type, int second, int third) {
		return GetAbility(type).GetAbilityLevel(second, third);
	}

	public void SetAbilityLevelUp(int type, int second, int third, int level) {
		if (type == 1) {
			// The weapon recomputes its stats itself.
			playerParts.WeaponRight.SetLevelUp(second, third, level);
			return;
		}
		GetAbility(type).SetLevelUp(second, third, level);
		if (type == 2)
			SetValue();
	}

	public void LevelUp() {
		if (characterAnimator != null)
			characterAnimator.Trigger(CharacterAnimator.hashIds.LevelUp);
	}

	public override void Hit(int damage, bool isCritical, bool isAnim) {
		// Armored (crystal or ad revival) halves the damage.
		if (armoredTime > 0)
			damage = Mathf.Max(1, damage / 2);
		Health -= damage;
		if (characterParts != null)
			characterParts.HitEffect();
		if (Health <= 0) {
			Health = 0;
			Dead();
		} else if (isAnim && characterAnimator != null) {
			characterAnimator.Hit();
		}
	}

	/// <summary>
	/// The death goes to DeadCallback (IngameMgr), which offers the revival or the result.
	/// </summary>
	public override void Dead() {
		base.Dead();
		isDead = true;
		if (weapon != null)
			weapon.Stop();
		if (characterAnimator != null)
			characterAnimator.Dead();
		if (DeadCallback != null)
			DeadCallback(this);
	}

	/// <summary>
	/// 0 gold, 1 crystal, 2 ad: full health and a short invincibility; crystal and ad also armor.
	/// Uses one of the run's revivals.
	/// </summary>
	public void Revival(int type) {
		GameDataMgr.ingameData.playerInfo.revaivalCount--;
		Health = MaxHealth;
		Overheat = 0;
		isDead = false;
		SetInvincible(revivalInvincibleTime);
		armoredTime = type == 0 ? 0 : revivalArmoredTime;
		EnemyMgr.EnemyDebuffClearAll();
		if (characterAnimator != null)
			characterAnimator.Trigger(CharacterAnimator.hashIds.Revival);
	}
}
