/*
 * Adds NPC animator control: each Update sets MoveSpeed scaled by moveSlow unless dead, while
 * Attack fires the attack trigger and Move sets the move float.
 */
using UnityEngine;
public class NpcAnimator : CharacterAnimator {
	bool moveCheck;
	protected override void Update() {
		base.Update();

		if (!character.isDead) {
			animator.SetFloat(hashIds.MoveSpeed, moveSpeed * character.moveSlow);
		}
	}

	public void Attack() {
		animator.SetTrigger(hashIds.Attack);
	}

	public void Move(float vel) {
		if (character == null) {
			return;
		}
		animator.SetFloat(hashIds.Move, vel);
	}
}
