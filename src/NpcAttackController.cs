/*
 * Abstract base for NPC attack hit zones: Awake sets up the sibling HitCollider with the Normal
 * element and hitTags, and ColliderDisable shuts it off.
 */
using UnityEngine;
public abstract class NpcAttackController : MonoBehaviour {
	public string[] hitTags;
	public HitCollider hitCollider {get; private set;} //! ダメージ判定を持つもの
	protected bool isDisable;
	
	protected virtual void Awake() {
		hitCollider = GetComponent<HitCollider>();
		hitCollider.SetHitProperty((int)ElementType.Normal, hitTags);
	}
	public abstract void Attack();
	public abstract void Stop();

	public virtual void ColliderDisable() {
		hitCollider.Disable();
		// Subclasses check isDisable so later Attack or Stop calls leave the collider alone.
		isDisable = true;
	}
}
