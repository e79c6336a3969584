/*
 * Fills a shop entry from goods data. Gold entries show the caller's buy value next to a value
 * icon. Other entries hide that icon and look up a price by item id in the shared priceInfos
 * table, showing its number and currency parts separately. When no price is registered for the id,
 * they show a plain Buy label with an empty currency.
 */
using UnityEngine;
using System.Collections.Generic;

public class CashItem : MonoBehaviour
{

    public class PriceInfo
    {
        protected PriceInfo()
        {

        }

        public PriceInfo(string price, string currencyCode)
        {
            // Takes the first run of characters that are neither punctuation nor digits as the
            // currency part, and the next line takes the first run of punctuation and digits as
            // the number. For example "$1.99" gives "$" and "1.99"; only the first run of each
            // kind is kept.
            this.strCurrency = System.Text.RegularExpressions.Regex.Match(price, "[^\\p{P}\\d]+").Value;
            strPrice = System.Text.RegularExpressions.Regex.Match(price, "[\\p{P}\\d]+").Value;
            this.strCurrencyCode = currencyCode;
        }

        public string strCurrency { get; private set; }
        public string strPrice { get; private set; }

        public string strCurrencyCode { get; set; }
    }

    /// <summary>
    /// Shared by every CashItem and keyed by item id, so prices must be added before SetItem runs
    /// for them to appear.
    /// </summary>
    public static Dictionary<string, PriceInfo> priceInfos = new Dictionary<string, PriceInfo>();

    public UISprite spIcon;
    public UISprite spValueIcon;

    public UILabel lbTitle;
    public UILabel lbValue;
    public UILabel lbBuyValue;

    public UIButton button;

    public string ID { get; private set; }

    public UILabelGroupControl lbCurrency;

    public void SetItem(GoodsType type, string id, string iconName, string value, string buyValue)
    {
        this.ID = id;
        spIcon.spriteName = iconName;
        spIcon.MakePixelPerfect();

        if (type == GoodsType.Gold)
        {
            lbTitle.text = "GOLD";
            NGUITools.SetActive(lbCurrency.gameObject, false);
            lbValue.text = value;
            lbBuyValue.text = buyValue;
        }
        else
        {
            lbTitle.text = "Crystal";
            NGUITools.SetActive(spValueIcon.gameObject, false);
            lbValue.text = value;

            // Without a registered price the entry still shows, with the Buy text instead of an
            // amount.
            if(priceInfos.ContainsKey(id))
            {
                lbBuyValue.text = priceInfos[id].strPrice;
                lbCurrency.text = priceInfos[id].strCurrency;
            }
            else
            {
                lbBuyValue.text = "Buy";
                lbCurrency.text = string.Empty;
            }
        }
    }
}
