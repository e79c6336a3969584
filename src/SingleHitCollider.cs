using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trigger hits for bullets and melee swings. Each character is hit once per activation, up to the
/// penetration count; then a bullet (an object with a BulletController) is destroyed and a swing's
/// collider is switched off. The path moved since the last frame is swept as well, so a fast bullet
/// cannot pass a target between two physics steps.
/// </summary>
public class SingleHitCollider : HitCollider {
	Collider hitArea;
	bool isBullet;
	Vector3 lastPosition;
	List<Character> hitTargets = new List<Character>();

	void Awake() {
		hitArea = GetComponent<Collider>();
		isBullet = GetComponent<BulletController>() != null;
	}

	void Start() {
		lastPosition = transform.position;
	}

	void Update() {
		if (isDisable || !hitArea.enabled) {
			// A swing ends when its collider is switched off; the next swing may hit the same targets.
			hitTargets.Clear();
		} else {
			Vector3 move = transform.position - lastPosition;
			if (move != Vector3.zero) {
				RaycastHit[] hits = Physics.RaycastAll(lastPosition, move, move.magnitude);
				System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
				for (int i = 0; i < hits.Length && !isDisable && hitArea.enabled; i++) {
					Contact(hits[i].collider);
				}
			}
		}
		lastPosition = transform.position;
	}

	void OnTriggerEnter(Collider other) {
		if (!isDisable && hitArea.enabled) {
			Contact(other);
		}
	}

	void Contact(Collider other) {
		Character target;
		if (other == hitArea || !GetContact(other, out target) || (target != null && hitTargets.Contains(target))) {
			return;
		}
		if (onEnter != null) {
			onEnter(target);
		}
		if (target == null) {
			// Walls and shields stop a bullet; a swing goes on.
			if (onNoneTargetHit != null) {
				onNoneTargetHit(this);
			}
			if (isBullet) {
				Finish();
			}
			return;
		}
		hitTargets.Add(target);
		currentDir = transform.forward;
		if (onHit != null) {
			onHit(this, target, hitTargets.Count);
		}
		if (hitTargets.Count >= penetration) {
			Finish();
		}
	}

	void Finish() {
		if (isBullet) {
			isDisable = true;
			Destroy(gameObject);
		} else {
			hitArea.enabled = false;
		}
	}

	public override void Disable() {
		base.Disable();
		hitArea.enabled = false;
	}
}
