/*
 * Stream weapon. Start creates a particle stream under the owner and an optional muzzle flash.
 * Attack and Stop switch a firing flag along with the particle and the audio. While firing, Update
 * keeps the particle at the muzzle and, each time bulletCheck reports timeup, raycasts against the
 * Default and EnemyShield layers to find how far the stream can reach. It turns emission on or off
 * from that result, spawns a hit projectile limited to that reach whose hits go to the subclass
 * OnHit, and restarts the timer. OnDestroy removes the particle, which lives under the owner
 * rather than the weapon.
 */
using UnityEngine;

public abstract class Squirt : Ranged
{
    public GameObject  flash;
    public GameObject   particlePrefab;
    public float        startOffset;

    ParticleSystem  particle;
    Transform particleTransform;
    
    bool isAttack;

    protected GunFlash  gunFlash;

    string[] hitTags = new string[] { "Enemy", "EnemyShield" };

    public float bulletSpeed = 100.0f;
    public float dist = 500f;
    Timer       bulletCheck = new Timer(0.2f, false);


    #region OVERRIDE
    protected override void Start()
    {
        base.Start();

        // Replaces the owner's audio source set by SetCharacter with this object's own, at the
        // NGUI sound volume.
        audioSource = GetComponent<AudioSource>();
        audioSource.volume = NGUITools.soundVolume;

        if (targetCharacter != null)
        {
            // The particle is a child of the owner, not of this weapon, so it must be destroyed
            // separately when this weapon goes away.
            particle = CustomMathf.Instantiate<ParticleSystem>(particlePrefab, targetCharacter.transform);
            particle.Stop();

            particleTransform = particle.transform;
        }

        if (flash != null)
        {
            gunFlash = CustomMathf.Instantiate<GunFlash>(flash, bulletPoint);
        }
    }

    protected override void Update()
    {
        base.Update();

        // Nothing runs until Start has found an owner and created the particle.
        if (particleTransform == null)
            return;

        particleTransform.position = bulletPoint.position;
        if (isAttack && bulletCheck.timeup)
        {
            Vector3 dir = targetCharacter.transform.forward;
            Vector3 srartPoint = bulletPoint.position;

            
            int mask = 1;   // 1 = Default
            mask |= LayerMask.GetMask("EnemyShield");
            float hitDist = 999;
            RaycastHit rayInfo;
            // The ray starts at the backed-off point, so the muzzle offset is subtracted to
            // measure reach from the muzzle. For example, a hit at 6 with an offset of 0.8 gives a
            // reach of 5.2. With no hit, the reach stays 999 and the dist field caps the
            // projectile.
            if (Physics.Raycast(GetStartBulletPoint(dir), dir, out rayInfo, 100, mask))
            {
                hitDist = rayInfo.distance - bulletPointLength;
            }
            

            // A reach of zero or less means an obstacle lies between the owner and the muzzle, so
            // emission and projectiles are suppressed.
            if (hitDist > 0)
                particle.enableEmission = true;
            else
                particle.enableEmission = false;
            
            if (bulletPrefab != null && hitDist > 0)
            {
                GameObject bulletobj = Instantiate(bulletPrefab, srartPoint, targetCharacter.transform.rotation);
                BulletController bc = bulletobj.GetComponent<BulletController>();
                
                bc.speed = bulletSpeed;
                bc.dist = Mathf.Min(dist, hitDist);

                SingleHitCollider sHitCollider = bulletobj.GetComponent<SingleHitCollider>();
                // The 999 limit and both tags let the projectile hit Enemy and EnemyShield targets
                // along its path.
                sHitCollider.SetHitProperty(0, 999, hitTags);
                sHitCollider.onHit = OnHit;
            }

            if (gunFlash != null)
                gunFlash.ShowFlash();

            // Restarting the timer here means a projectile every 0.2 seconds while firing.
            bulletCheck.Start();
        }
    }

    private void OnDestroy()
    {
        // 대충 액티브 꼈다 떄면 파티클 복제본 남는 문제 해결
        if (particleTransform != null)
        {
            Destroy(particleTransform.gameObject);  
        }
    }

    public override void Attack()
    {
        // The guard keeps repeated Attack calls from restarting the particle and audio each time.
        if (!isAttack)
        {
            particle.Play();
            audioSource.Play();
            isAttack = true;
        }
    }

    public override void Stop()
    {
        audioSource.Stop();
        particle.Stop();
        isAttack = false;
        
        // Marking the timer as up lets the next Attack spawn its first projectile on the first
        // firing frame.
        bulletCheck.SetTimeUp();
    }
    #endregion
}
