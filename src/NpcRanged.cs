/*
 * Base for ranged enemies; Initialize, run from SetAbility, finds the shoot bone named by
 * shoopPointName.
 */
using UnityEngine;
public abstract class NpcRanged : NpcCharacter {
	//! 射撃時に発射する位置の親となるオブジェクトのボーン名.
	public string shoopPointName;

	//! 射撃時に発射する位置の親となるオブジェクトのボーン.
	protected Transform shootPoint;

	protected override void Start() {
		base.Start();
	}
	protected override void Initialize() {
		shootPoint = CharacterParts.GetParts(characterParts.gameObject, shoopPointName);
	}
}
