/*
 * Attack controller that enables its own Collider on Attack and disables it on Stop, starting
 * disabled so nothing is hit beforehand.
 */
using UnityEngine;
[RequireComponent(typeof(SingleHitCollider))]
public class NpcAttackDefault : NpcAttackController {
	new Collider collider;
	protected override void Awake() {
		base.Awake();
		collider = GetComponent<Collider>();
		collider.enabled = false;
	}
	public override void Attack() {
		// After ColliderDisable has run, neither Attack nor Stop changes the collider.
		if (!isDisable) {
			collider.enabled = true;
		}
	}
	public override void Stop() {
		if (!isDisable) {
			collider.enabled = false;
		}
	}
}
