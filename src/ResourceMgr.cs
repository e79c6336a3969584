using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads assets by name from fixed Resources paths (Resources.Load). Paths:
///   Sounds/&lt;name&gt;                      AudioClip (a missing sound is null and plays nothing)
///   Prefabs/Enemy/&lt;mesh&gt;               enemy controller (NpcCharacter subclass, NpcAI, ...); mesh = first part of NpcAbility.modalName
///   Prefabs/EnemySkin/&lt;skin&gt;_&lt;n&gt;        enemy skin variants n = 1, 2, ... (or Prefabs/EnemySkin/&lt;skin&gt; when it has none)
///   Prefabs/DropItem/&lt;modelName&gt;        drop item (DropItem); ShopItemInfo.modelName of drop001..drop009
///   Prefabs/Effect/&lt;name&gt;               effect
///   Prefabs/ShopItem/&lt;modelName&gt;        shop item model; ShopItemInfo.modelName of item001..item007
///   Prefabs/ShopSkill/&lt;modelName&gt;       skill shop model (child 0 carries the display offset); SkillInfo.modelName
///   Prefabs/Character/&lt;skinId&gt;          player character model by skin id (ShopBuyInfo Character targetId)
///   Prefabs/Weapon/&lt;modelName&gt;          weapon (Weapon subclass); WeaponInfo.modelName
///   Prefabs/Pet/&lt;petId&gt;                 pet (PetAI) by pet id
/// LoadLobbyData / LoadInGameData start a scene: they drop what the last scene loaded and load the
/// assets this scene uses from the tables.
/// </summary>
public static class ResourceMgr
{
    const string SoundPath = "Sounds/";
    const string EnemyPath = "Prefabs/Enemy/";
    const string EnemySkinPath = "Prefabs/EnemySkin/";
    const string DropItemPath = "Prefabs/DropItem/";
    const string EffectPath = "Prefabs/Effect/";
    const string ShopItemPath = "Prefabs/ShopItem/";
    const string ShopSkillPath = "Prefabs/ShopSkill/";
    const string CharacterPath = "Prefabs/Character/";
    const string WeaponPath = "Prefabs/Weapon/";
    const string PetPath = "Prefabs/Pet/";

    static readonly string[] lobbySounds = { "Ingame_jewel_get", "Ingame_gold_get", "UI_charget", "Ui_shop_buy", "Ui_cancel" };
    static readonly string[] ingameSounds = { "Ingame_wave", "Gun_Hit_02", "Gun_Cri_Hit_01", "Zombie_charger_rush",
        "Zombie_charger_attack", "Zombie_charger_rush_hit", "Zombie_shielder_guard", "Ingame_jewel_get", "Ingame_gold_get" };

    static Dictionary<string, Object> assets = new Dictionary<string, Object>();

    static Object Load(string path)
    {
        Object asset;
        if (!assets.TryGetValue(path, out asset) || asset == null)
        {
            asset = Resources.Load(path);
            if (asset != null)
            {
                assets[path] = asset;
            }
        }
        return asset;
    }

    public static void LoadLobbyData()
    {
        assets.Clear();
        foreach (string name in lobbySounds)
        {
            Load(SoundPath + name);
        }
        foreach (string id in TableMgr.GetShopBuyInfos(BuyType.Weapon))
        {
            Load(WeaponPath + TableMgr.GetWeaponInfo(id).modelName);
        }
        foreach (string id in TableMgr.GetShopBuyInfos(BuyType.Character))
        {
            Load(CharacterPath + id);
        }
        foreach (string id in TableMgr.GetShopBuyInfos(BuyType.Pet))
        {
            Load(PetPath + id);
        }
        foreach (string id in TableMgr.GetShopBuyInfos(BuyType.Item))
        {
            Load(ShopItemPath + TableMgr.GetItemInfo(EItemType.Shop, id).modelName);
        }
        foreach (string id in TableMgr.GetShopBuyInfos(BuyType.Skill))
        {
            Load(ShopSkillPath + TableMgr.GetSkillInfo(id).modelName);
        }
    }

    public static void LoadInGameData()
    {
        assets.Clear();
        foreach (string name in ingameSounds)
        {
            Load(SoundPath + name);
        }
        StageInfo stage = TableMgr.GetStageInfo(GameDataMgr.playerData.stageID);
        foreach (StageInfo.WaveInfo wave in stage.waveInfos)
        {
            foreach (StageInfo.EnemyInfo enemy in wave.enemyInfos)
            {
                string[] names = TableMgr.GetEnemyInfo(enemy.enemyId).modalName.Split('_');
                Load(EnemyPath + names[0]);
                GetRandomCharacterSkin(names[names.Length > 1 ? 1 : 0]);
            }
        }
        for (int i = 1; i <= 9; i++)
        {
            Load(DropItemPath + TableMgr.GetItemInfo(EItemType.Drop, CustomMathf.StringFormat("drop{0:000}", i)).modelName);
        }
    }

    public static AudioClip GetSound(string name)
    {
        return Load(SoundPath + name) as AudioClip;
    }

    public static GameObject GetEffect(string name)
    {
        return Load(EffectPath + name) as GameObject;
    }

    public static GameObject GetCharacterController(string name)
    {
        return Load(EnemyPath + name) as GameObject;
    }

    /// <summary>
    /// One of the skin's variants at random; the plain name when it has none.
    /// </summary>
    public static GameObject GetRandomCharacterSkin(string name)
    {
        List<Object> variants = new List<Object>();
        Object variant;
        while ((variant = Load(EnemySkinPath + name + "_" + (variants.Count + 1))) != null)
        {
            variants.Add(variant);
        }
        if (variants.Count == 0)
        {
            return Load(EnemySkinPath + name) as GameObject;
        }
        return variants[Random.Range(0, variants.Count)] as GameObject;
    }

    public static GameObject GetDropItem(string name)
    {
        return Load(DropItemPath + name) as GameObject;
    }

    public static GameObject GetShopItem(string name)
    {
        return Load(ShopItemPath + name) as GameObject;
    }

    public static GameObject GetSkillShopModel(string name)
    {
        return Load(ShopSkillPath + name) as GameObject;
    }

    /// <summary>
    /// The player character model of a skin id.
    /// </summary>
    public static GameObject GetCharacter(string skinId)
    {
        return Load(CharacterPath + skinId) as GameObject;
    }

    public static GameObject GetWeapon(string modelName)
    {
        return Load(WeaponPath + modelName) as GameObject;
    }

    public static GameObject GetPet(string petId)
    {
        return Load(PetPath + petId) as GameObject;
    }
}
