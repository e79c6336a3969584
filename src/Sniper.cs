/*
 * Aimed sniper rifle. Start runs a coroutine that waits for the NGUI event handler, then creates
 * the aim marker under it and hooks the shared joystick. While the joystick reports attacking,
 * each Update places targetPos ahead of the muzzle along the owner's facing, at a distance scaled
 * by stick deflection, and moves the marker there. Attack first raycasts at targetPos along the
 * camera view and hits any NpcCharacter found there with 999 critical damage. It then fires a
 * penetrating ray and an unspread bullet from the muzzle.
 */
using UnityEngine;
using System.Collections;

public class Sniper : Gun
{
    public GameObject   aimPrefab;
    public float        aimOffset;
    public float maxAimlengt = 5f; 

    AimController   aimController;
    JoystickController joystickController;

    Vector3         targetPos;

    Transform       mainTransform;

    IEnumerator IEnumeratorStart()
    {
        mainTransform = Camera.main.transform;

        // Yields one frame at a time until the UI event handler exists, because the aim marker is
        // parented to it.
        while (UICamera.eventHandler == null)
        {
            yield return 0;
        }
        
        aimController = CustomMathf.Instantiate<AimController>(aimPrefab, UICamera.eventHandler.transform);
        
        joystickController = JoystickController.Instance;
        if( joystickController != null ) joystickController.directionJoystick.isStickMaxRadius = true;
    }

    protected override void Start()
    {
        base.Start();

        StartCoroutine(IEnumeratorStart());

    }

    #region OVERRIDE
    protected override void Update()
    {
        base.Update();

        // The joystick is assigned after the aim marker, so once this check passes aimController
        // is already set.
        if (joystickController == null)
            return;

        bool isAiming = joystickController.isAttack;
        Vector2 pos = joystickController.directionJoystick.Position;
        // Sideways deflection counts 1.5 times. For example, a stick at (0.4, 0.3) becomes (0.6,
        // 0.3) with magnitude about 0.67, which puts the aim about 3.35 units ahead when
        // maxAimlengt is 5.
        pos.x *= 1.5f;
        float stickRadius = pos.magnitude;


        aimController.isEnable = isAiming;


        if (aimController.isEnable)
        {
            // Stick direction only sets the distance; the aim always lies straight along the
            // owner's facing.
            targetPos = bulletPoint.position + targetCharacter.transform.forward * (stickRadius * maxAimlengt);
            aimController.TakeAim(targetPos);
        }
    }

    public override void Attack()
    {
        // Uses targetPos from the last Update in which aiming was active, so it checks the most
        // recent aim point.
        CheckAim();

        audioSource.PlayOneShot(attackAudioClip, 0.5f);
        
        Vector3 dir = targetCharacter.transform.forward;
       
        Vector3 srartPoint = GetStartBulletPoint(dir);

        float dist = 0.0f;
        if (raycastHit != null)
            dist = raycastHit.ShootPenetration(srartPoint, dir, bulletSpeed, 999, bulletPointLength);

        if (bulletPrefab != null && dist > 0.0f)
        {
            // 코드 상 비율을 조절하기 때문에 coneAngle를 따로 만들어서 탑차일 총 이팩트를 없앰
            GameObject bulletobj = Instantiate(bulletPrefab, srartPoint + dir * (bulletPointLength + startOffset), targetCharacter.transform.rotation );
            BulletController bc = bulletobj.GetComponent<BulletController>();
            bc.speed = bulletSpeed;
            bc.dist = dist;

        }

        if (gunFlash != null)
            gunFlash.ShowFlash();
    }


    void CheckAim()
    {
        int targetLayer = LayerMask.GetMask("Enemy", "Ally");

        RaycastHit hitInfo;
        // The ray starts 50 units before targetPos along the camera view and runs 100 units,
        // covering 50 units on each side of the aim point, on the Enemy and Ally layers.
        if (Physics.Raycast(targetPos + mainTransform.forward * (-50), mainTransform.forward, out hitInfo, 100, targetLayer))
        {
            NpcCharacter enemy = hitInfo.collider.GetComponent<NpcCharacter>();

            enemy.Hit(999, HitType.Normal, true);
        }
    }
    #endregion
}
