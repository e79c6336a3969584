using UnityEngine;

/// <summary>
/// The player's parts: the weapon held in the right hand.
/// </summary>
public class PlayerParts : CharacterParts {
	public string rightHandName = "RightHand";

	public Weapon WeaponRight { get; private set; }

	/// <summary>
	/// Puts the weapon in the right hand (the character itself when the skin has no such bone),
	/// replaces the one held before, and makes the owner its character.
	/// </summary>
	public void EquipWeaponRight(Weapon weapon) {
		if (WeaponRight != null && WeaponRight != weapon)
			Destroy(WeaponRight.gameObject);
		WeaponRight = weapon;
		if (weapon == null)
			return;

		Transform hand = GetParts(gameObject, rightHandName);
		weapon.transform.parent = hand != null ? hand : transform;
		weapon.transform.localPosition = Vector3.zero;
		weapon.transform.localRotation = Quaternion.identity;
		weapon.SetCharacter(GetComponentInParent<Character>());
		Reset();
	}
}
