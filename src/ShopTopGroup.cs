using UnityEngine;

/// <summary>
/// Item shop's top bar: the buy button with its price, the cancel button of an equipped item or
/// skill, and the explanation of the picked card.
/// </summary>
public class ShopTopGroup : MonoBehaviour
{
    public GameObject goBuyButton;
    public UISprite spGoodsIcon;
    public UILabel lbPrice;
    public GameObject goCancelButton;
    public GameObject goExplanation;
    public UILabel lbExplanation;

    public void HideAll()
    {
        HideButton();
        goExplanation.SetActive(false);
    }

    public void HideButton()
    {
        goBuyButton.SetActive(false);
        goCancelButton.SetActive(false);
    }

    /// <summary>
    /// GoodsType.None means the card is already equipped: the cancel button shows instead of a
    /// price.
    /// </summary>
    public void ShowButton(GoodsType type, string value)
    {
        goBuyButton.SetActive(type != GoodsType.None);
        goCancelButton.SetActive(type == GoodsType.None);
        if (type == GoodsType.None) return;

        spGoodsIcon.spriteName = type == GoodsType.Crystal ? "UI_BTN_ICON_CRYSTAL" : "UI_BTN_ICON_GOLD";
        lbPrice.text = value;
    }

    public void ShowExplanation(string text)
    {
        goExplanation.SetActive(true);
        lbExplanation.text = text;
    }
}
