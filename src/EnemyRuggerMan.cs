/*
 * Short-range enemy whose attack collider contact calls its AI's Hit and knocks the touched
 * character back along this enemy's facing.
 */
using UnityEngine;
public class EnemyRuggerMan : NpcShortrange {
	protected override void Start() {
		base.Start();
		npcAttackController.hitCollider.onEnter = onBump;
	}
	void onBump(Character target) {
		npcAI.Hit();
		if (!isDead && target != null) {
			target.Knockback(transform.forward, 0.3f, 2);
		}
	}
}
