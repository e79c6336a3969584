using UnityEngine;

/// <summary>
/// The boomer's blast (the damage comes from its attack collider): shows the child effect of the
/// given type (1 = first child) or all of them when there is no such child, plays their particles
/// and removes itself after lifeTime.
/// </summary>
public class EffectBoomerExplosion : MonoBehaviour {
	public float lifeTime = 3f;

	public void SetEffect(int type) {
		int count = transform.childCount;
		for (int i = 0; i < count; i++) {
			transform.GetChild(i).gameObject.SetActive(type < 1 || type > count || i == type - 1);
		}
		foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) {
			p.Play();
		}
		Destroy(gameObject, lifeTime);
	}
}
