/*
 * Piercing gun that casts no ray. Attack spawns an unspread projectile with a fixed travel
 * distance of 999 and sets its SingleHitCollider for Enemy and EnemyShield tags. Enemy hits go to
 * OnHitPierce, which deals rolled damage and spawns an effect on each target; other hits go to
 * OnNoneTargetHitPierce, which only spawns the effect.
 */
using UnityEngine;


public class Railgun : Gun
{
    ParticleSystem  paFrontBlast;

    public GameObject goExplosionEffect;


    #region OVERRIDE
    public override void Attack()
    {
        audioSource.PlayOneShot(attackAudioClip, 0.5f);

        Vector3 dir = targetCharacter.transform.forward;
        Vector3 srartPoint = GetStartBulletPoint(dir);

        // Unlike the base Gun, the rotation has no coneAngle spread, so every shot flies exactly
        // along the owner's facing.
        GameObject bulletobj = Instantiate(bulletPrefab, srartPoint + dir * (bulletPointLength + startOffset), targetCharacter.transform.rotation);
        BulletController bc = bulletobj.GetComponent<BulletController>();
        bc.speed = bulletSpeed;
        bc.dist = 999;

        SingleHitCollider hitc = bulletobj.GetComponent<SingleHitCollider>();
        hitc.SetHitProperty(0, 7, "Enemy", "EnemyShield");
        hitc.onHit = OnHitPierce;
        hitc.onNoneTargetHit = OnNoneTargetHitPierce;


        if (gunFlash != null)
        {
            gunFlash.ShowFlash();
            if (paFrontBlast == null)
                paFrontBlast = gunFlash.GetComponent<ParticleSystem>();

            paFrontBlast.Clear();
            paFrontBlast.Play();
        }
    }

    public void OnNoneTargetHitPierce(HitCollider hitCollider)
    {
        Instantiate(goExplosionEffect, hitCollider.transform.position, Quaternion.identity);
    }

    public void OnHitPierce(HitCollider hitCollider, Character target, int penetrationCount)
    {
        int _damage = this.damage;
        bool isCri = GetDamage(ref _damage);
        target.Hit(_damage, HitType.Normal, isCri);
        Instantiate(goExplosionEffect, target.transform.position, Quaternion.identity);
    }
    #endregion
}
