/*
 * Charge AI: once the target is within stopping distance it starts a coroutine that winds up while
 * turning toward the target, then dashes forward in FixedUpdate until it has covered
 * attackMoveLength or Hit is called, then waits before another charge may begin. AIProcess returns
 * true for the whole charge, so the base Update keeps the NavMeshAgent stopped throughout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnemyRuggerManAI : NpcAI {
	public float attackWaitTime = 2;
	int attackState;
	bool isAttackState;
	bool isHit;
	float attackMoveLength = 20;
	float deshSpeed = 10;
	bool isAttackMove;
	protected override void Awake() {
		base.Awake();
		attackState = Animator.StringToHash("AttackState");
		isAttackState = false;
	}
	protected override bool AIProcess() {
		// Compares squared lengths, e.g. a stopping distance of 3 gives an in-range test of
		// sqrMagnitude < 9.
		bool inRange = direction.sqrMagnitude < Mathf.Pow(nav.stoppingDistance, 2);
		if (inRange && !isAttackState) {
			StartCoroutine(AttackProcess());
			// Cleared only at the end of AttackProcess, so at most one charge coroutine runs at a
			// time.
			isAttackState = true;
		}
		return isAttackState;
	}
	void FixedUpdate() {
		if (isAttackMove && !npcCharacter.isDead) {
			// Distance per physics step scales with moveSlow; at deshSpeed 10 and moveSlow 1 the
			// enemy moves 10 units per second.
			rigidbody.MovePosition(transform.position + transform.forward * deshSpeed * Time.deltaTime * npcCharacter.moveSlow);
		}
	}
	IEnumerator AttackProcess() {
		npcAnimator.Attack();
		npcCharacter.audioSource.PlayOneShot(ResourceMgr.GetSound("Zombie_charger_rush"));
		attackTimeCheck = 0;
		while (attackTimeCheck < attackTime) {
			attackTimeCheck += Time.deltaTime * npcCharacter.animationSlow;
			float angle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
			var euler = transform.eulerAngles;
			euler.y = Mathf.MoveTowardsAngle(euler.y, angle, Time.deltaTime * 200);
			transform.rotation = Quaternion.Euler(euler);
			yield return 0;
		}
		attackTimeCheck = 0;
		npcCharacter.audioSource.PlayOneShot(ResourceMgr.GetSound("Zombie_charger_attack"));
		npcAnimator.AnimType(attackState, 1);
		yield return new WaitForSeconds(0.5f);
		npcAnimator.AttackEventEnter((int)NpcAnimator.AttackEvent.Left);
		Vector3 checkPos = transform.position;
		isAttackMove = true;
		// The dash ends after 20 units (compared squared, against 400) or as soon as Hit sets
		// isHit.
		while ((checkPos - transform.position).sqrMagnitude < attackMoveLength * attackMoveLength && !isHit) {
			yield return 0;
		}
		isAttackMove = false;
		npcAnimator.AnimType(attackState, 2);
		npcAnimator.AttackEventExit((int)NpcAnimator.AttackEvent.Left);
		// Five-second cooldown before isAttackState clears and AIProcess can start another charge.
		yield return new WaitForSeconds(5);
		npcAnimator.AnimType(attackState, 0);
		isAttackState = false;
		isHit = false;
	}

	/// <summary>
	/// Setting isHit ends the dash loop at its next per-frame check.
	/// </summary>
	public override void Hit() {
		npcCharacter.audioSource.PlayOneShot(ResourceMgr.GetSound("Zombie_charger_rush_hit"));
		isHit = true;
	}
}
