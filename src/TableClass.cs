/*
 * Plain data holders for table rows: ability entries, objects listing innate and public ability
 * ids, shop items with a value array, and shop purchase entries tied to a goods type.
 */
using UnityEngine;

public class AbilityInfo
{
	public string Id;
	public string nameId;
	
	public int code;
	public int groupId;
	public int probability;
	
	public string iconName;
	public string expId;
	public string valueExpId;
}

public class ObjectInfo
{
	public string Id;
	public string nameId;
	
	public int group;
	
	public string[] InnateAbility;
	public string[] PublicAbility;
}

public class ShopItemInfo
{
	public string Id;
	public string modelName;
	public float[] value;
}

public class ShopBuyInfo
{
	public string Id;
	public string targetId;
	public float value;

	public GoodsType goodsType;
	public string expId;

	public string skillid;
}
