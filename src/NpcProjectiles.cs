/*
 * Ranged enemy that lobs a parabolic projectile from its shoot point to where the target stands at
 * launch. On landing, and again on death at height 0.1 under the body, it spawns the fragment
 * ground effect carrying this enemy's damage.
 */
using UnityEngine;
public class NpcProjectiles : NpcRanged {
	public GameObject fragment;
	public GameObject projectile;

	protected override void AttackStart() {
		base.AttackStart();
		ProjectileParabolaController ppb = CustomMathf.Instantiate<ProjectileParabolaController>(projectile);
		ppb.startPoint = shootPoint.position;
		ppb.endPoint = npcAI.targetCharacter.transform.position;
		ppb.onFinish = ProjectileFinish;
	}

	void ProjectileFinish(Vector3 pos) {
		EffectAciderGround eag = Instantiate(fragment, pos, Quaternion.identity).GetComponent<EffectAciderGround>();
		eag.SetEffect(0.5f, damage);
	}

	public override void Dead() {
		base.Dead();
		Vector3 pos = transform.position;
		pos.x = transform.position.x;
		pos.y = 0.1f;
		pos.z = transform.position.z;
		ProjectileFinish(pos);
	}
}
