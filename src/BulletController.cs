using UnityEngine;

/// <summary>
/// Flies forward at speed and is removed once it has covered dist.
/// </summary>
public class BulletController : MonoBehaviour {
	public float speed = 100f;
	public float dist = 100f;

	float moved;

	void Update() {
		// The last step is cut short so the bullet stops where its shot ended.
		float step = Mathf.Min(speed * Time.deltaTime, dist - moved);
		transform.position += transform.forward * step;
		moved += step;
		if (moved >= dist) {
			Destroy(gameObject);
		}
	}
}
