using System;
using UnityEngine;

/// <summary>
/// Base of the player and the enemies: health, death, debuffs, pushes, and the link to the
/// animator on the skin model.
/// </summary>
public abstract class Character : MonoBehaviour {
	public AudioSource audioSource;
	public Action<Character> DeadCallback;

	/// <summary>
	/// 1 normally; debuffs lower them (0 freezes the character).
	/// </summary>
	public float moveSlow { get; private set; }
	public float animationSlow { get; private set; }

	public bool isDead { get; protected set; }
	public int Health { get; set; }
	public int MaxHealth { get; set; }

	protected float moveSpeedOffset = 1;
	protected bool isUncontroll;
	protected bool isInvincible;
	protected Debuff currentDebuffs;
	protected BoxCollider characterCollider;
	protected CharacterParts characterParts;
	protected CharacterAnimator characterAnimator;

	// Freezing deals the weapon's damage once per interval while it lasts.
	const float debuffDefaultTime = 3f;
	const float debuffTickTime = 0.5f;
	const float pushDamping = 20f;

	float debuffTime;
	float debuffTick;
	int debuffDamage;
	float debuffCriProbability, debuffCriDamage, debuffAccuracy;
	float uncontrollTime;
	Vector3 pushVelocity;

	protected virtual void Awake() {
		moveSlow = animationSlow = 1;
		if (audioSource == null)
			audioSource = GetComponent<AudioSource>();
		// Characters made after the option applied the effect volume follow it too.
		if (audioSource != null)
			audioSource.volume = NGUITools.soundVolume;
		characterCollider = GetComponent<BoxCollider>();
		characterParts = GetComponentInChildren<CharacterParts>();
	}

	protected virtual void Start() {
	}

	protected virtual void Update() {
		if (pushVelocity != Vector3.zero) {
			transform.position += pushVelocity * Time.deltaTime;
			pushVelocity = Vector3.MoveTowards(pushVelocity, Vector3.zero, pushDamping * Time.deltaTime);
		}
		if (uncontrollTime > 0) {
			uncontrollTime -= Time.deltaTime;
			if (uncontrollTime <= 0)
				isUncontroll = false;
		}
		if (currentDebuffs != 0) {
			debuffTime -= Time.deltaTime;
			if (debuffTime <= 0) {
				DebuffClearAll();
			} else if ((currentDebuffs & Debuff.Freezing) != 0 && (debuffTick -= Time.deltaTime) <= 0) {
				debuffTick = debuffTickTime;
				int damage = Mathf.Max(1, UnityEngine.Random.Range(Mathf.RoundToInt(debuffDamage * debuffAccuracy), debuffDamage + 1));
				bool isCritical = CustomMathf.CriticalDamage(ref damage, debuffCriProbability, debuffCriDamage);
				Hit(damage, HitType.Normal, isCritical, false);
			}
		}
	}

	/// <summary>
	/// The T on the object holding the skin's Animator (added when missing), so the skin's animation
	/// events reach this character.
	/// </summary>
	protected T GetComponentAnimator<T>() where T : CharacterAnimator {
		Animator anim = GetComponentInChildren<Animator>();
		GameObject target = anim != null ? anim.gameObject : gameObject;
		T result = target.GetComponent<T>();
		if (result == null)
			result = target.AddComponent<T>();
		result.SetCharacter(this, anim);
		return result;
	}

	protected virtual void RestMoveSpeed(float speed) {
		if (characterAnimator != null)
			characterAnimator.SetMoveSpeed(speed * moveSpeedOffset);
	}

	public virtual void AttackEvent(bool isAttack, int attackEvent) {
	}

	public virtual void DeadEvent(int eventType) {
	}

	public virtual void Hit(int damage, bool isCritical, bool isAnim) {
		Health -= damage;
		if (Health <= 0)
			Dead();
	}

	/// <summary>
	/// Hits on a dead or invincible character are ignored, so nothing dies twice.
	/// </summary>
	public void Hit(int damage, HitType type, bool isCritical, bool isAnim = true) {
		if (isDead || isInvincible)
			return;
		Hit(damage, isCritical, isAnim);
	}

	public virtual void Dead() {
		DebuffClearAll();
		pushVelocity = Vector3.zero;
	}

	/// <summary>
	/// Pushed power units along dir over time seconds, out of control meanwhile.
	/// </summary>
	public void Knockback(Vector3 dir, float time, int power) {
		if (isDead || time <= 0)
			return;
		dir.y = 0;
		pushVelocity = dir.normalized * (power * 2f / time);
		isUncontroll = true;
		uncontrollTime = time;
	}

	public void Force(Vector3 force) {
		if (isDead)
			return;
		force.y = 0;
		pushVelocity += force;
	}

	/// <summary>
	/// Full force at the centre, none at the radius.
	/// </summary>
	public void ExplosionForce(float force, Vector3 position, float radius) {
		Vector3 dir = transform.position - position;
		dir.y = 0;
		float dist = dir.magnitude;
		if (dist < radius)
			Force(dir.normalized * force * (1 - dist / radius));
	}

	/// <summary>
	/// A time of 0 uses the default duration; each new debuff restarts the duration.
	/// </summary>
	public void SetDebuff(Debuff debuff, int damage, int time, float criProbability, float criDamage, float accuracy) {
		if (isDead)
			return;
		currentDebuffs |= debuff;
		debuffTime = time > 0 ? time : debuffDefaultTime;
		debuffDamage = damage;
		debuffCriProbability = criProbability;
		debuffCriDamage = criDamage;
		debuffAccuracy = accuracy;
		moveSlow = animationSlow = (currentDebuffs & Debuff.Stun) != 0 ? 0f : 0.5f;
	}

	public void DebuffClearAll() {
		currentDebuffs = 0;
		debuffTime = debuffTick = 0;
		moveSlow = animationSlow = 1;
	}
}
