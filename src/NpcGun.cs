/*
 * Ranged enemy that fires on AttackStart: it casts a ray from the gun point through
 * RaycastHitCollider against objects tagged Player, optionally spawns a visual bullet with a small
 * random spread, and shows a muzzle flash. Initialize finds the shoot bone and creates the flash
 * under it.
 */
using UnityEngine;
public class NpcGun : NpcRanged {
	protected RaycastHitCollider raycastHit;
	protected GunFlash gunFlash;
	public float bulletSpeed = 100;
	public GameObject bulletPrefab;
	public GameObject flash;
	float bulletPointLength;
	public float startOffset;
	protected float coneAngle = 1.5f;

	protected override void Awake() {
		base.Awake();
		raycastHit = GetComponent<RaycastHitCollider>();
		raycastHit.SetHitProperty((int)ElementType.Normal, new string[] { "Player" });
		raycastHit.onHit = OnHit;
	}
	protected override void Start() {
		base.Start();
	}
	protected override void Initialize() {
		shootPoint = CharacterParts.GetParts(characterParts.gameObject, shoopPointName);
		if (flash != null) {
			gunFlash = CustomMathf.Instantiate<GunFlash>(flash, shootPoint);
		}
	}

	protected Vector3 GetStartBulletPoint(Vector3 dir) {
		if (bulletPointLength == 0) {
			// Cached on first use as the shoot point's forward offset in this object's local
			// space; an offset of exactly 0 is recomputed on every call.
			bulletPointLength = transform.InverseTransformPoint(shootPoint.position).z;
		}

		// Steps back along dir by that offset, e.g. an offset of 0.8 starts the shot 0.8 units
		// behind the muzzle along the firing line.
		return shootPoint.position + dir * -1 * bulletPointLength;
	}

	protected override void AttackStart() {
		base.AttackStart();

		Vector3 forword = transform.forward;
		Vector3 gunPoutn = GetStartBulletPoint(forword);

		float dist = 0;
		if (raycastHit != null) {
			dist = raycastHit.Shoot(gunPoutn, forword, bulletSpeed, bulletPointLength);
		}

		if (bulletPrefab != null) {
			// Pitch and yaw are each picked within ±coneAngle, 1.5 degrees by default.
			GameObject bullet = Instantiate(bulletPrefab, gunPoutn + forword * startOffset, transform.rotation * Quaternion.Euler(Random.Range(-coneAngle, coneAngle), Random.Range(-coneAngle, coneAngle), 0));
			BulletController bc = bullet.GetComponent<BulletController>();
			bc.speed = bulletSpeed;
			if (dist != 0)
				bc.dist = dist;
		}
		if (gunFlash != null) {
			gunFlash.ShowFlash();
		}
	}
}
