/*
 * Melee enemy that routes its attack controller's hits to OnHit, opens and closes the controller
 * on attack events, and on death disables its shield collider and the attack collider.
 */
using UnityEngine;
public class NpcShortrange : NpcCharacter {
	public NpcAttackController npcAttackController;
	public BoxCollider shild;
	protected override void Start() {
		base.Start();
		npcAttackController.hitCollider.onHit = OnHit;
	}

	protected override void AttackStart() {
		base.AttackStart();
		npcAttackController.Attack();
	}
	protected override void AttackStop() {
		npcAttackController.Stop();
	}

	public override void Dead() {
		if (shild != null) {
			shild.enabled = false;
		}
		base.Dead();
		npcAttackController.ColliderDisable();
	}
}
