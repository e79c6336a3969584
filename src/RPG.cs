/*
 * Rocket launcher. Attack hides the loaded rocket model and spawns a projectile whose
 * SingleHitCollider calls OnHitExplosion on an enemy hit or OnNoneTargetHit otherwise. It then
 * replays front and back blast particle sets, which are created once and moved to their anchors on
 * each shot. Both callbacks play the explosion sound, spawn the explosion effect, call
 * EnemyMgr.SetEnemyExplosion and damage every enemy AreaFindEnemys returns within radius 4, each
 * with its own damage roll. ReloadEnd, fired from an animation event, shows the rocket again.
 */
using UnityEngine;

public class RPG : Gun
{
    public Transform    tBackPoint;
    public GameObject   objRocket;

    public GameObject goExplosionEffect;
    public AudioClip    explosionSound;
    public GameObject   prefabFrontBlast;
    public GameObject   prefabBackBlast;

    public Transform tFrontBlast;
    public Transform tBackBlast;

    ParticleSystem[]    paFrontBlast;
    ParticleSystem[]    paBackBlast;

    GameObject  objFrontBlast;
    GameObject  objBackBlast;
    

    #region OVERRIDE

    public override void Attack()
    {
        // The rocket model stays hidden until the ReloadEnd animation event.
        objRocket.SetActive(false);
        audioSource.PlayOneShot(attackAudioClip, 0.5f);
        Vector3 dir = targetCharacter.transform.forward;
        Vector3 srartPoint = GetStartBulletPoint(dir);
        if (bulletPrefab != null)
        {
            // No ray is cast and no distance is given to the bullet, so where it stops is left to
            // BulletController and the hit collider.
            GameObject bulletobj = Instantiate(bulletPrefab, srartPoint + dir * (bulletPointLength + startOffset), targetCharacter.transform.rotation * Quaternion.Euler(Random.Range(-coneAngle, coneAngle), Random.Range(-coneAngle, coneAngle), 0));
            BulletController bc = bulletobj.GetComponent<BulletController>();
            bc.speed = bulletSpeed;

            SingleHitCollider hitc = bulletobj.GetComponent<SingleHitCollider>();
            hitc.SetHitProperty(0, "Enemy", "EnemyShield");
            // A direct hit and a miss both explode; they differ only in whether the centre is the
            // target or the projectile.
            hitc.onHit = OnHitExplosion;
            hitc.onNoneTargetHit = OnNoneTargetHit;
        }
        // 발사뒤에 부비트랩처럼 사용하기 때문에 장전이 끝난 다음 로캣을 보여준다.
        
        if (objFrontBlast == null || objBackBlast == null)
        {
            // The blast objects are created on the first shot and reused. If either one is
            // missing, both are created again.
            objFrontBlast = Instantiate(prefabFrontBlast);
            paFrontBlast = objFrontBlast.GetComponentsInChildren<ParticleSystem>();

            objBackBlast = Instantiate(prefabBackBlast);
            paBackBlast = objBackBlast.GetComponentsInChildren<ParticleSystem>();
        }

        // The blasts are not children of the launcher, so they are moved to the anchor points on
        // every shot.
        objFrontBlast.transform.position = tFrontBlast.position;
        objFrontBlast.transform.rotation = tFrontBlast.rotation;
        
        objBackBlast.transform.position = tBackBlast.position;
        objBackBlast.transform.rotation = tBackBlast.rotation;

        foreach (ParticleSystem pa in paFrontBlast)
        {
            // Clear before Play removes leftover particles from the previous shot so each blast
            // starts fresh.
            pa.Clear();
            pa.Play();
        }

        foreach (ParticleSystem pa in paBackBlast)
        {
            pa.Clear();
            pa.Play();
        }
    }

    /// <summary>
    /// Reloads the end.
    /// 공격후 유니티 애니메이션 이벤트
    /// </summary>
    public void ReloadEnd()
    {
        objRocket.SetActive(true);
    }
    #endregion

    public void OnNoneTargetHit(HitCollider hitCollider)
    {
        audioSource.PlayOneShot(explosionSound, 0.5f);

        // With no target, the explosion centres on the projectile's position.
        Instantiate(goExplosionEffect, hitCollider.transform.position, Quaternion.identity);

        EnemyMgr.SetEnemyExplosion(15f, hitCollider.transform.position, 4f);
        NpcCharacter[] targets = EnemyMgr.AreaFindEnemys(hitCollider.transform.position, 4);
        // Every enemy in the area gets an independent GetDamage roll, so criticals differ per
        // enemy. The struck target is damaged only if AreaFindEnemys returns it.
        for (int i = 0; i < targets.Length; i++)
        {
            int _damage = this.damage;
            bool isCri = GetDamage(ref _damage);
            targets[i].Hit(_damage, HitType.Normal, isCri);
        }
    }

    public void OnHitExplosion(HitCollider hitCollider, Character target, int penetrationCount)
    {
        audioSource.PlayOneShot(explosionSound, 0.5f);

        // 이펙트를 만들어 적의 포지션 시작노드에 최대한 가깝게 생성
        Instantiate(goExplosionEffect, target.transform.position, Quaternion.identity);

        // The explosion centres on the struck target, not on where the projectile was.
        EnemyMgr.SetEnemyExplosion(15f, target.transform.position, 4f);
        NpcCharacter[] targets = EnemyMgr.AreaFindEnemys(target.transform.position, 4);
        for (int i = 0; i < targets.Length; i++)
        {
            int _damage = this.damage;
            bool isCri = GetDamage(ref _damage);
            targets[i].Hit(_damage, HitType.Normal, isCri);
        }
    }
}
