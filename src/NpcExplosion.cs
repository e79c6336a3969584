/*
 * Enemy that blows itself up: starting its attack enables the attack collider and at once runs
 * DeadEffect, which marks it dead, hides its renderers, notifies DeadCallback and EnemyMgr, and
 * spawns an explosion effect at its x and z. Dead only sets isDead and plays the death animation
 * when health is gone; DeadEvent runs the same DeadEffect.
 */
using UnityEngine;
public class NpcExplosion : NpcCharacter {
	public NpcAttackController npcAttackController;
	public GameObject fragment;
	public string explosionSound;
	protected override void Start() {
		base.Start();
		npcAttackController.hitCollider.onHit = OnHit;
	}

	void DeadEffect() {
		isDead = true;
		GetComponentInChildren<Projector>().enabled = false;
		audioSource.PlayOneShot(ResourceMgr.GetSound(explosionSound));
		characterParts.RendererDisable();
		CharacterDeadEffect cde = CustomMathf.Instantiate<CharacterDeadEffect>(deadEffect, transform);
		cde.Play(characterParts.GetMaterial());
		if (DeadCallback != null) {
			DeadCallback(this);
		}
		EnemyMgr.EnemyDead(this);
		EffectBoomerExplosion ebe = CustomMathf.Instantiate<EffectBoomerExplosion>(fragment);
		// Keeps the effect prefab's own height and takes only x and z from this enemy.
		Vector3 pos = ebe.transform.position;
		pos.x = transform.position.x;
		pos.z = transform.position.z;
		ebe.transform.position = pos;
		ebe.SetEffect(1);
	}

	protected override void AttackStart() {
		if (isDead) {
			return;
		}
		base.AttackStart();
		npcAttackController.Attack();
		DeadEffect();
	}
	public override void DeadEvent(int eventType) {
		DeadEffect();
	}

	public override void Dead() {
		isDead = true;
		if (Health <= 0)
			npcAnimator.Dead();
	}
}
