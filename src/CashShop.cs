/*
 * Builds two scrollable item lists from the table data when the object wakes: gold packs bought
 * with crystals, and crystal packs bought through the in-app store. SetShop shows one list and
 * stores a callback that runs when the shop closes. A click records the chosen row in
 * selectionInfo and selectionItem, then ClickBuyAccept either swaps crystals for gold on the spot
 * or starts a store purchase. That purchase's outcome arrives later in CashBuyResult, FailPurchase
 * or CancelPurchase. These callbacks read the shared selection fields, so they apply to whichever
 * item was selected last.
 */
using System;
using UnityEngine;

public class CashShop : LobbyMono
{
    public GameObject baseItem;
    public LobbyMain lobbyMian;
    public Transform tfGoldList;
    public Transform tfCrystalList;
    public UIScrollView scrollView;
    public UILabelGroupControl lbTitle;
    public GameObject purchaseInfoObj;

    private CashItem selectionItem;
    private CashShop.SelectionInfo selectionInfo;
    private bool isGaudeCashShop;

    System.Action callBack;

    void Awake()
    {
        // The table must be loaded before GetCashInfos is read, because every id it returns
        // becomes one cloned item under the matching list.
        SingletonMonoBehaviour<TableMgr>.Instance.LoadTable();
        GoodsType type = GoodsType.Gold;
        string[] cashInfos = TableMgr.GetCashInfos(type);
        for (int index = 0; index < cashInfos.Length; ++index)
        {
            CashInfo cashInfo = TableMgr.GetCashInfo(type, cashInfos[index]);
            this.SetItem(type, cashInfo, this.tfGoldList, "ClickGoldItem");
        }
        // Reposition lays out the UITable's newly added children, once per list after all of its
        // items are created.
        this.tfGoldList.GetComponent<UITable>().Reposition();

        type = GoodsType.Crystal;
        cashInfos = TableMgr.GetCashInfos(type);
        for (int index = 0; index < cashInfos.Length; ++index)
        {
            CashInfo cashInfo = TableMgr.GetCashInfo(type, cashInfos[index]);
            this.SetItem(type, cashInfo, this.tfCrystalList, "ClickCrystalItem");
        }
        this.tfCrystalList.GetComponent<UITable>().Reposition();
    }

    void OnEnable()
    {
        // The purchase info object is shown only for the Korean language code. If optionData is
        // null, the object keeps whatever state it already had.
        if (GameDataMgr.optionData != null)
        {
            if (GameDataMgr.optionData.languageCode == (int)LanguageType.Korean)
            {
                purchaseInfoObj.SetActive(true);
            }
            else
            {
                purchaseInfoObj.SetActive(false);
            }
        }
    }

    private void SetItem(GoodsType type, CashInfo info, Transform tf, string callback)
    {
        CashItem cashItem = CustomMathf.Instantiate<CashItem>(baseItem, tf);

        cashItem.SetItem(type, info.Id, info.iconName, info.value.ToString(), info.buyValue.ToString());
        // Adding UIDragScrollView lets a drag that starts on an item scroll the shared scroll
        // view.
        cashItem.gameObject.AddComponent<UIDragScrollView>().scrollView = scrollView;

        // The delegate finds its handler by the method name in callback, so that string must match
        // ClickGoldItem or ClickCrystalItem. Parameter 0 is bound to this item, so the handler
        // receives the item that was clicked.
        EventDelegate clickCallback = new EventDelegate(this, callback);
        EventDelegate.Parameter parameter = new EventDelegate.Parameter();
        parameter.obj = cashItem;
        parameter.expectedType = typeof(CashItem);
        clickCallback.parameters[0] = parameter;
        EventDelegate.Add(cashItem.button.onClick, clickCallback);
    }

    private void CashBuyResult(bool isBuy, string strResult)
    {
        UILoading.Hide();

        if (isBuy)
        {
            // Adds the crystals of the current selection, so selectionInfo must still describe the
            // item passed to OnBuyItem. For example, 50 crystals plus a pack with value 100 gives
            // 150.
            GameDataMgr.playerData.crystal += selectionInfo.value;

            NGUITools.PlaySound(ResourceMgr.GetSound("Ingame_jewel_get"));
            LobbyPopup.SetAcceptPopup(TableMgr.LocalizeString("w4ma"), () => { LobbyPopup.Hide(); });

            // The game is saved to the cloud only when the platform user is signed in.
            if (UnityEngine.Social.localUser.authenticated)
                GameDataMgr.CloudeSaveGame();

            // The logged price comes from parsing the stored price string for this item's ID with
            // float.Parse, which throws if that string is not a number.
            FacebookManager.Instance.LogPurchase("ChargeShopDia", selectionItem.ID, float.Parse(CashItem.priceInfos[selectionItem.ID].strPrice), CashItem.priceInfos[selectionItem.ID].strCurrencyCode);
        }
        else
        {
            // An empty result string shows the same message as CancelPurchase, and any other
            // string shows the same message as FailPurchase.
            if (strResult == string.Empty)
            {
                UILoading.Hide();
                LobbyPopup.SetAcceptPopup(TableMgr.LocalizeString("lwOe"), () => { LobbyPopup.Hide(); });
            }
            else
            {
                UILoading.Hide();
                LobbyPopup.SetAcceptPopup(TableMgr.LocalizeString("dFYN"), () => { LobbyPopup.Hide(); });
            }
        }
    }

