/*
 * Keeps an on-screen marker for an enemy that is outside the view. Awake builds a rectangle in UI
 * local space from a 1280x720 reference cut to the screen's aspect and widens it by margins. Each
 * Update projects the enemy into that space and records whether it lies inside. While isShow is
 * true, the icon is hidden when the enemy is inside, and clamped to the screen edge when it is
 * outside. The object destroys itself once the target is null or dead.
 */
using UnityEngine;

public class UIEnemyPositionIcon : MonoBehaviour
{
	public bool isShow { get; set; }
	public bool isEnemyVeiwRect { get; private set; }

	Transform myTransform;
	Character targetEnemy;
	UISprite iconSprite;

	Rect showRect;
	float width = 1280f;
	float height = 720f;
	float halfWidth, halfHeight;
	float iconOffset = 30f;
	void Awake()
	{
		myTransform = transform;
		iconSprite = GetComponent<UISprite>();
		iconSprite.depth = -50;

		float clientWidth = NGUITools.screenSize.x;
		float clientHeight = NGUITools.screenSize.y;
		// A 2560x1080 screen gives about 1.33, so the height becomes 540; a 16:9 screen gives 1
		// and keeps 1280x720.
		float aspect = clientWidth / clientHeight / (width / height);
		if(aspect > 1f)
			height = Mathf.RoundToInt(height / aspect);
		else
			width = Mathf.RoundToInt(width * aspect);
		
		halfWidth = width / 2f;
		halfHeight = height / 2f;
		showRect = new Rect(-halfWidth, -halfHeight, width, height);
		// The margins are 60 on three sides and 130 on the yMin side, so an enemy slightly past
		// the edge still counts as in view.
		showRect.xMin -= 60;
		showRect.xMax += 60;
		showRect.yMin -= 130;
		showRect.yMax += 60;

		iconSprite.enabled = false;

		isShow = false;
		isEnemyVeiwRect = false;
	}

	public void SetTarget(Character target, string id)
	{
		targetEnemy = target;
	}

	void Update()
	{
		if(targetEnemy != null && targetEnemy.isDead == false && UICamera.mainCamera != null)
		{
			Vector3 targetPoint = NGUIMath.WorldToLocalPoint(targetEnemy.transform.position, Camera.main, UICamera.mainCamera, UICamera.mainCamera.transform);
			isEnemyVeiwRect = showRect.Contains(targetPoint);

			if(isShow && UICamera.mainCamera != null)
			{
				iconSprite.enabled = !isEnemyVeiwRect;
			
				if(iconSprite.enabled)
				{
					// The clamp keeps the icon 30 units inside every edge.
					targetPoint.x = Mathf.Clamp(targetPoint.x, -halfWidth + iconOffset, halfWidth - iconOffset);
					targetPoint.y = Mathf.Clamp(targetPoint.y, -halfHeight + iconOffset, halfHeight - iconOffset);
					targetPoint.z = 0;
					
					myTransform.localPosition = targetPoint;
				}
			}
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
