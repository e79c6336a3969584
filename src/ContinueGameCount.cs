using UnityEngine;

/// <summary>
/// Countdown shown before a continued run resumes. It runs on unscaled time, since the game is
/// frozen meanwhile, and sets isStart when it reaches zero.
/// </summary>
public class ContinueGameCount : MonoBehaviour {
	public UILabel countLabel;

	public bool isStart { get; private set; }

	float remain;

	public void Show(float time) {
		remain = time;
		isStart = false;
		gameObject.SetActive(true);
		countLabel.text = Mathf.CeilToInt(remain).ToString();
	}

	public void Hide() {
		gameObject.SetActive(false);
	}

	void Update() {
		if (isStart) {
			return;
		}
		remain -= Time.unscaledDeltaTime;
		if (remain > 0) {
			countLabel.text = Mathf.CeilToInt(remain).ToString();
		} else {
			isStart = true;
			Hide();
		}
	}
}
