using UnityEngine;

/// <summary>
/// Floating damage numbers over hit enemies: a label from "Prefabs/UI/CharacterMessage" placed under the
/// UI camera over the hit point rises and is removed after showTime. Nothing shows without the prefab.
/// </summary>
public static class UICaracterMessage {
	const string prefabPath = "Prefabs/UI/CharacterMessage";
	const float showTime = 0.6f;
	const float rise = 60f;

	public static void EnemyHit(Vector3 position, int damage) {
		Show(position, damage, Color.white, 1f);
	}

	public static void EnemyCritical(Vector3 position, int damage) {
		// Critical numbers are red and half again as large.
		Show(position, damage, new Color(1f, 0.2f, 0.2f), 1.5f);
	}

	static void Show(Vector3 position, int damage, Color color, float scale) {
		GameObject prefab = Common.ResourceLoad(prefabPath) as GameObject;
		if (prefab == null || UICamera.eventHandler == null || UICamera.mainCamera == null) {
			return;
		}
		Transform parent = UICamera.eventHandler.transform;
		UILabel label = CustomMathf.Instantiate<UILabel>(prefab, parent);
		label.text = damage.ToString();
		label.color = color;
		Vector3 pos = NGUIMath.WorldToLocalPoint(position, Camera.main, UICamera.mainCamera, parent);
		pos.z = 0;
		label.transform.localPosition = pos;
		label.transform.localScale = Vector3.one * scale;
		TweenPosition.Begin(label.gameObject, showTime, pos + Vector3.up * rise);
		Object.Destroy(label.gameObject, showTime);
	}
}
