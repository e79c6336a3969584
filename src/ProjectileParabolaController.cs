using System;
using UnityEngine;

/// <summary>
/// Flies an arc from startPoint to endPoint in flightTime seconds, peaking height above the straight
/// line, then calls onFinish with the landing point and removes itself.
/// </summary>
public class ProjectileParabolaController : MonoBehaviour {
	public Vector3 startPoint;
	public Vector3 endPoint;
	public Action<Vector3> onFinish;
	public float flightTime = 1f;
	public float height = 3f;

	float time;

	void Start() {
		transform.position = startPoint;
	}

	void Update() {
		time += Time.deltaTime;
		float t = Mathf.Clamp01(time / flightTime);
		Vector3 pos = Vector3.Lerp(startPoint, endPoint, t) + Vector3.up * (height * 4f * t * (1f - t));
		if (pos != transform.position) {
			transform.forward = pos - transform.position;
		}
		transform.position = pos;
		if (t >= 1f) {
			if (onFinish != null) {
				onFinish(endPoint);
			}
			Destroy(gameObject);
			enabled = false;
		}
	}
}
