/*
 * Plain record of an item's id, price, title and currency, defaulting to empty or zero.
 */
using UnityEngine;

public class ItemDetailData {

	public string itemId = string.Empty;
	public double itemPrice = 0.0;
	public string itemTitle = string.Empty;
	public string itemCurrency = string.Empty;
}
