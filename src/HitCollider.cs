using System;
using UnityEngine;

/// <summary>
/// Damage judgement shared by weapons and enemy attacks. A target is a collider whose tag is one of
/// the hit tags and that carries a Character on its own object; a tagged collider without one (a
/// shield) or an untagged collider without one (a wall) blocks instead.
/// </summary>
public class HitCollider : MonoBehaviour {
	public Action<HitCollider, Character, int> onHit;
	public Action<Character> onEnter;
	public Action<HitCollider> onNoneTargetHit;
	public Vector3 currentDir { get; protected set; }

	//! How many targets one shot or one swing may hit.
	protected int penetration = 1;
	protected string[] hitTags;
	protected bool isDisable;

	public void SetHitProperty(int elementType, params string[] tags) {
		SetHitProperty(elementType, 1, tags);
	}

	public void SetHitProperty(int elementType, int penetration, params string[] tags) {
		this.penetration = penetration;
		hitTags = tags;
	}

	public virtual void Disable() {
		isDisable = true;
	}

	protected bool IsHitTag(Collider other) {
		return hitTags != null && Array.IndexOf(hitTags, other.tag) >= 0;
	}

	/// <summary>
	/// False for contacts that neither hit nor block: triggers, dead characters and characters that
	/// are not targets (the owner, its allies). target is null for a blocking contact.
	/// </summary>
	protected bool GetContact(Collider other, out Character target) {
		target = null;
		if (other.isTrigger) {
			return false;
		}
		Character character = other.GetComponent<Character>();
		if (character != null && (character.isDead || !IsHitTag(other))) {
			return false;
		}
		target = character;
		return true;
	}
}
