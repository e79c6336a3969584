/*
 * Spread gun. Attack casts oneShotCount rays fanned evenly across angle degrees around the owner's
 * facing, and spawns a bullet for each ray that reports a distance. OnHit queues each hit with its
 * rolled damage instead of applying it. Update releases at most one queued hit per frame whenever
 * hitShowTime reports timeup, so one blast's damage lands in steps; hits whose target is null when
 * dequeued are dropped.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shotgun : Gun
{
    public float angle = 30;
    public int oneShotCount = 5;

    /// <summary>
    /// Pending hits, kept in the order the rays reported them.
    /// </summary>
    Queue<HitInfo>  hits = new Queue<HitInfo>();

    Timer   hitShowTime = new Timer(0.1f, false);

    struct HitInfo
    {
        public Character target;
        public Vector3 dir;
        public int damage;
        public bool isCritical;
    }


    #region OVERRIDE
    protected override void Update()
    {
        base.Update();

        if (hits.Count != 0 && hitShowTime.timeup)
        {
            HitInfo info = hits.Dequeue();
            if (info.target != null)
            {
                info.target.Hit(info.damage, HitType.Normal, info.isCritical);
            }
        }
    }

    public override void OnHit(HitCollider hitCollider, Character _target, int penetrationCount)
    {
        int  _damage = this.damage;
        bool isCri = GetDamage(ref _damage);

        // Damage and the critical flag are rolled now, at hit time; only their application is
        // delayed.
        hits.Enqueue(new HitInfo() { target = _target,dir = hitCollider.currentDir, damage = _damage , isCritical = isCri });
    }

    public override void Attack()
    {
        audioSource.PlayOneShot(attackAudioClip, 0.5f);

        // With angle 30 and 5 shots, the start is -15 and the step is 7.5, giving rays at -15,
        // -7.5, 0, 7.5 and 15. With 1 shot, the single ray is at 0; the float division by zero
        // gives infinity, but it is only added after the last pass.
        float curAngle = oneShotCount == 1 ? 0 : -(angle / 2.0f);
        float stepAngle = angle / (oneShotCount - 1);
        
        // 각도만큼 Shoot 반복
        for (int i = 0; i < oneShotCount; i++,curAngle += stepAngle)
        {
            // Yaws the owner's forward by curAngle around the up axis to get this ray's direction.
            Vector3 dir = targetCharacter.transform.rotation * Quaternion.AngleAxis(curAngle, Vector3.up) * Vector3.forward;
            
            Vector3 srartPoint = GetStartBulletPoint(dir);

            float dist = 0.0f;
            if (raycastHit != null)
                dist = raycastHit.Shoot(srartPoint, dir, bulletSpeed, bulletPointLength);

            if (bulletPrefab != null && dist > 0.0f)
            {
                // The bullet's yaw adds curAngle to the random spread so the visible pellet
                // follows its own ray.
                GameObject bulletobj = Instantiate(bulletPrefab, srartPoint + dir * (bulletPointLength + startOffset), targetCharacter.transform.rotation * Quaternion.Euler(Random.Range(-coneAngle, coneAngle), Random.Range(-coneAngle, coneAngle) + curAngle, 0));
                BulletController bc = bulletobj.GetComponent<BulletController>();
                bc.speed = bulletSpeed;
                bc.dist = dist;
            }
        }

        if (gunFlash != null)
            gunFlash.ShowFlash();
    }
    #endregion
}
