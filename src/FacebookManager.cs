/*
 * Wraps the Facebook Unity SDK in a lazily created singleton that survives scene loads. Initialize
 * must run before any logging: the first call starts the SDK, and InitCallback reports app
 * activation once the asynchronous init ends. Later calls only report activation again. While the
 * SDK shows its own UI, OnHideUnity pauses game time. The logging methods pack item names,
 * descriptions and outcomes into parameter dictionaries for app events and purchases.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;

public class FacebookManager : MonoBehaviour
{
	private static FacebookManager _instance;
	
	public static FacebookManager Instance 
	{
		get { 
			if (null == _instance)
			{
				_instance = FindObjectOfType(typeof(FacebookManager)) as FacebookManager;
				if (!_instance)
				{
					GameObject container = new GameObject();
					container.name = "FacebookManager";
					_instance = container.AddComponent(typeof(FacebookManager)) as FacebookManager;
					DontDestroyOnLoad(container);
				}
			}
			return _instance;
		}
	}
	
	public void Initialize()
	{
		if( !FB.IsInitialized )
		{				
			// FB.Init returns before initialization finishes, so activation is left to
			// InitCallback rather than done here.
			FB.Init(InitCallback, OnHideUnity);
		}
		else
		{
			FB.ActivateApp();								
		}					
	}	
	
	void InitCallback()
	{
		if (FB.IsInitialized) 
		{
			FB.ActivateApp();

		} 
		else 
		{
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}
	
	private void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown)
		{
			// A time scale of 0 stops time-driven gameplay while the game is hidden, and 1
			// restores normal speed.
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
	} 
	
	public void LogAppEvent( string type,string name,string desc,bool Success )
	{
		Dictionary<string,object> param = new Dictionary<string, object>();
		param[Facebook.Unity.AppEventParameterName.ContentID] = name;
		param[Facebook.Unity.AppEventParameterName.Description] = desc;
		param[Facebook.Unity.AppEventParameterName.Success] = Success;
		
		FB.LogAppEvent(type,null,param);
	}	
	
	public void LogAppEventBuyItem( string shopType,string type, string itemName,float price )
	{
		Dictionary<string,object> param = new Dictionary<string, object>();
		param[shopType] = itemName;
		param["Type"] = type;
		
		FB.LogAppEvent(Facebook.Unity.AppEventName.SpentCredits,price,param);
		// One buy is logged twice: once as spent credits weighted by price, then as a successful
		// event named after the shop type.
		LogAppEvent(shopType,shopType,itemName,true);
	}
	
	public void LogPurchase( string type,string name,float priceAmount,string priceCurrency )
	{
		Dictionary<string,object> param = new Dictionary<string, object>();
		param[type] = name;
		FB.LogPurchase(priceAmount,priceCurrency,param);
	}	
}
