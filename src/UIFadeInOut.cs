/*
 * Runs a global screen transition through one persistent object, found in the scene or created
 * from the FadeInOut resource on first use. FadeIn locks UI touch and shows either the logo on
 * white or one random loading image on black. It then starts UIGropupController fades on those,
 * and may also play the logo intro coroutine. Each controller sends onFinish when its fade ends,
 * which clears isBackgoundRun; the coroutine waits for that before sending the stored message to
 * target. FadeOut unlocks touch and plays the logo exit, after which the object destroys itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIFadeInOut : MonoBehaviour
{
	private static bool isTouchLock = false;
	private static UIFadeInOut _instance = null;
	private static UIFadeInOut Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<UIFadeInOut>();
				if(_instance == null)
				{
					_instance = Instantiate(Resources.Load<GameObject>("FadeInOut")).GetComponent<UIFadeInOut>();
				}
			}
			return _instance;
		}
	}

	public Image[] loadingTexture;
	public GameObject logo;
	public GameObject back;

	public GameObject target;
	public string function;

	Animation logoAnimation;
	IEnumerator process;
	bool isProcessRun = false;
	bool isFadeOutTrigger = false;
	bool isBackgoundRun = false;
	int loadingTextureIndex = 0;
	
	bool isInGame = false;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		logoAnimation = GetComponentInChildren<Animation>();
	}

	/// <summary>
	/// The logo animation is advanced by setting its time and sampling it each frame with NGUI's
	/// RealTime, so it keeps moving when Time.timeScale changes.
	/// </summary>
	IEnumerator Process(string anim, bool isFadeIn)
	{
		isProcessRun = true;
		float checkTime = 0;
		
		if(isFadeIn)
		{
			// A fade-in waits 0.3 s of real time before the logo starts.
			while(checkTime < 0.3f)
			{
				checkTime += RealTime.deltaTime;
				yield return 0;
			}
		}
		
		yield return new WaitForEndOfFrame();
		AnimationState animState = logoAnimation[anim];
		logoAnimation.Play(anim);
		yield return new WaitForEndOfFrame();
		
		checkTime = 0;
		while(animState.length > checkTime)
		{
			animState.time = checkTime;
			checkTime += RealTime.deltaTime;
			logoAnimation.Sample();
			yield return 0;
		}
		
		animState.time = animState.length;
		logoAnimation.Sample();
		
		yield return new WaitForEndOfFrame();
		
		checkTime = 0;
		if(isFadeIn)
		{
			while(checkTime < 0.1f)
			{
				checkTime += RealTime.deltaTime;
				yield return 0;
			}
		}
		
		// This waits for onFinish from the background fade, so target's message never arrives
		// before the screen is covered.
		while(isBackgoundRun)
		{
			yield return 0;
		}
		if(target != null && function != string.Empty)
		{
			target.SendMessage(function);
		}
		
		isProcessRun = false;
		// A FadeOut requested during the intro was deferred, and runs here. After a fade-out the
		// object is destroyed, and the next Instance access finds or creates a new one.
		if(isFadeIn)
		{
			if(isFadeOutTrigger)
			{
				FadeOut();
			}
		}
		else
		{
			onDestroy();
		}
	}
	/// <summary>
	/// Any running process is stopped first, so only one coroutine drives the logo.
	/// </summary>
	void StartProcess(string anim, bool isFadeIn)
	{
		if(process != null)
		{
			StopCoroutine(process);
			process = null;
		}
		process = Instance.Process(anim, isFadeIn);
		StartCoroutine(process);
	}

	public static void SetBackgroundColor(Color color)
	{
		Instance.back.GetComponent<UIGropupController>().GetComponent<Image>().color = color;
		
		if(Instance.isInGame)
		{
			Instance.loadingTexture[Instance.loadingTextureIndex]
				.GetComponent<UIGropupController>().GetComponent<Image>().color = color;
		}
	}

	/// <summary>
	/// The static flag skips repeated calls. Locking disables every UICamera present at the time of
	/// the call.
	/// </summary>
	public static void TouchLock(bool isLock)
	{
		if(isTouchLock != isLock)
		{
			UICamera[] uicams = FindObjectsOfType<UICamera>();
			foreach(UICamera ui in uicams)
			{
				ui.enabled = !isLock;
			}
			
			isTouchLock = isLock;
		}
	}

	public static void FadeIn(GameObject target, string function, float fadeinTime = 0.5f, float fadeoutTime = 0.5f, bool isAnim = true, bool isInGame = false)
	{
		Instance.isInGame = isInGame;
		if(Instance.isInGame)
		{
			Instance.logo.SetActive(false);
			Instance.back.GetComponent<Image>().color = Color.black;
			// The integer overload excludes the upper bound and picks 0 to 4, so loadingTexture
			// needs at least five entries.
			Instance.loadingTextureIndex = Random.Range(0, 5);
			
			for(int i = 0; i < Instance.loadingTexture.Length; ++i)
			{
				if(i == Instance.loadingTextureIndex)
				{
					Instance.loadingTexture[i].gameObject.SetActive(true);
				}
				else
				{
					Instance.loadingTexture[i].gameObject.SetActive(false);
				}
			}
		}
		else
		{
			for(int i = 0; i < Instance.loadingTexture.Length; ++i)
			{
				Instance.loadingTexture[i].gameObject.SetActive(false);
			}
			Instance.logo.SetActive(true);
			Instance.back.GetComponent<Image>().color = Color.white;
		}
		
		TouchLock(true);

		Instance.back.GetComponent<UIGropupController>().fadeInTime = fadeinTime;
		Instance.back.GetComponent<UIGropupController>().fadeOutTime = fadeoutTime;
		if(Instance.isInGame)
		{
			Instance.loadingTexture[Instance.loadingTextureIndex].GetComponent<UIGropupController>().fadeInTime = fadeinTime;
			Instance.loadingTexture[Instance.loadingTextureIndex].GetComponent<UIGropupController>().fadeOutTime = fadeoutTime;
		}
		// With a zero fade time or isAnim false no coroutine runs, so isProcessRun stays false and
		// a later FadeOut acts at once.
		if(fadeinTime != 0f && isAnim)
		{
			Instance.logoAnimation.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -9999);
			Instance.StartProcess("LogoFadeIn", true);
		}
		
		Instance.target = target;
		Instance.function = function;
		Instance.isBackgoundRun = true;
		Instance.back.GetComponent<UIGropupController>().target = Instance.gameObject;
		Instance.back.GetComponent<UIGropupController>().function = "onFinish";
		Instance.back.GetComponent<UIGropupController>().FadeIn();
		if(Instance.isInGame)
		{
			Instance.loadingTexture[Instance.loadingTextureIndex].GetComponent<UIGropupController>().target = Instance.gameObject;
			Instance.loadingTexture[Instance.loadingTextureIndex].GetComponent<UIGropupController>().function = "onFinish";
			Instance.loadingTexture[Instance.loadingTextureIndex].GetComponent<UIGropupController>().FadeIn();
		}
	}
	public static void FadeOut()
	{
		TouchLock(false);
		// With no instance, FadeOut only unlocks touch and does not create one.
		if(_instance == null)
		{
			return;
		}
		
		// The intro is still running, so this only sets a flag, and Process calls FadeOut when the
		// intro ends.
		if(Instance.isProcessRun)
		{
			Instance.isFadeOutTrigger = true;
			return;
		}
		
		Instance.StartProcess("LogoFadeOut", false);
		Instance.back.GetComponent<UIGropupController>().FadeOut();
		if(Instance.isInGame)
		{
			Instance.loadingTexture[Instance.loadingTextureIndex].GetComponent<UIGropupController>().FadeOut();
		}
	}

	/// <summary>
	/// The name is lowercase, so Unity does not call it as its OnDestroy message; Process calls it
	/// after a fade-out.
	/// </summary>
	void onDestroy()
	{
		Destroy(gameObject);
	}
	
	/// <summary>
	/// UIGropupController calls this through SendMessage when a fade set up by FadeIn completes.
	/// </summary>
	void onFinish()
	{
		isBackgoundRun = false;
	}
}
