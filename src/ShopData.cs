/*
 * One store item: table position, product id, and crystals granted.
 */
using UnityEngine;

public class ShopData{
	public enum ChargeType
	{
		_Dia=0,	
		_Gold,
		_Size,
	}

	public int index;	

	public string itemId = string.Empty;			
	

	public int value;		
}
