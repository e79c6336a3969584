/*
 * Reads a movement joystick and an aim joystick every frame, turns their 2D input into
 * ground-plane directions relative to the main camera, and passes them to the current player's
 * PlayerController as move, facing and attack calls. The main camera then eases toward the player
 * plus a fixed offset, shifted toward the aim direction. Start records that offset from PlayerMgr,
 * and SetPlayer must supply a player before Update does anything.
 */
using UnityEngine;

public class JoystickController : MonoBehaviour
{
    // 싱글톤을 위한 변수
    private static JoystickController _instance;

    // 조이스틱 식별을 위한 조이스틱의 변수
    public UIJoystick moveJoystick;
    public UIJoystick directionJoystick;

    // 시선을 고정하기 위한 타겟
    public string targetTagName;
    private Transform cameraTransform;
    private PlayerCharacter playerCharacter;

    // 플레이어 조종을 위한 PlayerController
    private PlayerController playerController;

    // 플레이어와 카메라 간 간격 변수
    private Vector3 initOffsetToPlayer;
    private Vector3 cameraMoveVelocity;
    private Vector3 cameraRotateVelocity;

    // 시선 고정을 위한 변수
    private Vector3 standardRotate;
    private Vector3 limitRotate;
    private float standardDistance;

    public static JoystickController Instance
    {
        get
        {
            // The instance is looked up once with FindObjectOfType and cached; it stays null if no
            // JoystickController exists in the scene.
            if (_instance == null)
            {
                _instance = FindObjectOfType<JoystickController>();
            }
            return _instance;
        }
    }

    // 공격 상태 저장
    public bool isAttack { get; set; }

    // Pause 관리
    public bool isPause { get; set; }

    // Start is called before the first frame update
    void Start()
    {
        isAttack = false;

        Transform playerMgrTransform = SingletonMonoBehaviour<PlayerMgr>.Instance.transform;
        cameraTransform = Camera.main.transform;
        // Captured once from PlayerMgr's position, so the camera keeps this same relative
        // placement to every player set later.
        initOffsetToPlayer = cameraTransform.position - playerMgrTransform.position;
        standardRotate = cameraTransform.eulerAngles;
        limitRotate = standardRotate;
        limitRotate.x = 75f;
        Vector3 playerFlatPosition = playerMgrTransform.position;
        playerFlatPosition.y = 0;
        Vector3 cameraFlatPosition = cameraTransform.position;
        cameraFlatPosition.y = 0;
        standardDistance = (playerFlatPosition - cameraFlatPosition).magnitude;
    }

    // Update is called once per frame
    void Update()
    {
        // Until SetPlayer assigns a controller, neither the player nor the camera is updated.
        if (playerController == null) return;

        Vector3 playerDirection = Vector3.zero;
        Vector3 aimDirection = Vector3.zero;

        playerDirection = new Vector3(moveJoystick.Position.x, 0f, moveJoystick.Position.y);
        aimDirection = new Vector3(directionJoystick.Position.x, 0f, directionJoystick.Position.y);

        // 공격 상태 판정
        if (aimDirection != Vector3.zero)
        {
            isAttack = true;
        }
        else
        {
            isAttack = false;
        }


        // 플레이어 시점 방향에 따른 카메라 조정 벡터
        Vector3 playerCharacterAngle = new Vector3(aimDirection.x, 0f, (aimDirection.z > 0) ? aimDirection.z * 3.5f : aimDirection.z);
        Vector3 cameraAdjustmentVector = cameraTransform.TransformDirection(playerCharacterAngle);
        cameraAdjustmentVector *= 2f;
        cameraAdjustmentVector.y = 0f;

        // Camera-relative conversion makes joystick up mean camera forward; flattening and
        // normalizing leave a unit ground direction, or zero when there is no input.
        aimDirection = cameraTransform.TransformDirection(aimDirection);
        aimDirection.y = 0f;
        aimDirection.Normalize();

        playerDirection = cameraTransform.TransformDirection(playerDirection);
        playerDirection.y = 0f;
        playerDirection.Normalize();

        // Speed uses the raw stick tilt because the direction above was normalized.
        float speed = moveJoystick.Position.magnitude;

        // 캐릭터가 죽으면 조작 불능
        if (playerCharacter.isDead)
        {
            playerDirection = Vector3.zero;
            aimDirection = Vector3.zero;
            speed = 0f;
            isAttack = false;
        }

        // While paused, no input reaches the player, but the camera still follows.
        if (!isPause)
        {
            playerController.Move(playerDirection, speed);
            playerController.Direction(aimDirection);
            // The controller's return value replaces the attack state computed above.
            isAttack = playerController.Attack(isAttack);
        }

        CameraUpdate(cameraAdjustmentVector);
    }

    // 카메라 움직임 업데이트
    private void CameraUpdate(Vector3 cameraAdjustmentVector)
    {
        Vector3 targetPos = playerController.transform.position + initOffsetToPlayer + cameraAdjustmentVector;
        // With a 0.2 second smoothing time, cameraMoveVelocity carries the damping state from
        // frame to frame.
        cameraTransform.position = Vector3.SmoothDamp(cameraTransform.position, targetPos, ref cameraMoveVelocity, .2f);
    }

    // 플레이어 세팅
    public void SetPlayer(PlayerCharacter player)
    {
        // A null argument leaves the current player unchanged.
        if (player != null)
        {
            // The outgoing controller is sent zero movement, zero aim and no attack.
            if (playerCharacter != null)
            {
                isAttack = false;
                playerController.Move(Vector3.zero, 0f);
                playerController.Direction(Vector3.zero);
                playerController.Attack(isAttack);
            }
            playerCharacter = player;
            playerController = player.GetComponent<PlayerController>();
        }
    }
}
