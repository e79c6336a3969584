/*
 * Turns touch input on an NGUI widget into a normalized stick vector read through Position, and
 * moves or rotates the stick sprites to match. With ClickFixing, a press moves both sprites to the
 * touch point and makes it the center; PositionFixing keeps the starting center. Each press or
 * drag clamps the offset from the center to targetStickRadius and divides by it, so both
 * components lie in -1..1. Release resets Position to zero and returns the sprites to their start.
 */
using UnityEngine;

public class UIJoystick : MonoBehaviour
{
	public enum ControlType
	{
		PositionFixing,
		ClickFixing,
	}
	
	public enum StickType
	{
		Drag,
		Rotation,
		DragAndRotation,
	}

	//컨트롤의 타입 : 터치시 무조건 원형 위치 이동, 터치 시 지정된 드래그 지점 위치로 이동 후 고정
	public ControlType controlType = ControlType.PositionFixing;
	//스틱의 타입 : 이동, 회전, 이동 및 회전
	public StickType stickType = StickType.Drag;
	//스틱 스프라이트 : 움직이는 것
	public UISprite stickSprite;
	//원 스프라이트 : 고정된 것
	public UISprite standardSprite;
	
	public float dragMaxRadius = 150f;
	public float stickOffsetRadius = 80f;
	//최대 리쓰레드로 스틱을 이동시킬 것인가
	public bool startStickMaxRadius = false;
	
	/// <summary>
	/// The setter reads stickSprite's scale, so it must be used only once stickSprite is assigned,
	/// as Start does.
	/// </summary>
	bool _isStickMaxRadius = false;
	public bool isStickMaxRadius
	{
		set
		{
			if(value)
			{
				targetStickRadius = dragMaxRadius;
			}
			else
			{
				targetStickRadius = stickOffsetRadius;
			}
			// Positions here are world positions, so the radius is scaled by the sprite's world
			// scale to match.
			targetStickRadius *= stickSprite.cachedTransform.lossyScale.z;
			_isStickMaxRadius = value;
		}
	}
	float targetStickRadius;
	float targetStanderdRadius;

	Vector2 _position;
	public Vector2 Position
	{
		get
		{
			return _position;
		}
	}

	Vector3 resetPosition = Vector3.zero;
	Vector3 standardPos = Vector3.zero;
	Vector2 touchPos = Vector2.zero;

	void Start()
	{
		_position = Vector2.zero;
		standardPos = resetPosition = stickSprite.cachedTransform.position;
		isStickMaxRadius = startStickMaxRadius;
		
		// With the defaults the base moves at most 70 scaled units while the stick moves 150, and
		// only when isStickMaxRadius was set true.
		targetStanderdRadius = (dragMaxRadius - stickOffsetRadius) * stickSprite.cachedTransform.lossyScale.z;
	}

	void OnDrag(Vector2 delta)
	{
		touchPos = UICamera.lastWorldPosition;
		UpdateAxes();
	}

	void OnPress(bool isPress)
	{
		if(isPress)
		{
			touchPos = UICamera.lastWorldPosition;
			
			if(controlType == ControlType.ClickFixing)
			{
				stickSprite.cachedTransform.position = touchPos;
				standardSprite.cachedTransform.position = touchPos;
				standardPos = stickSprite.cachedTransform.position;
			}
			
			// Both sprites dim to 0.2 alpha while pressed and return to 1 on release.
			float alpha = 0.2f;
			stickSprite.alpha = alpha;
			standardSprite.alpha = alpha;

			UpdateAxes();
		}
		else
		{
			_position = Vector2.zero;
			stickSprite.cachedTransform.position = resetPosition;
			standardSprite.cachedTransform.position = resetPosition;
			
			float alpha = 1f;
			stickSprite.alpha = alpha;
			standardSprite.alpha = alpha;
		}
	}

	void UpdateAxes ()
	{
		Vector2 offset = (touchPos - (Vector2)standardPos);
		// An offset of (300, 0) with radius 150 clamps to (150, 0), which gives Position (1, 0).
		Vector2 newPos = Vector2.ClampMagnitude(offset, targetStickRadius);

		_position = new Vector2(newPos.x / targetStickRadius, newPos.y / targetStickRadius);

		StickAxes(_position);
	}

	void StickAxes(Vector2 pos)
	{
		if(stickType != StickType.Rotation)
		{
			stickSprite.cachedTransform.position = (Vector3)(pos * targetStickRadius) + standardPos;
			
			if(_isStickMaxRadius)
			{
				standardSprite.cachedTransform.position = (Vector3)(pos * targetStanderdRadius) + standardPos;
			}
		}
		
		if(stickType != StickType.Drag)
		{
			// Atan2(-x, y) gives 0 degrees for straight up and -90 for (1, 0), so the sprite turns
			// toward the stick direction.
			float angle = Mathf.Atan2(-pos.x, pos.y) * Mathf.Rad2Deg;
			stickSprite.cachedTransform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
		}
	}
}
