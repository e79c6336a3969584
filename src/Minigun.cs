/*
 * Continuous-fire gun. Attack and Stop only set a firing flag and a target barrel spin speed.
 * Update eases the barrel spin toward that target and, while firing, shoots one ray with a
 * matching bullet whenever bulletCheck reports timeup. Hits skip the damage roll and push the
 * target along the bullet's direction.
 */
using UnityEngine;

public class Minigun : Gun
{
    public Transform tfBarrel;

    Timer       bulletCheck = new Timer(0.15f, false);
    bool        isAttack;
    float   currenBarrelSpeed;
    float   targetBarrelSpeed;


    #region OVERRIDE
    public override void OnHit(HitCollider hitCollider, Character target, int penetrationCount)
    {
        int  _damage = this.damage;
        // No critical or accuracy roll: every hit deals exactly the base damage.
        bool isCri = false;
        target.Hit(_damage, HitType.Normal, isCri);
        // Knockback of five times the bullet's current direction vector.
        target.Force(hitCollider.currentDir * 5.0f);
    }

    protected override void Update()
    {
        base.Update();

        // Spin changes by 100 per second, so spinning up from 0 to 50 or down to 0 takes half a
        // second. The barrel keeps turning briefly after Stop.
        currenBarrelSpeed = Mathf.MoveTowards(currenBarrelSpeed, targetBarrelSpeed, Time.deltaTime * 100.0f);

        // 배럴 돌아가게 
        tfBarrel.Rotate(Vector3.left * currenBarrelSpeed);

        // Shots need both the firing flag and the timer, so the barrel may still be spinning down
        // with no shots fired.
        if (isAttack && bulletCheck.timeup)
        {
            audioSource.PlayOneShot(attackAudioClip, 0.5f);

            Vector3 dir = targetCharacter.transform.forward;
            Vector3 srartPoint = GetStartBulletPoint(dir);

            float dist = 0.0f;
            if (raycastHit != null)
                dist = raycastHit.Shoot(srartPoint, dir, bulletSpeed, bulletPointLength);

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
    }

    public override void Attack()
    {
        isAttack = true;
        // Rotate takes degrees per call, so at full speed the barrel turns 50 degrees each frame,
        // and its speed depends on frame rate.
        targetBarrelSpeed = 50;
    }

    public override void Stop()
    {
        targetBarrelSpeed = 0;
        isAttack = false;
    }
    #endregion
}
