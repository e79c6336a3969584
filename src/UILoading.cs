/*
 * Spins a loading sprite and manages a single static loading overlay. Show creates the UILoading
 * prefab under the NGUI main camera only if none exists, and locks touch. Hide destroys it and
 * unlocks touch. While the overlay is active, FixedUpdate counts time and calls Hide after
 * Common.LoadingWaitingTime. StartTiming and EndTiming only record and clear a start time.
 */
using UnityEngine;

public class UILoading : MonoBehaviour 
{
	public UISprite target;

	Transform mTargetTrans;
	float to;
	float showLoadingTimer = 0;
	float speed = -0.1f;
	float from = 1f;

	void Awake()
	{
		mTargetTrans = target.transform;
	}

	void Start()
	{
	}

	void Update()
	{
		// Rad2Deg times 2π is 360, so delta is dt × 360; with speed -0.1 the sprite turns 36
		// degrees per second about z.
		float delta = Time.deltaTime * Mathf.Rad2Deg * Mathf.PI * 2f;
		Quaternion rot = Quaternion.Euler(Vector3.forward * speed * delta);
		mTargetTrans.rotation = mTargetTrans.rotation * rot;
	}

	void FixedUpdate()
	{
		if(gameObject.activeInHierarchy)
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
			showLoadingTimer += Time.deltaTime;
			if(showLoadingTimer > Common.LoadingWaitingTime)
			{
				showLoadingTimer = 0f;
				Hide();
			}
		}
	}

	void StartAnim()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", from, "to", to, "time", 0.7f, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "ValueUpdate", "oncomplete", "ValueComplete"));
	}

	void ValueUpdate(float value)
	{
		target.fillAmount = value;
	}

	/// <summary>
	/// Swaps the fill direction, flips invert, and restarts the fill tween after 0.2 s, so the fill
	/// keeps looping.
	/// </summary>
	void ValueComplete()
	{
		if(from == 0f)
		{
			from = 1f;
			to = 0f;
		}
		else
		{
			from = 0f;
			to = 1f;
		}
		target.invert = !target.invert;

		Invoke("StartAnim", 0.2f);
	}

	static GameObject uiLoading;
	static string timingCategory = string.Empty;
	static string timingName = string.Empty;
	static float timingStartTime = 0;

	public static void StartTiming(string _category, string _name)
	{
		timingCategory = _category;
		timingName = _name;
		timingStartTime = Time.realtimeSinceStartup;
	}

	public static void EndTiming()
	{
		if(timingStartTime == 0)
		{
			return;
		}
		
		timingStartTime = 0f;
	}

	public static void Show()
	{
		if(uiLoading == null)
		{
			GameObject uiRoot = UICamera.mainCamera.gameObject;
			uiLoading = CustomMathf.Instantiate<Transform>(Resources.Load("UILoading"), uiRoot.transform).gameObject;
			NGUITools.SetLayer(uiLoading, uiRoot.layer);
			UIFadeInOut.TouchLock(true);
		}
	}

	public static void Hide()
	{
		if(uiLoading != null)
		{
			UIFadeInOut.TouchLock(false);
			Destroy(uiLoading);
			uiLoading = null;
		}
	}
}
