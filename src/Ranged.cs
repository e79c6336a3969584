/*
 * Base for projectile weapons. It holds the bullet prefab and muzzle point, and
 * GetStartBulletPoint moves the muzzle position back along the shot direction by the muzzle's
 * forward offset from the owner.
 */
using UnityEngine;

public abstract class Ranged : Weapon
{
    public GameObject bulletPrefab;
    public Transform bulletPoint; // width, hight, dist -> z

    protected float bulletPointLength { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        bulletPointLength = 0;
    }


    protected Vector3 GetStartBulletPoint(Vector3 dir)
    {
        if (bulletPointLength == 0)
        {
            // Measured once and cached, as the muzzle's local z in the owner's space. For example,
            // a muzzle 0.8 ahead gives a start point 0.8 behind the muzzle along dir. Callers add
            // bulletPointLength back when placing the visible bullet. If the measured z is exactly
            // 0, it is measured again on every call.
            bulletPointLength = targetCharacter.transform.InverseTransformPoint(bulletPoint.position).z;
        }
        
        return bulletPoint.position + dir * -1.0f * bulletPointLength;
    }
}
