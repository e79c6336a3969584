/*
 * Fades a CanvasGroup's alpha over unscaled time, and ties child activity and, optionally,
 * selectable interactivity to that alpha. FadeIn and FadeOut set the direction and arm the fade.
 * Update then lerps alpha until it reaches 1 or 0, and sends the configured message to target
 * once. Direct children are deactivated at alpha 0 and reactivated at 0.01 or above.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class UIGropupController : MonoBehaviour
{
	public bool alphaSelectableControll = false;
	public GameObject target;
	public string function;
	
	CanvasGroup canvasGroup;
	/// <summary>
	/// Only the direct children present in Awake are stored and toggled.
	/// </summary>
	GameObject[] childs;
	Selectable[] selectables;
	
	bool isActive = false;
	bool isEnable = false;
	
	bool isFadeIn = false;
	bool isFadeTrigger = false;
	float time = 0;
	
	public float fadeInTime = 1f;
	public float fadeOutTime = 1f;
	
	void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();
		
		Transform root = transform;
		List<GameObject> childList = new List<GameObject>();
		for(int i = 0; i < root.childCount; ++i)
		{
			childList.Add(root.GetChild(i).gameObject);
		}
		childs = childList.ToArray();
		selectables = GetComponentsInChildren<Selectable>();
		
		if(alphaSelectableControll)
		{
			isEnable = canvasGroup.alpha >= 1f;
			SetSelectableEnable(isEnable);
		}
		
		isActive = canvasGroup.alpha <= 0f;
		SetActive(!isActive);
	}
	
	void Update()
	{
		if(isFadeTrigger && isFadeIn && canvasGroup.alpha < 1f)
		{
			time += Time.unscaledDeltaTime;
			// With fadeInTime 0.5, alpha reaches 0.5 after 0.25 s and 1 after 0.5 s.
			canvasGroup.alpha = Mathf.Lerp(0f, 1f, time / fadeInTime);
		}
		else if(isFadeTrigger && isFadeIn == false && canvasGroup.alpha > 0f)
		{
			time += Time.unscaledDeltaTime;
			canvasGroup.alpha = Mathf.Lerp(1f, 0f, time / fadeOutTime);
		}
		else
		{
			// At the end value the message goes out only while the trigger is set; clearing it
			// right after makes the message fire once per fade.
			if(isFadeTrigger)
			{
				if(target != null && function != string.Empty)
				{
					target.SendMessage(function);
				}
			}
			
			isFadeTrigger = false;
			time = 0;
		}
		
		if(canvasGroup.alpha >= 0.01f && isActive == false)
		{
			SetActive(true);
		}
		else if(canvasGroup.alpha <= 0f && isActive == true)
		{
			SetActive(false);
		}
		
		if(alphaSelectableControll)
		{
			if(canvasGroup.alpha >= 1f && isEnable == false)
			{
				SetSelectableEnable(true);
			}
			else if(canvasGroup.alpha != 1f && isEnable == true)
			{
				SetSelectableEnable(false);
			}
		}
	}
	
	/// <summary>
	/// FadeIn arms the fade only after two end-of-frame waits. FadeOut also sets the flag at once,
	/// so a fade-out starts on the next Update.
	/// </summary>
	IEnumerator FadeTrrigger()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		isFadeTrigger = true;
	}
	
	void SetActive(bool b)
	{
		for(int i = 0; i < childs.Length; ++i)
		{
			childs[i].SetActive(b);
		}
		isActive = b;
	}
	
	public void SetSelectableEnable(bool b)
	{
		for(int i = 0; i < selectables.Length; ++i)
		{
			selectables[i].enabled = b;
		}
		isEnable = b;
	}
	
	public void FadeIn()
	{
		isFadeIn = true;
		StartCoroutine(FadeTrrigger());
		// FadeIn always starts from fully transparent, whatever the current alpha.
		canvasGroup.alpha = 0f;
	}
	public void FadeOut()
	{
		isFadeIn = false;
		StartCoroutine(FadeTrrigger());
		isFadeTrigger = true;
	}
}
