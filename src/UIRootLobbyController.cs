/*
 * At startup, switches every listed UI root to fit height instead of width when the screen is
 * wider than 16:9 or the device is flagged as an iPhone X. On that flagged device it also pushes
 * the edge-anchored widgets inward by fixed pixel offsets, with one array per screen edge so each
 * group gets its own direction.
 */
using UnityEngine;

public class UIRootLobbyController : MonoBehaviour {
	public UIRoot[] uiRoot;	//rootUI controller;
	public UIAnchor[] topLeft;
	public UIAnchor[] topRight;
	public UIAnchor[] left;
	public UIAnchor[] Right;
	public UIAnchor[] bottom;
	public UIAnchor[] bottomLeft;
	public UIAnchor[] bottomRight;

	void Start () {
		// Both ratios are truncated to three decimals so a 16:9 screen compares equal rather than
		// slightly wider; for example, 1920/1080 and 16/9 both become 1.777.
		float t_nowRatio = Mathf.Floor((((float)Screen.width / (float)Screen.height) * 1000)) / 1000;
		float t_16by9Ratio = Mathf.Floor((16f/9f) * 1000)/1000;

		if (PlatformToolsManager.Instance.isiPhoneXDevice || t_16by9Ratio < t_nowRatio) {
            for (int i=0; i<uiRoot.Length; i++) {
				uiRoot [i].fitWidth = false;
				uiRoot [i].fitHeight = true;
            }
			if (PlatformToolsManager.Instance.isiPhoneXDevice) {
				// Left-side groups move right by 100 pixels, right-side groups move left by 100,
				// and the bottom group rises by 40.
				for (int i = 0; i < topLeft.Length; i++) {
                    topLeft[i].pixelOffset = new Vector2(100f, 0f);
                }
                for (int i = 0; i < topRight.Length; i++)
                {
                    topRight[i].pixelOffset = new Vector2(-100f, 0f);
                }
                for (int i = 0; i < left.Length; i++)
                {
                    left[i].pixelOffset = new Vector2(100f, 0f);
                }
                for (int i = 0; i < Right.Length; i++)
                {
                    Right[i].pixelOffset = new Vector2(-100f, 0f);
                }
                for (int i = 0; i < bottom.Length; i++)
                {
                    bottom[i].pixelOffset = new Vector2(0f, 40f);
                }
                for (int i = 0; i < bottomLeft.Length; i++)
                {
                    bottomLeft[i].pixelOffset = new Vector2(100f, 0);
                }
                for (int i = 0; i < bottomRight.Length; i++)
                {
                    bottomRight[i].pixelOffset = new Vector2(-100f, 0);
                }
            }
        }
	}

	void Update () {

	}
}
