using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Instant shots: a ray passes through up to the penetration count of targets and stops at the first
/// wall or shield. On a weapon the count is the weapon's penetration.
/// </summary>
public class RaycastHitCollider : HitCollider {
	public Action<RaycastHit> onCollision;

	const float maxDistance = 100f;

	/// <summary>
	/// Returns how far past startLength the shot went (to the last thing it hit), 0 when it hit
	/// nothing.
	/// </summary>
	public float Shoot(Vector3 start, Vector3 dir, float speed, float startLength) {
		Weapon weapon = GetComponent<Weapon>();
		return ShootPenetration(start, dir, speed, weapon != null ? weapon.penetration : penetration, startLength);
	}

	public float ShootPenetration(Vector3 start, Vector3 dir, float speed, int penetration, float startLength) {
		float dist = 0;
		if (isDisable) {
			return dist;
		}
		currentDir = dir;
		RaycastHit[] hits = Physics.RaycastAll(start, dir, maxDistance);
		Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
		List<Character> hitTargets = new List<Character>();
		for (int i = 0; i < hits.Length; i++) {
			Character target;
			if (!GetContact(hits[i].collider, out target) || (target != null && hitTargets.Contains(target))) {
				continue;
			}
			if (onCollision != null) {
				onCollision(hits[i]);
			}
			dist = hits[i].distance - startLength;
			if (target == null) {
				if (onNoneTargetHit != null) {
					onNoneTargetHit(this);
				}
				break;
			}
			hitTargets.Add(target);
			if (onHit != null) {
				onHit(this, target, hitTargets.Count);
			}
			if (hitTargets.Count >= penetration) {
				break;
			}
		}
		return dist;
	}
}
