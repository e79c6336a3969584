/*
 * Base enemy AI driven from Update: each frame it aims at the target character, asks AIProcess
 * whether an attack is under way, and either halts the NavMeshAgent or steers it toward the target
 * while easing the animator's move value. Nothing runs until SetAnimator supplies an NpcAnimator,
 * and movement speed comes from SetSpeed. An enemy farther than Common.RespawnDistance from the
 * player, or from the alternative character when one exists, for playerLangthTime seconds is moved
 * to a random enemy point. When the NPC dies, coroutines stop and its parent rigidbody collisions,
 * collider and agent are switched off.
 */
using UnityEngine;
using UnityEngine.AI;

public class NpcAI : MonoBehaviour {
	public float moveSpeedOffset = 1;
	public float attackTime = 3;
	public float moveAngleSpeed = 999;
	public float attackAngleSpeed = 200;
	/// <summary>
	/// Chosen once in Start: the PlayerMgr alternative character when present, otherwise the player
	/// character.
	/// </summary>
	public Character targetCharacter { get; set; }
	protected NavMeshAgent nav;
	protected NpcCharacter npcCharacter;
	protected NpcAnimator npcAnimator;
	/// <summary>
	/// These fields hide the inherited members of the same names and are filled in Awake.
	/// </summary>
	protected Transform transform;
	protected Rigidbody rigidbody;
	protected Vector3 direction;
	protected float attackTimeCheck;
	float moveSmoothing;
	float moveSpeed;
	private float playerLangthTime = 30; //プレイヤーから離れた状態でリスポーンするまでの時間

	EnemyPointMgr enmeyPointMgr;
	UIEnemyPositionIcon enmeyPosition;
	float respawnTime;
	SkinnedMeshRenderer renderer;

	protected virtual void Awake() {
		transform = GetComponent<Transform>();
		rigidbody = GetComponent<Rigidbody>();
		nav = GetComponentInParent<NavMeshAgent>();
		// Starting at attackTime means the first in-range frame of the base AIProcess attacks
		// without waiting a full attackTime.
		attackTimeCheck = attackTime;
	}

	protected virtual void Start() {
		npcCharacter = GetComponentInParent<NpcCharacter>();
		if (SingletonMonoBehaviour<PlayerMgr>.Instance.alternativeCharacter == null) {
			targetCharacter = SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter;
		} else {
			targetCharacter = SingletonMonoBehaviour<PlayerMgr>.Instance.alternativeCharacter;
		}

		OffShadowReceive.Off(transform);

		renderer = GetComponentInChildren<SkinnedMeshRenderer>();
	}

