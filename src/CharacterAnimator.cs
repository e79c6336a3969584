/*
 * SetCharacter must run before any other call, because every trigger setter and every
 * animation-event forwarder uses the stored animator or character without a null check. The
 * parameter hashes are computed once, in one static HashIDs instance that all animators share.
 */
using UnityEngine;

/// <summary>
/// Sits on the skin's Animator object: drives its parameters and receives the clips' animation
/// events, which it hands to the character.
/// </summary>
public class CharacterAnimator : MonoBehaviour {
	public enum AttackEvent {
		Left,
	}

	/// <summary>
	/// Each field initializer hashes its parameter name once. Because hashIds is static, every
	/// instance reads the same set.
	/// </summary>
	public class HashIDs {
		public int Move = Animator.StringToHash("Move");
		public int MoveSpeed = Animator.StringToHash("MoveSpeed");
		public int Attack = Animator.StringToHash("Attack");
		public int HitType = Animator.StringToHash("HitType");
		public int Hit = Animator.StringToHash("Hit");
		public int Dead = Animator.StringToHash("Dead");
		public int LevelUp = Animator.StringToHash("LevelUp");
		public int Revival = Animator.StringToHash("Revival");
	}
	public static HashIDs hashIds = new HashIDs();

	protected Character character;
	protected Animator animator;
	protected float moveSpeed = 1;

	public void SetCharacter(Character _character, Animator _animator) {
		character = _character;
		animator = _animator;
	}

	protected virtual void Update() {
	}

	public void SetMoveSpeed(float speed) {
		moveSpeed = speed;
	}

	/// <summary>
	/// The hash must name an Int parameter of the controller, for example hashIds.HitType with a
	/// HitType value cast to int.
	/// </summary>
	public void AnimType(int hash, int type) {
		animator.SetInteger(hash, type);
	}

	public void Hit() {
		animator.SetTrigger(hashIds.Hit);
	}

	public void Dead() {
		animator.SetTrigger(hashIds.Dead);
	}

	public void Trigger(int hash) {
		animator.SetTrigger(hash);
	}

	// Animation events of the skin's clips.
	public void AttackEventEnter(int attackEvent) {
		// Enter passes true and Exit passes false with the same id, so the character sees both the
		// start and the end of one attack window.
		character.AttackEvent(true, attackEvent);
	}

	public void AttackEventExit(int attackEvent) {
		character.AttackEvent(false, attackEvent);
	}

	public void DeadEvent(int eventType) {
		character.DeadEvent(eventType);
	}
}
