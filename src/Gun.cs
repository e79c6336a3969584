/*
 * Hitscan gun. Awake wires a RaycastHitCollider to report Enemy and EnemyShield hits back to OnHit
 * and OnCollision. Attack casts one ray along the owner's facing, then spawns a bullet object
 * whose travel distance is set to the distance the ray returned. Damage is rolled per hit through
 * GetDamage, while shield collisions only play a guard sound and a bounce effect. Subclasses reuse
 * raycastHit, gunFlash, bulletSpeed and coneAngle.
 */
using UnityEngine;

public class Gun : Ranged
{
    public GameObject   flash;
    public AudioClip    attackAudioClip;
    public AudioClip    reloadSoundClip;
    public float        startOffset;

    protected RaycastHitCollider raycastHit;
    protected GunFlash  gunFlash;

    public float bulletSpeed = 100.0f;

    /// <summary>
    /// Maximum random pitch and yaw in degrees, applied only to the spawned bullet's rotation and
    /// not to the ray.
    /// </summary>
    protected float coneAngle = 1.5f;   // 원뿔 각도

    protected override void Awake()
    {
        base.Awake();

        raycastHit = GetComponent<RaycastHitCollider>();
        raycastHit.SetHitProperty(0, "Enemy", "EnemyShield");
        raycastHit.onHit = OnHit;
        raycastHit.onCollision = OnCollision;

        if (flash != null)
        {
            // The flash is created as a child of the muzzle point, so it follows the barrel.
            gunFlash = CustomMathf.Instantiate<GunFlash>(flash, bulletPoint);
        }
    }

    void CollisionProcess(RaycastHit hit)
    {
        // Only shield collisions give feedback here. The sound plays on the owner character found
        // among the parents, and nothing plays if there is none.
        if ("EnemyShield"== hit.collider.tag)
        {
			Character character = GetComponentInParent<Character>();
			if (character != null)
			{
                character.audioSource.PlayOneShot(ResourceMgr.GetSound("Zombie_shielder_guard"));
                Transform effect = CustomMathf.Instantiate<Transform>(ResourceMgr.GetEffect("Fx_Enemy_Oppressor_Bounce"), hit.point);
				// Aligns the bounce effect with the shield's facing rather than the hit normal.
				effect.forward = hit.collider.transform.forward;
			}
        }
    }

    public override void OnHit(HitCollider hitCollider, Character target, int penetrationCount)
    {
        int  _damage = this.damage;
        // GetDamage replaces _damage with the rolled value and reports whether it was a critical.
        bool isCri = GetDamage(ref _damage);
        target.Hit(_damage, HitType.Normal, isCri);
    }

    public override void OnCollision(RaycastHit hit)
    {
        CollisionProcess(hit);
    }

    public override void Attack()
    {
        audioSource.PlayOneShot(attackAudioClip, 0.5f);

        // The shot direction comes from the owner character's facing, not from the gun's own
        // transform.
        Vector3 dir = targetCharacter.transform.forward;
        Vector3 srartPoint = GetStartBulletPoint(dir);

        float dist = 0.0f;
        if (raycastHit != null)
            dist = raycastHit.Shoot(srartPoint, dir, bulletSpeed, bulletPointLength);
        
        // dist stays 0 when there is no raycaster or the ray reports nothing, and then no bullet
        // is spawned, though the flash still shows.
        if (bulletPrefab != null && dist > 0.0f)
        {
            GameObject bulletobj = Instantiate(bulletPrefab, srartPoint + dir * (bulletPointLength + startOffset), targetCharacter.transform.rotation * Quaternion.Euler(Random.Range(-coneAngle, coneAngle), Random.Range(-coneAngle, coneAngle), 0));
            BulletController bc = bulletobj.GetComponent<BulletController>();
            bc.speed = bulletSpeed;
            bc.dist = dist;
        }

        if (gunFlash != null)
            gunFlash.ShowFlash();
    }

    public override void Reload()
    {
        audioSource.PlayOneShot(reloadSoundClip, 0.7f);
    }
}