    /// <summary>
    /// Both lists are hidden first so that only the requested one shows. The callback is kept until
    /// ClickClose, and a recovery check for earlier store purchases runs on every call.
    /// </summary>
    public void SetShop(GoodsType type, System.Action callBack=null)
    {
        this.callBack = callBack;
        tfGoldList.gameObject.SetActive(false);
        tfCrystalList.gameObject.SetActive(false);

        if (type == GoodsType.Gold)
        {
            lbTitle.text = "GOLD";
            tfGoldList.gameObject.SetActive(true);
        }
        else
        {
            lbTitle.text = "CRYSTAL";
            tfCrystalList.gameObject.SetActive(true);
        }
        

        VelrovoIABManager.Instance.CheckRecoveryPurchase();
    }

    void ClickGoldItem(CashItem ci)
    {
        CashInfo cashInfo = TableMgr.GetCashInfo(GoodsType.Gold, ci.ID);

        // For gold, buyValue holds the crystal price that ClickBuyAccept checks and deducts.
        selectionInfo = new SelectionInfo()
        {
            type = GoodsType.Gold,
            id = cashInfo.Id,
            value = cashInfo.value,
            buyValue = cashInfo.buyValue
        };
        selectionItem = ci;
        selectionItem.button.isEnabled = false;

        ClickBuyAccept();
    }

    void ClickCrystalItem(CashItem ci)
    {
        // With no network, the method returns before the selection changes, so the item's button
        // is never disabled.
        if(Application.internetReachability==NetworkReachability.NotReachable)
        {
            LobbyPopup.SetAcceptPopup(TableMgr.LocalizeString("OUXL"), () => { LobbyPopup.Hide(); });
            return;
        }

        CashInfo cashInfo = TableMgr.GetCashInfo(GoodsType.Crystal, ci.ID);

        // The crystal path in ClickBuyAccept never reads buyValue, so -1 only fills the field.
        selectionInfo = new SelectionInfo()
        {
            type = GoodsType.Crystal,
            id = cashInfo.Id,
            value = cashInfo.value,
            buyValue = -1
        };
        selectionItem = ci;
        selectionItem.button.isEnabled = false;

        ClickBuyAccept();
    }

    public void ClickBuyAccept()
    {
        LobbyPopup.Hide();

        // Crystal purchases are asynchronous: the loading screen stays up until one of the store
        // callbacks hides it.
        if (selectionInfo.type == GoodsType.Crystal)
        {
            UILoading.Show();
            
            ShopData item= new ShopData();
            item.index = 0;
            item.itemId = selectionItem.ID;
            item.value = 0;
            VelrovoIABManager.Instance.OnBuyItem(item, CashBuyResult, FailPurchase, CancelPurchase);
        }
        else
        {
            // Worked example: with 30 crystals, a buyValue of 20 and a value of 1000, crystals
            // drop to 10 and gold rises by 1000. With 10 crystals, the code goes to the prompt
            // instead.
            if (GameDataMgr.playerData.crystal >= selectionInfo.buyValue)
            {
                GameDataMgr.playerData.crystal -= selectionInfo.buyValue;
                GameDataMgr.playerData.gold += selectionInfo.value;

                NGUITools.PlaySound(ResourceMgr.GetSound("Ingame_gold_get"));
                LobbyPopup.SetAcceptPopup(TableMgr.LocalizeString("w4ma"), () => { LobbyPopup.Hide(); });

                FacebookManager.Instance.LogAppEventBuyItem("ChargeShopGold", "Gold", "ChargeGold " + selectionInfo.value.ToString(), selectionInfo.buyValue);
            }
            else
            {
                // The confirm action uses isGaudeCashShop as a two-press toggle. The first confirm
                // only sets the flag; the second hides the popup, opens the crystal shop through
                // lobbyMian if it is set or through SetShop otherwise, and clears the flag. Cancel
                // clears the flag too.
                LobbyPopup.SetChoosePopup(TableMgr.LocalizeString("OI2A"), () =>
                {
                    if (!isGaudeCashShop)
                    {
                        isGaudeCashShop = true;
                    }
                    else
                    {
                        LobbyPopup.Hide();
                        if (lobbyMian != null)
                            lobbyMian.ClickCashCrystal();
                        else
                            SetShop(GoodsType.Crystal);
                        isGaudeCashShop = false;
                    }
                }, () =>
                {
                    LobbyPopup.Hide();
                    isGaudeCashShop = false;
                });
            }
        }

        // The button is re-enabled on every path, including right after a store purchase starts
        // and before its result arrives.
        selectionItem.button.isEnabled = true;
    }

    public void ClickBuyCancel()
    {
        selectionItem.button.isEnabled = true;
        LobbyPopup.Hide();
    }

    public void ClickClose()
    {
        AdMobMediationManager.Instance.HideBanner();
        // Clearing momentum and resetting the position makes the next opening start at the top.
        scrollView.currentMomentum = Vector3.zero;
        scrollView.ResetPosition();
        tfGoldList.gameObject.SetActive(false);
        tfCrystalList.gameObject.SetActive(false);
        gameObject.SetActive(false);

        // The callback runs once and is then cleared, so a later close without a new SetShop call
        // runs nothing.
        if (callBack != null)
        {
            callBack();
            callBack = null;
        }
    }

    public void FailPurchase()
    {
        UILoading.Hide();
        LobbyPopup.SetAcceptPopup(TableMgr.LocalizeString("dFYN"), () => { LobbyPopup.Hide(); });
    }

    public void CancelPurchase()
    {
        UILoading.Hide();
        LobbyPopup.SetAcceptPopup(TableMgr.LocalizeString("lwOe"), () => { LobbyPopup.Hide(); });
    }

    #region Info Button
    public void OnClickPurchaseInfoButton()
    {
        Application.OpenURL("http://www.game-publisher.example/refundkr.html");
    }
    #endregion

    /// <summary>
    /// A value type, so each click replaces the whole selection at once.
    /// </summary>
    struct SelectionInfo
    {
        public GoodsType type;
        public string id;
        public int value;
        public int buyValue;
    }
}
