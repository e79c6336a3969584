using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The game's data tables, read once from Resources/Table/&lt;Row&gt;.json (LitJson) by LoadTable.
/// Lookups are static. Shop rows are found by their targetId, grouped tables by their type's name.
/// </summary>
public class TableMgr : SingletonMonoBehaviour<TableMgr>
{
    public static bool isLoad = false;

    static int currentLocalize = -1;

    static Dictionary<string, ShopBuyInfo[]> shopBuyInfos;
    static Dictionary<string, ShopItemInfo[]> itemInfos;
    static Dictionary<string, CashInfo[]> cashInfos;
    static WeaponInfo[] weaponInfos;
    static CCharacterInfo[] characterInfos;
    static PetInfo[] petInfos;
    static SkillInfo[] skillInfos;
    static AbilityInfo[] abilityInfos;
    static AbilityValue[] abilityValues;
    static NpcAbility[] enemyInfos;
    static StageInfo[] stageInfos;
    /// <summary>
    /// Language code ("0".."15") to id to text.
    /// </summary>
    static Dictionary<string, Dictionary<string, string>> localize;

    /// <summary>
    /// Language code 0..15. Until set, the option data's code, else English (1).
    /// </summary>
    public static int CurrentLocalize
    {
        get
        {
            if (currentLocalize >= 0)
            {
                return currentLocalize;
            }
            if (GameDataMgr.optionData != null && GameDataMgr.optionData.languageCode >= 0)
            {
                return GameDataMgr.optionData.languageCode;
            }
            return 1;
        }
        set { currentLocalize = value; }
    }

    void Awake()
    {
        LoadTable();
    }

    static T Read<T>(string name)
    {
        return JsonMapper.ToObject<T>(Resources.Load<TextAsset>("Table/" + name).text);
    }

    public void LoadTable()
    {
        if (isLoad)
        {
            return;
        }

        shopBuyInfos = Read<Dictionary<string, ShopBuyInfo[]>>("ShopBuyInfo");
        itemInfos = Read<Dictionary<string, ShopItemInfo[]>>("ShopItemInfo");
        cashInfos = Read<Dictionary<string, CashInfo[]>>("CashInfo");
        weaponInfos = Read<WeaponInfo[]>("WeaponInfo");
        characterInfos = Read<CCharacterInfo[]>("CCharacterInfo");
        petInfos = Read<PetInfo[]>("PetInfo");
        skillInfos = Read<SkillInfo[]>("SkillInfo");
        abilityInfos = Read<AbilityInfo[]>("AbilityInfo");
        abilityValues = Read<AbilityValue[]>("AbilityValue");
        enemyInfos = Read<NpcAbility[]>("NpcAbility");
        stageInfos = Read<StageInfo[]>("StageInfo");
        localize = Read<Dictionary<string, Dictionary<string, string>>>("Localize");
        isLoad = true;
    }

    /// <summary>
    /// The text of id in the current language, or id itself when the table has none.
    /// </summary>
    public static string LocalizeString(string id)
    {
        Dictionary<string, string> texts;
        string text;
        if (localize != null && localize.TryGetValue(CurrentLocalize.ToString(), out texts) && texts.TryGetValue(id, out text))
        {
            return text;
        }
        return id;
    }

    /// <summary>
    /// The target ids of that shop list, in display order.
    /// </summary>
    public static string[] GetShopBuyInfos(BuyType type)
    {
        return Array.ConvertAll(shopBuyInfos[type.ToString()], row => row.targetId);
    }

    public static ShopBuyInfo GetShopBuyInfo(BuyType type, string id)
    {
        return Array.Find(shopBuyInfos[type.ToString()], row => row.targetId == id);
    }

    public static string[] GetCashInfos(GoodsType type)
    {
        return Array.ConvertAll(cashInfos[type.ToString()], row => row.Id);
    }

    public static CashInfo GetCashInfo(GoodsType type, string id)
    {
        return Array.Find(cashInfos[type.ToString()], row => row.Id == id);
    }

    public static ShopItemInfo GetItemInfo(EItemType type, string id)
    {
        return Array.Find(itemInfos[type.ToString()], row => row.Id == id);
    }

    public static WeaponInfo GetWeaponInfo(string id)
    {
        return Array.Find(weaponInfos, row => row.Id == id);
    }

    public static CCharacterInfo GetCharacterInfo(string id)
    {
        return Array.Find(characterInfos, row => row.Id == id);
    }

    public static PetInfo GetPetInfo(string id)
    {
        return Array.Find(petInfos, row => row.Id == id);
    }

    public static SkillInfo GetSkillInfo(string id)
    {
        return Array.Find(skillInfos, row => row.Id == id);
    }

    public static AbilityInfo GetAbilityInfo(string id)
    {
        return Array.Find(abilityInfos, row => row.Id == id);
    }

    public static AbilityValue GetAbilityValue(string id)
    {
        return Array.Find(abilityValues, row => row.Id == id);
    }

    /// <summary>
    /// A new copy per call, since each enemy sets its own level on it.
    /// </summary>
    public static NpcAbility GetEnemyInfo(string id)
    {
        return Array.Find(enemyInfos, row => row.Id == id).Clone();
    }

    public static StageInfo GetStageInfo(string id)
    {
        return Array.Find(stageInfos, row => row.Id == id);
    }
}
