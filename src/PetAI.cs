using UnityEngine;

/// <summary>
/// The pet: follows the controlled character and, every attack interval, hits the nearest enemy in
/// attackRange among those of the lowest pet order there. Its abilities (public list: 0 damage,
/// 1 attack interval in seconds) come from the PetInfo row targetTypeId and level up in the run.
/// </summary>
public class PetAI : MonoBehaviour {
	public string targetTypeId;
	public float followDistance = 2f;
	public float moveSpeed = 6f;
	public float attackRange = 6f;

	ObjectAbility _ability;
	float attackTime;

	public ObjectAbility ability {
		get {
			// Made on first use, since the ability manager may level the pet before its Start.
			if (_ability == null) {
				_ability = new ObjectAbility(TableMgr.GetPetInfo(targetTypeId));
			}
			return _ability;
		}
	}

	public void PetLevelUp(int type, int second, int third, int level) {
		ability.SetLevelUp(second, third, level);
	}

	void Update() {
		PlayerMgr mgr = SingletonMonoBehaviour<PlayerMgr>.Instance;
		Character owner = mgr.controlledCharacter;
		if (owner == null || mgr.playerCharacter.isDead) {
			return;
		}

		Vector3 offset = owner.transform.position - transform.position;
		offset.y = 0;
		if (offset.magnitude > followDistance) {
			transform.position += offset.normalized * Mathf.Min(moveSpeed * Time.deltaTime, offset.magnitude - followDistance);
			transform.rotation = Quaternion.LookRotation(offset);
		}

		attackTime += Time.deltaTime;
		if (attackTime < ability.GetValue(1, 1)) {
			return;
		}
		NpcCharacter target = null;
		float targetSqrDist = float.MaxValue;
		foreach (NpcCharacter enemy in EnemyMgr.AreaFindEnemys(transform.position, attackRange, true)) {
			float sqrDist = (enemy.transform.position - transform.position).sqrMagnitude;
			if (sqrDist < targetSqrDist) {
				target = enemy;
				targetSqrDist = sqrDist;
			}
		}
		if (target != null) {
			attackTime = 0;
			Vector3 dir = target.transform.position - transform.position;
			dir.y = 0;
			if (dir != Vector3.zero) {
				transform.rotation = Quaternion.LookRotation(dir);
			}
			target.Hit((int)ability.GetValue(1, 0), HitType.Normal, false);
		}
	}
}