	protected virtual void Update() {
		if (targetCharacter == null) {
			return;
		}
		// A timeScale of 0 skips all AI work.
		if (npcAnimator == null || Time.timeScale == 0) {
			return;
		}
		if (!targetCharacter.isDead && !npcCharacter.isDead) {
			// An animationSlow of zero freezes the AI: the agent is left as it is and nav.speed is
			// not updated.
			if (npcCharacter.animationSlow != 0) {
				nav.enabled = true;

				if (targetCharacter != null) {
					direction = targetCharacter.transform.position - transform.position;
					direction.y = 0;
					if (AIProcess()) {
						nav.Stop();
						moveSmoothing = Mathf.MoveTowards(moveSmoothing, 0, Time.deltaTime * 1);
						npcAnimator.Move(moveSmoothing);
					} else {
						// Ratio of actual to maximum agent speed; at 0.5 the move value eases
						// toward 0.5 at a rate of Lerp(0,2,0.5) = 1 per second.
						float navClipPerSpeed = nav.velocity.magnitude / nav.speed;
						moveSmoothing = Mathf.MoveTowards(moveSmoothing, navClipPerSpeed, Time.deltaTime * Mathf.Lerp(0, 2, navClipPerSpeed));
						npcAnimator.Move(moveSmoothing);
						nav.angularSpeed = moveAngleSpeed * npcCharacter.animationSlow;
						nav.Resume();
						nav.SetDestination(targetCharacter.transform.position);
						// Distance is measured to the alternative character when one exists,
						// otherwise to the player, regardless of which one targetCharacter holds.
						if (((null == SingletonMonoBehaviour<PlayerMgr>.Instance.alternativeCharacter) && (Vector3.Distance(this.gameObject.transform.position, SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter.gameObject.transform.position) > Common.RespawnDistance)) ||
							((null != SingletonMonoBehaviour<PlayerMgr>.Instance.alternativeCharacter) && (Vector3.Distance(this.gameObject.transform.position, SingletonMonoBehaviour<PlayerMgr>.Instance.alternativeCharacter.gameObject.transform.position) > Common.RespawnDistance))) {
							// respawnTime grows only while out of range and resets on any in-range
							// frame, so with playerLangthTime 30 the enemy respawns after 30
							// continuous seconds away.
							if (respawnTime >= playerLangthTime) {
								Respawn();
								respawnTime = 0f;
							}

							respawnTime += Time.deltaTime;
						} else {
							respawnTime = 0f;
						}
					}
				}
				nav.speed = moveSpeed * npcCharacter.moveSlow;
			}
		} else {
			// If only the target is dead, the agent is still disabled and the move value zeroed,
			// but colliders stay on.
			if (npcCharacter.isDead) {
				StopAllCoroutines();
				GetComponentInParent<Rigidbody>().detectCollisions = false;
				GetComponentInParent<Collider>().enabled = false;
			}
			nav.enabled = false;
			npcAnimator.Move(0);
		}
	}

	/// <summary>
	/// EnemyPointMgrのポイントからランダムに選んだ位置にリスポーンさせる
	/// </summary>
	void Respawn() {
		// The agent is disabled around the move so the new position is set directly on the
		// transform rather than through the agent.
		nav.enabled = false;
		transform.position = EnemyPointMgr.GetRandomPoint();
		nav.enabled = true;
	}

	protected virtual void EnemyPositionCheck() {
	}

	/// <summary>
	/// AIの動作.
	/// trueの場合攻撃モーションに入っている.
	/// </summary>
	protected virtual bool AIProcess() {
		// Unsquared magnitude against stoppingDistance; while in range it turns toward the target
		// at attackAngleSpeed and attacks each time the timer passes attackTime, e.g. attackTime 3
		// at animationSlow 1 gives one attack about every 3 seconds.
		bool result = direction.magnitude < nav.stoppingDistance;
		if (result) {
			float angle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
			var euler = transform.eulerAngles;
			euler.y = Mathf.MoveTowardsAngle(euler.y, angle, Time.deltaTime * attackAngleSpeed * npcCharacter.animationSlow);
			transform.rotation = Quaternion.Euler(euler);
			attackTimeCheck += Time.deltaTime * npcCharacter.animationSlow;
			if (attackTimeCheck > attackTime) {
				if (npcCharacter.audioSource != null && attackSound != null && attackSound.Length > 0) {
					npcCharacter.audioSource.PlayOneShot(ResourceMgr.GetSound(attackSound[Random.Range(0, attackSound.Length)]));
				}
				npcAnimator.Attack();
				attackTimeCheck = 0;
			}
		}

		return result;
	}
	protected virtual void Initialize() {
	}

	/// <summary>
	/// Update does nothing until this runs; it also calls the subclass Initialize hook.
	/// </summary>
	public void SetAnimator(NpcAnimator anim) {
		npcAnimator = anim;
		Initialize();
	}
	public string[] attackSound;
	public void SetSpeed(float speed) {
		// E.g. offset 1.2 and speed 2 give 2.4, which Update applies to nav.speed after scaling by
		// moveSlow.
		moveSpeed = moveSpeedOffset * speed;
	}
	public virtual void Hit() {
	}

	/// <summary>
	/// Replaces the default 30-second away time used before a respawn.
	/// </summary>
	public void SetRespawnData(EnemyPointMgr mgr, UIEnemyPositionIcon uep, float time) {
		this.playerLangthTime = time;
		this.enmeyPointMgr = mgr;
		this.enmeyPosition = uep;
	}
}
