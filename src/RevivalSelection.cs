/// <summary>
/// Offers a dead player three ways back: a free revival after an ad, or paying gold or crystal,
/// each calling Revival on the player character with its own argument and then closing the popup.
/// When the balance is short, a choice popup can open the cash shop on top of the popup stack, and
/// ClickCashShopClocse pops it and refreshes the balances. isRevivalSelection records whether a
/// revival was chosen, so Close calls the base Close only when the popup is dismissed without one.
/// </summary>
public class RevivalSelection : LobbyMono
{
    public CashShop cashShop;
    public UIButton btFree;
    public UILabelGroupControl lbTitle;
    public UILabelGroupControl lbCrystal;
    public UILabelGroupControl lbGold;

    public UILabel lbCount;
    public UILabel lbGoldHealth;
    public UILabel lbGoldHealthValue;
    public UILabel lbGoldInvincibleCount;
    public UILabel lbGoldInvincibleCountValue;

    public UILabel lbCrystalHealth;
    public UILabel lbCrystalHealthValue;
    public UILabel lbCrystalInvincibleCount;
    public UILabel lbCrystalInvincibleCountValue;
    public UILabel lbCrystalArmoredCount;
    public UILabel lbCrystalArmoredCountValue;
    public UILabel lbCrystalValue;

    public UILabel lbFreelHealth;
    public UILabel lbFreelHealthValue;
    public UILabel lbFreelInvincibleCount;
    public UILabel lbFreelInvincibleCountValue;
    public UILabel lbFreelArmoredCount;
    public UILabel lbFreelArmoredCountValue;

    public UILabel lbGoldValue;
    public UILabel lbJump;

    bool isRevivalSelection = false;

    public int crystal = 100;
    public int gold = 500;

    #region Initialize

    void Start()
    {
        // Costs are reset here, replacing any inspector values.
        crystal = 100;
        gold = 500;

        cashShop.gameObject.SetActive(false);
        // The free button works only while an ad is available.
        btFree.isEnabled = AdvertisementMgr.isAvailable;
        lbTitle.text = TableMgr.LocalizeString("6Ozg");
        lbGoldHealth.text = lbFreelHealth.text = lbCrystalHealth.text = TableMgr.LocalizeString("twHJ");
        lbGoldInvincibleCount.text = lbFreelInvincibleCount.text = lbCrystalInvincibleCount.text = TableMgr.LocalizeString("h4rS");
        lbCrystalArmoredCount.text = lbFreelArmoredCount.text = TableMgr.LocalizeString("coE3");
        lbJump.text = TableMgr.LocalizeString("BT5n");

        lbCrystalValue.text = crystal.ToString();
        lbGoldValue.text = gold.ToString();
    }

    void ADResult(bool isPayment)
    {
        // Revives with argument 2 once the ad reports back, then closes as a chosen revival.
        SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter.Revival(2);
        Close(IngameUIMgr.Instance.popupMono);
    }
    #endregion

    #region Public Function

    public void ShowRevivalSelection()
    {
        lbCrystal.text = GameDataMgr.playerData.crystal.ToString();
        lbGold.text = GameDataMgr.playerData.gold.ToString();
        // Each opening starts as not chosen.
        isRevivalSelection = false;
    }

    #endregion

    #region inheritance Function

    public override void Close(System.Collections.Generic.Stack<LobbyMono> popupMono)
    {
        gameObject.SetActive(false);
        // Pops the top of the stack, so this popup must be on top when closed.
        popupMono.Pop();

        // Base handling runs only when no revival was chosen, as on a plain dismissal.
        if (!isRevivalSelection)
        {
            base.Close(popupMono);
        }
    }

    #endregion

    #region Button

    public void ClickFree()
    {
        // Flagged before the ad runs; enemy debuffs are cleared at once, before the ad result
        // arrives.
        isRevivalSelection = true;
        EnemyMgr.EnemyDebuffClearAll();
        AdvertisementMgr.ShowAD(ADResult);
    }

    public void ClickGold()
    {
        // Example: 600 gold against a 500 cost leaves 100 and revives with argument 0; 400 gold
        // opens the shop prompt instead.
        if (GameDataMgr.playerData.gold >= gold)
        {
            isRevivalSelection = true;
            GameDataMgr.playerData.gold -= gold;
            SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter.Revival(0);
            Close(IngameUIMgr.Instance.popupMono);
        }
        else
        {
            LobbyPopup.SetChoosePopup(TableMgr.LocalizeString("OI2A"),
                delegate
                {
                    cashShop.gameObject.SetActive(true);
                    cashShop.SetShop(GoodsType.Gold, null);
                    LobbyPopup.Hide();
                    AdMobMediationManager.Instance.ShowBanner();
                    // The cash shop goes on the in-game stack above this popup;
                    // ClickCashShopClocse pops it.
                    IngameUIMgr.Instance.popupMono.Push(cashShop);
                },
                delegate
                {
                    LobbyPopup.Hide();
                }
            );
        }
    }

    public void ClickCrystal()
    {
        if (GameDataMgr.playerData.crystal >= crystal)
        {
            isRevivalSelection = true;
            GameDataMgr.playerData.crystal -= crystal;
            // Crystal revival passes argument 1, the gold path 0.
            SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter.Revival(1);
            Close(IngameUIMgr.Instance.popupMono);
        }
        else
        {
            LobbyPopup.SetChoosePopup(TableMgr.LocalizeString("OI2A"),
                delegate
                {
                    cashShop.gameObject.SetActive(true);
                    cashShop.SetShop(GoodsType.Crystal, null);
                    LobbyPopup.Hide();
                    AdMobMediationManager.Instance.ShowBanner();
                    IngameUIMgr.Instance.popupMono.Push(cashShop);
                },
                delegate
                {
                    LobbyPopup.Hide();
                }
            );
        }
    }

    public void ClickJump()
    {
        // Only hides the object; the stack is not popped and no revival happens.
        gameObject.SetActive(false);
    }

    public void ClickCashShopClocse()
    {
        IngameUIMgr.Instance.popupMono.Pop();
        // Balances are reread after the shop closes, so any purchase shows here.
        lbCrystal.text = GameDataMgr.playerData.crystal.ToString();
        lbGold.text = GameDataMgr.playerData.gold.ToString();
    }

    #endregion
}
