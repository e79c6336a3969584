using UnityEngine;

/// <summary>
/// Acid pool: every tick seconds it hits the controlled character standing within radius for the
/// spitter's damage, and dries up after lifeTime.
/// </summary>
public class EffectAciderGround : MonoBehaviour {
	public float radius = 1.5f;
	public float lifeTime = 5f;

	float tick;
	int damage;
	float tickTime;

	public void SetEffect(float time, int damage) {
		tick = time;
		this.damage = damage;
		tickTime = 0;
		Destroy(gameObject, lifeTime);
	}

	void Update() {
		if (tick <= 0) {
			return;
		}
		tickTime -= Time.deltaTime;
		if (tickTime > 0) {
			return;
		}
		Character target = SingletonMonoBehaviour<PlayerMgr>.Instance.controlledCharacter;
		if (target == null) {
			return;
		}
		Vector3 offset = target.transform.position - transform.position;
		offset.y = 0;
		if (offset.sqrMagnitude <= radius * radius) {
			tickTime = tick;
			target.Hit(damage, HitType.Normal, false);
		}
	}
}
