using UnityEngine;

/// <summary>
/// A card of the item shop: the model of a weapon, character skin, pet, item or skill, its lock
/// and its toggle. value is the target id that the shop equips and looks the price up with.
/// </summary>
public class ShopItem : MonoBehaviour
{
    public UIButton button;
    public UIToggle toggle;
    //! 캐릭터 모델 위치
    public Transform tfCharacter;
    //! 무기, 펫, 아이템, 스킬 모델 위치
    public Transform tfModel;
    public GameObject goLock;

    public int index;
    public string value;
    public bool isLock;

    /// <summary>
    /// Id of the shop table row.
    /// </summary>
    public string shopID { get; private set; }

    ItemShop itemShop;
    Transform model;

    void Update()
    {
        // The picked card's model turns with the shop; the others face front.
        if (model != null)
            model.localRotation = toggle.value ? itemShop.objectRotationOffset : Quaternion.identity;
    }

    public void SetShopID(string id)
    {
        shopID = id;
    }

    public void SetWeapon(ItemShop shop, int index, string modelName, string id, bool isLock, bool isEquip)
    {
        SetModel(shop, index, id, ResourceMgr.GetWeapon(modelName), tfModel);
        SetLock(isLock);
        toggle.Set(isEquip);
    }

    public void SetCharacter(ItemShop shop, int index, string id, bool isLock, bool isEquip)
    {
        SetModel(shop, index, id, ResourceMgr.GetCharacter(id), tfCharacter);
        SetLock(isLock);
        toggle.Set(isEquip);
    }

    public void SetPet(ItemShop shop, int index, string id, bool isLock, bool isEquip)
    {
        SetModel(shop, index, id, ResourceMgr.GetPet(id), tfModel);
        SetLock(isLock);
        toggle.Set(isEquip);
    }

    public void SetItem(ItemShop shop, int index, string modelName, string id)
    {
        SetModel(shop, index, id, ResourceMgr.GetShopItem(modelName), tfModel);
    }

    public void SetSkill(ItemShop shop, int index, string modelName, string id)
    {
        SetModel(shop, index, id, ResourceMgr.GetSkillShopModel(modelName), tfModel);
    }

    public void SetLock(bool isLock)
    {
        this.isLock = isLock;
        goLock.SetActive(isLock);
    }

    void SetModel(ItemShop shop, int index, string id, GameObject prefab, Transform parent)
    {
        itemShop = shop;
        this.index = index;
        value = id;
        model = CustomMathf.Instantiate<Transform>(prefab, parent);
        // Only a display: the model's own scripts never run on a card.
        foreach (MonoBehaviour mb in model.GetComponentsInChildren<MonoBehaviour>(true))
            mb.enabled = false;
    }
}
