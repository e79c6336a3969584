using UnityEngine;

/// <summary>
/// The sniper's reticle under the NGUI root: shown while aiming, placed over a world point.
/// </summary>
public class AimController : MonoBehaviour {
	public bool isEnable {
		get { return gameObject.activeSelf; }
		set {
			if (gameObject.activeSelf != value) {
				gameObject.SetActive(value);
			}
		}
	}

	public void TakeAim(Vector3 position) {
		if (UICamera.mainCamera == null) {
			return;
		}
		Vector3 pos = NGUIMath.WorldToLocalPoint(position, Camera.main, UICamera.mainCamera, transform.parent);
		pos.z = 0;
		transform.localPosition = pos;
	}
}
