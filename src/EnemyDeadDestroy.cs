using UnityEngine;

/// <summary>
/// On every enemy prefab, bound as its DeadCallback: the kill gives its experience, and the body is
/// removed destroyTime seconds later.
/// </summary>
public class EnemyDeadDestroy : MonoBehaviour {
	public float destroyTime = 3f;

	public void EnemyDead(Character character) {
		PlayerAbilityMgr.EnemyDead((NpcCharacter)character);
		Destroy(character.gameObject, destroyTime);
	}
}
