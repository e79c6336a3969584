/*
 * Bridges the crystal shop to the in-app billing plugin through a lazily created singleton.
 * Initialize builds shopDatase from the crystal cash table, registers this object's handlers on
 * the plugin and starts setup. isInitialized turns true only when a price reply arrives. OnBuyItem
 * stores the item and the caller's callbacks, and the plugin later answers through
 * OnPurchaseFinished or OnError, which invoke and clear them. A finished purchase with no pending
 * item is treated as recovery: the item is matched by id, and its crystals are granted after the
 * player accepts a popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class VelrovoIABManager : MonoBehaviour
{
	private static VelrovoIABManager _instance;
		
	/// <summary>
	/// Keys run from 0 to Count-1 with no gaps, because the id join and OnPurchaseFinished read
	/// items by loop index.
	/// </summary>
	public Dictionary<int, ShopData> shopDatase = new Dictionary<int,ShopData>();	
		
	private ShopData purchaseShopData = null;
	private System.Action<bool, string> successCallback;
	private System.Action failCallback;
	private System.Action cancelCallback;			
	
	private VelrovoGoogleIAB velrovoIAB;
	
	private bool isInitialized = false;	

	private bool isRecoveryStart = false;
	private string itemIDs = string.Empty;
	private string nonConsumeitemID = string.Empty;
	private string verifyServerURL = string.Empty;
	
	public static VelrovoIABManager Instance 
	{
		get { 
			if (null == _instance)
			{
				_instance = FindObjectOfType(typeof(VelrovoIABManager)) as VelrovoIABManager;
				if (!_instance)
				{
					GameObject container = new GameObject();
					container.name = "VelrovoIABManager";
					_instance = container.AddComponent(typeof(VelrovoIABManager)) as VelrovoIABManager;
					DontDestroyOnLoad(container);
				}
			}
			return _instance;
		}
	}
	
	public void Initialize()
	{
		// Only a received price reply stops a later call; a call made before that runs setup
		// again.
		if(isInitialized == true) return;
		
		shopDatase.Clear();

		int index = 0;
		foreach( string key in TableMgr.GetCashInfos( GoodsType.Crystal ) )
		{
			ShopData shopData = new ShopData();
			CashInfo info = TableMgr.GetCashInfo( GoodsType.Crystal, key );
			shopData.index = index;
			shopData.value = info.value;
			shopData.itemId = info.Id;
			shopDatase.Add(shopData.index, shopData);
			++index;
		}

        velrovoIAB = VelrovoGoogleIAB.Instance;

        // Example: ids A, B and C give "A,B,C". The first id gets no leading comma while itemIDs
        // is still empty.
        for (int i = 0; i < shopDatase.Count; i++)
        {
            if (itemIDs == string.Empty)
            {
                itemIDs += shopDatase[i].itemId;
            }
            else
            {
                itemIDs += "," + shopDatase[i].itemId;
            }
        }	
		
		// Handlers are assigned before velrovoIAB.Initialize so that replies from setup reach this
		// object.
		velrovoIAB.OnSetupFinished 			= new System.Action<int>(OnSetupFinished);
		velrovoIAB.OnPurchaseStart			= new System.Action<string>(OnPurchaseStart);
		velrovoIAB.OnError 						= new System.Action<int>(OnError);	
		velrovoIAB.OnPurchaseFinished 	= new System.Action<string>(OnPurchaseFinished);	
		velrovoIAB.OnMessage 					= new System.Action<string>(OnMessage);		
		velrovoIAB.OnRecivedSKUPrice			= new System.Action<string>(OnRecivedSKUPrice);	
		velrovoIAB.OnRecoveryPurchaseStart		= new System.Action<string>(OnRecoveryPurchaseStart);
		velrovoIAB.OnRecivedSKUAmountPrice 		= new System.Action<string>(OnRecivedSKUAmountPrice);

		// 수량관련 가격정보를 요청하려면 verify서버 URL을 넘겨줄 것!
		verifyServerURL = "http://receipt.example:8199/VerifyServer/Google201807.aspx" ;
		
		velrovoIAB.Initialize(SingletonMonoBehaviour<CubeZWarNative>.Instance.gameId_int, true, false, itemIDs, nonConsumeitemID, true, verifyServerURL);
 	}
		
	public void OnSetupFinished(int retCode)
	{ 	
		// Prices are requested only after a successful setup that has not already completed; other
		// return codes are ignored.
		if(VelrovoGoogleIAB.BILLING_RESPONSE_RESULT_OK == retCode)
		{
			//이니셜이 최종적으로 성공하면
			if(isInitialized == false )
			{
				//상품 가격 정보 요청
				velrovoIAB.RequestItemPrice();				
			}			
		}
	}


	public void OnBuyItem( ShopData shopData, System.Action<bool, string> successCallback, System.Action failCallback, System.Action cancelCallback )
	{		
		// Only one purchase is tracked, so a new call replaces the pending item and callbacks of
		// an earlier one.
		this.purchaseShopData = shopData;
		this.successCallback = successCallback;
		this.failCallback = failCallback;		
		this.cancelCallback = cancelCallback;

		velrovoIAB.PurchaseItem(purchaseShopData.itemId);		
	}		
	
	//서버에 Verify 요청 직전
	public void  OnPurchaseStart(string itemCode)
	{
	}	
	
	//구매성공
	private void SuccessPurchase()
	{	
		if(successCallback != null)
		{
			// The callbacks are cleared after use so success runs at most once per purchase.
			successCallback(true,string.Empty);
			successCallback = null;
			failCallback = null;
		}

		purchaseShopData = null;	
	}
	
	public void CheckRecoveryPurchase()
	{		
		// Recovery starts only after initialization and only when no recovery is in progress. The
		// flag is released by an empty code in OnRecoveryPurchaseStart, by an unmatched finish, or
		// by OnError.
		if(false == isInitialized || isRecoveryStart == true) return;		

		isRecoveryStart = true;		
		velrovoIAB.CheckRecoveryPurchase();		
	}		
	
	public void DebugCheckRecoveryPurchase()
	{	
	}

	public void OnRecoveryPurchaseStart(string itemCode)
	{
		// An empty item code means there is nothing to recover, so the in-progress flag is
		// released.
		if(itemCode.Length == 0)
		{	
			isRecoveryStart = false;
		}
		else
		{
			isRecoveryStart = true;

			UILoading.Show();
		}
	}
	
	private void OnRecoveryComplete()
	{
		UILoading.Hide();
		
		if( purchaseShopData != null)
		{
			if( Social.localUser.authenticated )
			{
				GameDataMgr.CloudeSaveGame(null);
			}
						
			// The pack's value fills the localized message, and the crystals are added only when
			// the player accepts the popup.
			LobbyPopup.SetAcceptPopup(string.Format(TableMgr.LocalizeString("YsiN"),purchaseShopData.value),()=>{
				LobbyMain._instance.Crystal += purchaseShopData.value;
				LobbyPopup.Hide();
			});

		}
	}
	//구매성공
	public void OnPurchaseFinished(string skuID)
	{
		// The first comma-separated field is the product id. For example, "X,..." selects the
		// ShopData whose itemId is X.
		string[] deviceData = skuID.Split(',');
		
		bool isSoldOut = false;
		
		// With no pending purchase, this report comes from recovery, so the item is looked up by
		// id instead of coming from OnBuyItem.
		if(purchaseShopData == null)
		{			
			for (int i = 0; i < shopDatase.Count; i++) {
				if(shopDatase[i].itemId == deviceData[0])
				{
					purchaseShopData = shopDatase[i];
				}
			}
			
			if(purchaseShopData == null)
			{	
				if(isSoldOut)
				{
					isRecoveryStart = false;
					UILoading.Hide();
				}
				else
				{
					isRecoveryStart = false;
					UILoading.Hide();
				}
			}
			else
			{			  
				UILoading.Show();
				OnRecoveryComplete();
			}		
			return;
		}
		
		SuccessPurchase();	
	}	

	public  void OnError(int errorCode) 
	{
		// A user cancel goes to cancelCallback and other codes go to failCallback. With no
		// callback, the loading overlay is hidden instead. Pending state is cleared either way.
		if(errorCode == VelrovoGoogleIAB.IABHELPER_USER_CANCELLED)
		{
			if(cancelCallback != null)
			{
				cancelCallback();
				successCallback = null;
				failCallback = null;
				cancelCallback = null;
			}
			else
			{
				UILoading.Hide();
			}
		}
		else
		{
			if(failCallback != null)
			{
				failCallback();
				successCallback = null;
				failCallback = null;
				cancelCallback = null;
			}
			else
			{
				UILoading.Hide();
			}
		}

		purchaseShopData = null;
		isRecoveryStart = false;
	}
	
	public void OnMessage(string messageWhat)
	{
	}
	
	public  void OnRecivedSKUPrice(string skuPricese)
	{
		//가격 정보 받기 성공
		foreach (Dictionary<string, string> sku in LitJson.JsonMapper.ToObject<List<Dictionary<string, string>>>(skuPricese))
			CashItem.priceInfos[sku["productId"]] = new CashItem.PriceInfo(sku["price"], sku["price_currency_code"]);
		isInitialized = true;
	}
	
	public  void OnRecivedSKUAmountPrice(string skuAmountPricese)
	{		
		// Either price reply marks setup as complete, which enables recovery checks and makes
		// Initialize return early.
		isInitialized = true;
	}
	
}
