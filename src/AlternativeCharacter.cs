/*
 * Acts as a player character that cannot be hurt: it starts invincible, Hit does nothing, and
 * Health and Overheat read and write straight through to a target PlayerCharacter.
 */
using UnityEngine;

public class AlternativeCharacter : PlayerCharacter {
	public enum SkillValue {
		Deamage,
	}

	PlayerCharacter targetPlayerCharacter;
	PlayerSkill playerSkill;

	protected override void Start() {
		// Set before base.Start() so the flag is already true while the base startup runs.
		isInvincible = true;
		base.Start();
	}

	/// <summary>
	/// Health and Overheat keep no value of their own, so reading or writing them before
	/// SetTargetPlayerCharacter throws a NullReferenceException.
	/// </summary>
	public int Health {
		get { return targetPlayerCharacter.Health; }
		set { targetPlayerCharacter.Health = value; }
	}

	public float Overheat {
		get { return targetPlayerCharacter.Overheat; }
		protected set { targetPlayerCharacter.Overheat = value; }
	}

	/// <summary>
	/// Besides storing the target, this equips the first Weapon found on this object or its
	/// children in the right hand and fixes that weapon's damage at 200.
	/// </summary>
	public void SetTargetPlayerCharacter(PlayerCharacter target) {
		targetPlayerCharacter = target;
		playerParts.EquipWeaponRight(GetComponentInChildren<Weapon>());
		playerSkill = gameObject.GetComponent<PlayerSkill>();
		playerParts.WeaponRight.damage = 200;
	}

	public override void Hit(int damage, bool isCritical, bool isAnim) {
	}
}
