/*
 * Builds and runs the lobby shop panel, with one scrollable list each for weapons, characters,
 * pets, consumable items and skills. Awake fills every list from the shop tables and the saved
 * player data, and wires each entry's click to the matching ClickItem_ handler through
 * SetCallback. A click records a tentative choice per list in currentTapSelectionCheck and a
 * pending purchase in selectionInfo. Purchase and cancel calls then charge or refund currency,
 * update player data and the equipped-slot lists, and play the fly-in alarm animation. ClickShop
 * and ShowMoveFinish slide the panel in and out and, with ShopActive, turn its colliders on or off
 * around each slide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ItemShop : LobbyMono
{
    //! 샵 리스트 아이템
    public GameObject baseItem;
    //! LobbyMain
    public LobbyMain lobbyMian;
    //! 캐릭터의 기본 에니메이터
    public RuntimeAnimatorController characterDefaultAnim;
    //! 메인 메뉴화면에서 아이템 샵 슬롯눌럿을때.

    public GameObject shopList;

    //! 상단 버튼 (구매, 장착)
    public ShopTopGroup shopTopGroup;

    //! 아이템 장착 탭
    public SelectionItem selectionItem;

    //! 특수기장착 탭
    public SelectionSkill selectionSkill;

    //! 카메라 조절객체
    public Transform tfDragCamera;

    //! UI 드래그
    public UIDragCamera dragCamera;
    //! 좌측 아이템 리스트 구분 탭
    public Transform tfItemListTap;
    //! 총, 캐릭터, 펫, 아이템, 스킬 리스트
    public Transform[] tfLists;

    //! 아이템 샵 버튼
	public UIToggle itemShopButton;
    //! 스킬 샵 버튼
	public UIToggle skillShopButton;

    // 장비 구매했을시 알람창
    public GameObject equipAlarmItemObject;
    /// <summary>
    /// Parent for the preview models shown inside the equip alarm; each model stays cached here as
    /// a child and is reused by name.
    /// </summary>
    public Transform equipAlarmItemModel;
    /// <summary>
    /// Its local y, together with this panel's local y, gives the vertical correction used to place
    /// the alarm over a slot.
    /// </summary>
    public Transform buttomAnchor;
    //! 360 회전
    Transform myTransform;
    /// <summary>
    /// Fraction of a full turn per second on each axis; ApplyDelta multiplies by 360, so the
    /// default 0.1 on y is 36 degrees per second.
    /// </summary>
    public Vector3 rotationsPerSecond = new Vector3(0f, 0.1f, 0f);
    /// <summary>
    /// Drag camera that scrolls the item lists; every item gets a UIDragCamera pointing at it so
    /// dragging on an item scrolls too.
    /// </summary>
    UIDraggableCamera draggableCamera;
    //! 리스트 전환이 되어있는 상태
    int currentList;
    //! 트랜스 변환중
    bool isShowMove = false;
    //! 퀘스트 탭이 이동할 량
    float showTapValue = 210;
    //! 리스트 영역이 이동할 량
    float showListValue = 200;
    /// <summary>
    /// Horizontal spacing between entries, used by SetItemCameraPosition to centre the camera on an
    /// entry index.
    /// </summary>
    float itemInterval = 184f;
    //! 카메라 리셋 위치
    Vector3 itemCameraResetPos;
    //! 컬라이더 관리
    List<BoxCollider2D> listColliders = new List<BoxCollider2D>();
    //! 보여주는가?
    bool isShopShow = true;

    //! 리스트별 아이템 선택 체크
    List<ShopItem> currentTapSelectionCheck = new List<ShopItem>();
    //! 아이템 착용
    List<ShopItem> listSelectionItems = new List<ShopItem>();
    //! 스킬 착용
    List<ShopItem> listSelectionSkills = new List<ShopItem>();
    //! 각 리스트에서 장비하고 있는 정보
    List<ShopItem> equipItems = new List<ShopItem>();
    //! 캐릭터 아이템 정보
    Dictionary<string, ShopItem> characterItems = new Dictionary<string,ShopItem>();
    //! 선택한 정보
    SelectionInfo selectionInfo;

    // 재화 부족시 캐쉬샵으로 이동하기
    bool isGaudeCashShop = false;

    /// <summary>
    /// Local position the alarm starts from when an item or skill was clicked; the cancel animation
    /// flies back to it.
    /// </summary>
    private Vector3 canCancelEquipAlarmItemToPosition;
    /// <summary>
    /// The running equip or cancel alarm, stopped when the next one starts.
    /// </summary>
    private IEnumerator equipAlarmRoutine;

    /// <summary>
    /// Accumulated spin, advanced every frame by ApplyDelta and reset to identity when the visible
    /// list changes.
    /// </summary>
    public Quaternion objectRotationOffset { get; private set; }

    /// <summary>
    /// The panel is marked shown from the start, so the list is re-activated with it; Start later
    /// sets the flag to hidden.
    /// </summary>
    void OnEnable()
    {
        // A leftover equip alarm from before the panel was disabled is hidden again when the panel
        // returns.
        if (isShopShow) shopList.SetActive(true);

        if (equipAlarmItemObject.activeInHierarchy) 
            equipAlarmItemObject.SetActive(false);
    }

    /// <summary>
    /// Keeps the list object in step with this panel while the shop is open.
    /// </summary>
    void OnDisable()
    {
        if (isShopShow) shopList.SetActive(false);
    }

    /// <summary>
    /// Loads the tables and saved data, then builds every list; the data loads must run before the
    /// loop because each loader reads TableMgr and GameDataMgr.playerData.
    /// </summary>
    void Awake()
    {
        // Starting position of the tab column; ClickShop slides it by showTapValue from here.
        tfItemListTap.localPosition = new Vector3(-140f, 50f, 0f);
        SingletonMonoBehaviour<TableMgr>.Instance.LoadTable();

        objectRotationOffset = Quaternion.identity;
        myTransform = transform;
        // The drag area's collider goes first; SetCallback appends one collider per item so
        // ShopActive can switch them all together.
        listColliders.Add(dragCamera.GetComponent<BoxCollider2D>());
        draggableCamera = tfDragCamera.GetComponent<UIDraggableCamera>();
        ResourceMgr.LoadLobbyData();
        GameDataMgr.LoadData();

        // Item 샵 설정
        for (int i = 0; i < tfLists.Length; i++)
        {
            // Only weapon, character and pet (lists 0 to 2) have a single equipped entry; the slot
            // must exist before the loader below writes equipItems[i].
            if (i < 3)
                equipItems.Add(null);

            // The list index decides the loader, so tfLists must be ordered weapon, character,
            // pet, item, skill; every index from 4 up loads skills.
            if (i == 0)
            {
                LoadItem_Weapon(i);
            }
            else if (i == 1)
            {
                LoadItem_Character(i);
            }
            else if (i == 2)
            {
                LoadItem_Pet(i);
            }
            else if (i == 3)
            {
                LoadItem_Item(i);
            }
            else
            {
                LoadItem_Skill(i);
            }
                 
            // One tentative-selection slot per list, indexed like tfLists.
            currentTapSelectionCheck.Add(null);        
        }

    }

    /// <summary>
    /// Puts the panel into its hidden state and builds the player preview from the saved equipment.
    /// </summary>
    IEnumerator Start()
    {
        isShopShow = false;
        // Moves the panel down by showListValue (200), the offset ClickShop reverses when opening.
        myTransform.localPosition += Vector3.down * showListValue;
        shopTopGroup.HideAll();
        SingletonMonoBehaviour<PlayerMgr>.Instance.CreateCharcter(GameDataMgr.playerData.equipCharacterSkin, true);
        SingletonMonoBehaviour<PlayerMgr>.Instance.SetWeapon(GameDataMgr.playerData.equipWeaponID);
        SingletonMonoBehaviour<PlayerMgr>.Instance.CreatePet(GameDataMgr.playerData.equipPet, true);

        // Waits until the end of the first frame before switching the lists off, so every list has
        // been active for one frame.
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < tfLists.Length; i++)
        {
            NGUITools.SetActive(tfLists[i].gameObject, i == currentList);
        }
        // With isShopShow already false, ShopActive only disables the colliders here and leaves
        // itemCameraResetPos at its default.
        ShopActive(false);
        tfDragCamera.localPosition = itemCameraResetPos;
    }

    /// <summary>
    /// Advances the shared spin once per frame.
    /// </summary>
    void Update()
    {
        ApplyDelta(Time.deltaTime);
    }

    /// <summary>
    /// Registers an entry: drag scrolling, collider toggling and a click callback that receives the
    /// entry itself.
    /// </summary>
    void SetCallback(ShopItem item, string callbackFuntion)
    {
        item.gameObject.AddComponent<UIDragCamera>().draggableCamera = draggableCamera;
        listColliders.Add(item.GetComponent<BoxCollider2D>());

        // The callback is bound to a method of this class by name, so the name must match a method
        // taking one ShopItem; the entry is passed as its first parameter.
        EventDelegate customCallback = new EventDelegate(this, callbackFuntion);
        EventDelegate.Parameter parameter = new EventDelegate.Parameter();
        parameter.obj = item;
        parameter.expectedType = typeof(ShopItem);
        customCallback.parameters[0] = parameter;

        EventDelegate.Add(item.button.onClick, customCallback);
    }

    #region LoadItem
    #region 총
    //! 총 로드
    void LoadItem_Weapon(int i)
    {
        // Running position of the entry in its list, later used by SetItemCameraPosition to centre
        // on it.
        int index = 0;
        foreach (string s in TableMgr.GetShopBuyInfos(BuyType.Weapon))
        {
            ShopBuyInfo shopBuyInfo = TableMgr.GetShopBuyInfo(BuyType.Weapon, s);
            WeaponInfo weaponInfo = TableMgr.GetWeaponInfo(shopBuyInfo.targetId);
            ShopItem shopItem = CustomMathf.Instantiate<ShopItem>(baseItem, tfLists[i]);
            // The entry matching the saved weapon becomes the list's equipped entry and starts
            // checked.
            bool isEquipWeapon = false;
            if (weaponInfo.Id == GameDataMgr.playerData.equipWeaponID)
            {
                equipItems[i] = shopItem;
                isEquipWeapon = true;
            }
            shopItem.SetShopID(shopBuyInfo.Id);
            // An entry is locked when the player does not own the weapon yet.
            shopItem.SetWeapon(this, index++, weaponInfo.modelName, weaponInfo.Id, !GameDataMgr.playerData.possessWeapon.Contains(weaponInfo.Id), isEquipWeapon);
            
            SetCallback(shopItem, "ClickItem_Weapon");
            shopItem.name = shopBuyInfo.Id;
        }
        // Asks the UITable to lay the new children out again.
        tfLists[i].GetComponent<UITable>().repositionNow = true;
    }
    #endregion

    #region 캐릭터
    //! 캐릭터 로드
    void LoadItem_Character(int i)
    {
        int index = 0;
        foreach(string s in TableMgr.GetShopBuyInfos(BuyType.Character))
        {
            ShopBuyInfo shopBuyInfo = TableMgr.GetShopBuyInfo(BuyType.Character, s);
            ShopItem shopItem = CustomMathf.Instantiate<ShopItem>(baseItem, tfLists[i]);
            bool isCharacter = false;
            // Matches by the table's target id against the saved skin.
            if (shopBuyInfo.targetId == GameDataMgr.playerData.equipCharacterSkin)
            {
                equipItems[i] = shopItem;
                isCharacter = true;
            }
            shopItem.SetShopID(shopBuyInfo.Id);
            shopItem.SetCharacter(this, index++, shopBuyInfo.targetId, !GameDataMgr.playerData.possessCharacterSkin.Contains(shopBuyInfo.targetId), isCharacter);
            // Preview characters use the shared default animator.
            shopItem.tfCharacter.GetComponentInChildren<Animator>().runtimeAnimatorController = characterDefaultAnim;
            SetCallback(shopItem, "ClickItem_Character");
            
            // Dictionary.Add throws on a repeated target id, so each character may appear in the
            // shop table only once; UnlockCharacter looks entries up here.
            characterItems.Add(shopBuyInfo.targetId, shopItem);
            shopItem.name = shopBuyInfo.Id;
        }
        tfLists[i].GetComponent<UITable>().repositionNow = true;
    }
    #endregion

    #region 펫
    void LoadItem_Pet(int i)
    {
        int index = 0;
        foreach (string s in TableMgr.GetShopBuyInfos(BuyType.Pet))
        {
            ShopBuyInfo shopBuyInfo = TableMgr.GetShopBuyInfo(BuyType.Pet, s);
            ShopItem shopItem = CustomMathf.Instantiate<ShopItem>(baseItem, tfLists[i]);
            bool isEquipPet = false;
            // With no pet equipped, no entry matches and equipItems[2] stays null.
            if (shopBuyInfo.targetId == GameDataMgr.playerData.equipPet)
            {
                equipItems[i] = shopItem;
                isEquipPet = true;
            }
            shopItem.SetShopID(shopBuyInfo.Id);
            shopItem.SetPet(this, index++, shopBuyInfo.targetId, !GameDataMgr.playerData.possessPet.Contains(shopBuyInfo.targetId), isEquipPet);
            
            SetCallback(shopItem, "ClickItem_Pet");

            shopItem.name = shopBuyInfo.Id;
        }
        tfLists[i].GetComponent<UITable>().repositionNow = true;
    }
    #endregion

    #region 아이템
    void LoadItem_Item(int i)
    {
        int index = 0;
        foreach (string s in TableMgr.GetShopBuyInfos(BuyType.Item))
        {
            ShopBuyInfo shopBuyInfo = TableMgr.GetShopBuyInfo(BuyType.Item, s);
            ShopItemInfo itemInfo = TableMgr.GetItemInfo(EItemType.Shop, shopBuyInfo.targetId);
            ShopItem shopItem = CustomMathf.Instantiate<ShopItem>(baseItem, tfLists[i]);
            shopItem.SetShopID(shopBuyInfo.Id);
            shopItem.SetItem(this, index++, itemInfo.modelName, itemInfo.Id);
            SetCallback(shopItem, "ClickItem_Item");

            // The toggle component is switched off so a click does not flip it on its own;
            // ClickItem_Item and the purchase code set its state with toggle.Set.
            shopItem.toggle.enabled = false;
            
            // Position of this item in the saved selection, or -1 when it is not equipped; if the
            // id appears more than once, the last position wins.
            int selectedIndex = -1;
            for (int j = 0; j < GameDataMgr.playerData.selectItem.Count; j++)
            {
                if (itemInfo.Id == GameDataMgr.playerData.selectItem[j])
                {
                    selectedIndex = j;
                }
            }

            bool isSelected = selectedIndex != -1;
            shopItem.toggle.Set(isSelected);

            if (isSelected)
            {
                listSelectionItems.Add(shopItem);
                // Puts the model into the equip slot with the same number as its saved position.
                selectionItem.SetItem(itemInfo.modelName, selectedIndex);
            }

            shopItem.name = shopBuyInfo.Id;
        }
        tfLists[i].GetComponent<UITable>().repositionNow = true;
    }
    #endregion

    #region 스킬
    void LoadItem_Skill(int i)
    {
        int index = 0;
        foreach (string s in TableMgr.GetShopBuyInfos(BuyType.Skill))
        {
            ShopBuyInfo shopBuyInfo = TableMgr.GetShopBuyInfo(BuyType.Skill, s);
            SkillInfo skillInfo = TableMgr.GetSkillInfo(shopBuyInfo.targetId);
            ShopItem shopItem = CustomMathf.Instantiate<ShopItem>(baseItem, tfLists[i]);
            shopItem.SetShopID(shopBuyInfo.Id);
            shopItem.SetSkill(this, index++, skillInfo.modelName, skillInfo.Id);
            SetCallback(shopItem, "ClickItem_Skill");

            // Skills are matched by id against the saved skill list; every match is added and
            // shown.
            bool isSelected = GameDataMgr.playerData.selectSkills.Contains(skillInfo.Id);
            shopItem.toggle.Set(isSelected);
            if (isSelected)
            {
                listSelectionSkills.Add(shopItem);
                selectionSkill.SetSkill(skillInfo.modelName);
            }
            shopItem.name = shopBuyInfo.Id;
        }
        tfLists[i].GetComponent<UITable>().repositionNow = true;
    }
    #endregion
    #endregion

    #region LobbyMono
    /// <summary>
    /// Closing from the popup stack toggles the panel, which hides it because it is pushed only
    /// while open.
    /// </summary>
    public override void Close(Stack<LobbyMono> popupMono)
    {
        ClickShop();
    }
    #endregion

    /// <summary>
    /// Turns elapsed seconds into degrees: with delta 0.5 and y 0.1, the rotation gets 0.5 * 360 *
    /// 0.1 = 18 degrees about y.
    /// </summary>
    public void ApplyDelta(float delta)
    {
        delta *= 360f;
        objectRotationOffset *= Quaternion.Euler(rotationsPerSecond * delta);
    }

    #region 다른 UI 객체들에 마우스 클릭을 사용하지 않기 위한 작업
    /// <summary>
    /// Enables or disables every registered collider; when hiding an open shop it also saves where
    /// the camera should return.
    /// </summary>
    void ShopActive(bool isActive)
    {
        if (isActive == false && isShopShow == true)
        {
            // Lists without an equipped entry, or with none set, reset to index 0.
            int index = 0;
            if (currentList < 3)
            {
                ShopItem shopItem = equipItems[currentList];
                if (shopItem != null)
                {
                    shopItem.toggle.value = true;
                    index = shopItem.index;
                }
            }
            // Only the computed position is needed, so the camera is put back where it was and the
            // jump happens later in ShowMoveFinish.
            Vector3 beforePosition = tfDragCamera.localPosition;
            itemCameraResetPos = SetItemCameraPosition(index);
            tfDragCamera.localPosition = beforePosition;
        }

        for (int i = 0; i < listColliders.Count; i++)
        {
            listColliders[i].enabled = isActive;
        }
    }

    /// <summary>
    /// Centres the camera on an entry: index 0 gives x = 184 * -2 = -368 and index 5 gives x = 552,
    /// then the bounds clamp it.
    /// </summary>
    Vector3 SetItemCameraPosition(int index)
    {
        // A press and release followed by zero momentum leaves the camera with no drag motion that
        // could move it after the jump.
        draggableCamera.Press(true);
        draggableCamera.Press(false);
        draggableCamera.currentMomentum = Vector2.zero;
        tfDragCamera.localPosition = Vector3.right * itemInterval * (index - 2);
        // Clamps the position inside the drag bounds right away, so the returned value is the
        // clamped one.
        draggableCamera.ConstrainToBounds(true);
        return tfDragCamera.localPosition;
    }
    #endregion

    #region 클릭 메소드

    /// <summary>
    /// Charges the pending price and returns true only when the player cannot pay; on success the
    /// currency is already deducted.
    /// </summary>
    bool CheckGoods()
    {
        bool isGoodsLack = false;

        // Crystal prices take crystals; any other goods type is charged in gold.
        if (selectionInfo.goodsType == GoodsType.Crystal)
        {
            if (lobbyMian.Crystal >= selectionInfo.goodsValue)
            {
                lobbyMian.Crystal -= selectionInfo.goodsValue;
            }
            else 
            {
                isGoodsLack = true;
            }
        }
        else
        {
            if (lobbyMian.Gold >= selectionInfo.goodsValue)
            {
                lobbyMian.Gold -= selectionInfo.goodsValue;
            }
            else
            {
                isGoodsLack = true;
            }
        }

        // On a shortage a confirm popup opens; the first OK only arms isGaudeCashShop, and a
        // second OK hides the popup and opens the cash shop for the missing currency.
        if (isGoodsLack) {
            LobbyPopup.SetChoosePopup(TableMgr.LocalizeString("OI2A"),
                delegate { 
                    // 팝업에서 OK가 실행될 임시 콜백
                    if (!isGaudeCashShop) 
                    {
                        // OK 버튼 한번 누를 경우
                        isGaudeCashShop = true;
                    }
                    else
                    {
                        // 강제로 캐쉬샵 이동
                        LobbyPopup.Hide();

                        // Chooses which cash shop page to open from the currency that was short.
                        if (selectionInfo.goodsType == GoodsType.Crystal)
                        {
                            lobbyMian.ClickCashCrystal();
                        }
                        else 
                        {
                            lobbyMian.ClickCashGold();
                        }

                        isGaudeCashShop = false;
                    }
                }, 
                delegate {
                    // 팝업에서 CANECL 실행될 임시 콜백
                    LobbyPopup.Hide(); 
                    // Cancel disarms the flag, so the next shortage again needs two OKs.
                    isGaudeCashShop = false;
                });
        }

        return isGoodsLack;
    }

    //! 리스트의 상태를 초기값 상태로 바꾸기 위한 작업(아이템 선택하지않은 상태로 리스트 전환했을 경우)
    void ResetTepList()
    {
        // Pet list: with no pet equipped and a pet entry picked, that entry is unchecked, allowing
        // none for a moment because the group normally keeps one checked.
        if (currentList == 2)
        {
            if (equipItems[2] == null && selectionInfo.shopItem != null && GameDataMgr.playerData.equipPet == string.Empty)
            {
                selectionInfo.shopItem.toggle.optionCanBeNone = true;
                selectionInfo.shopItem.toggle.value = false;
                selectionInfo.shopItem.toggle.optionCanBeNone = false;
            }
        }
        //! 아이템 탭
        else if (currentList == 3)
        {
            // Item list: the picked but unbought entry is unchecked and every equipped item is
            // checked again.
            if (currentTapSelectionCheck[3] != null)
            {
                currentTapSelectionCheck[3].toggle.Set(false);
                currentTapSelectionCheck[3] = null;
                
                for (int i = 0; i < listSelectionItems.Count; i++)
                {
                    listSelectionItems[i].toggle.Set(true);
                }
            }
        }
            //! 스킬 탭
        else if (currentList == 4)
        {
            if (currentTapSelectionCheck[4] != null)
            {
                currentTapSelectionCheck[4].toggle.Set(false);
                currentTapSelectionCheck[4] = null;

                for (int i = 0; i < listSelectionSkills.Count; i++)
                {
                    listSelectionSkills[i].toggle.Set(true);
                }
            }
        }

        // Afterwards no list keeps a tentative pick.
        for (int i = 0; i < currentTapSelectionCheck.Count; i++)
        {
            currentTapSelectionCheck[i] = null;
        }
    }

    //! 리스트 탭 클릭
    public void ClickListTap(UIToggle toggle)
    {
        // Toggle groups report the unchecked toggle as well, so only the newly checked tab
        // continues.
        if (toggle.value == false) return;
        int listIndex = 0;

        // The tab is found by its object name; any name other than the four below opens the skill
        // list.
        if (toggle.name == "Gun")
        {
            listIndex = 0;
        }
        else if (toggle.name == "Character")
        {
            listIndex = 1;
        }
        else if (toggle.name == "Pet")
        {
            listIndex = 2;
        }
        else if (toggle.name == "Item")
        {
            listIndex = 3;
        }
        else
        {
            listIndex = 4;
        }

        if (currentList == listIndex) return;

        // A running spring on the camera is removed so it cannot pull the camera away after the
        // jump below.
        SpringPosition springPosition = tfDragCamera.GetComponent<SpringPosition>();
        if (springPosition != null) Destroy(springPosition);

        // Must run before currentList changes, because it cleans up the list being left.
        ResetTepList();

        objectRotationOffset = Quaternion.identity;
        NGUITools.SetActive(tfLists[currentList].gameObject, false);
        currentList = listIndex;
        NGUITools.SetActive(tfLists[currentList].gameObject, true);
        int index = 0;
        // Weapon, character and pet tabs open on their equipped entry, checking it; the others
        // open at index 0.
        if (currentList < 3)
        {
            ShopItem shopItem = equipItems[currentList];
            if (shopItem != null)
            {
                shopItem.toggle.value = true;
                index = shopItem.index;
            }
        }
        SetItemCameraPosition(index);
        // A purchase picked in the old list cannot carry over to the new one.
        selectionInfo.shopItem = null;
        shopTopGroup.HideAll();
    }

    //! 아이템 샵 메인메뉴로 가기
    public void ClickShop()
    {
        // Ignored while the 0.3 second slide is running; ShowMoveFinish clears the flag.
        if (isShowMove) return;

        if (isShopShow)
        {
            ShopActive(false);
            shopTopGroup.HideAll();
        }
        else
        {
            // Opening pushes this panel so the popup stack's close calls ClickShop again.
            lobbyMian.popupMono.Push(this);            
        }

        // The lobby is told the state before it flips.
        lobbyMian.ClickShop(isShopShow);

        isShopShow = !isShopShow;
        // Opening moves the panel up by 200 and the tab column right by 210; closing reverses both
        // moves.
        TweenPosition tween = TweenPosition.Begin(gameObject, 0.3f, myTransform.localPosition + Vector3.down * (isShopShow ? -showListValue : showListValue));
        tween.from = myTransform.localPosition;
        tween.method = UITweener.Method.EaseInOut;
        tween = TweenPosition.Begin(tfItemListTap.gameObject, 0.3f, tfItemListTap.localPosition + Vector3.left * (isShopShow ? -showTapValue : showTapValue));
        tween.method = UITweener.Method.EaseInOut;
        isShowMove = true;
    }

    //! 아이템 샵 셋팅 완료되면 
    public void ShowMoveFinish()
    {
        // Finishes a slide: an opened shop takes clicks again; a closed one leaves the popup
        // stack, drops tentative picks and returns the camera.
        if (isShopShow)
        {
            ShopActive(true);
        }
        else
        {
            lobbyMian.popupMono.Pop();
            ResetTepList();
            selectionInfo.shopItem = null;
            // Uses the position saved by ShopActive when the close began.
            tfDragCamera.localPosition = itemCameraResetPos;
        }
        isShowMove = false;
    }

    //! 아이템 구매하기
    public void ClickItemBuy()
    {
        // 무기, 캐릭터, 펫은 매니저나 필요충분조건이 부족함으로 바로 BuyAccept콜백 호출함. 그리고 바로 구매가 됨.
        if (selectionInfo.itemType == ShopModel.Weapon 
            || selectionInfo.itemType == ShopModel.Character 
            || selectionInfo.itemType == ShopModel.Pet)
        {
            // Weapons, characters and pets go straight to ClickBuyAccept, which does its own
            // charge.
            ClickBuyAccept();
            return;
        }

        // Item and skill purchases are charged here; nothing changes when the player cannot pay.
        if (CheckGoods() == true) return;

        if (selectionInfo.itemType == ShopModel.Item)
        {
            // 1. 아이템 장착 설정
            listSelectionItems.Add(currentTapSelectionCheck[3]);

            // At most three items are equipped; a fourth pushes out the oldest and refunds its
            // price in gold, so A, B, C plus D leaves B, C, D.
            if (listSelectionItems.Count > 3)
            {
                ShopBuyInfo shopBuyInfo = TableMgr.GetShopBuyInfo(BuyType.Item, listSelectionItems[0].value);
                lobbyMian.Gold += (int)shopBuyInfo.value;
                listSelectionItems[0].toggle.Set(false);
                listSelectionItems.RemoveAt(0);
            }

            // The saved selection is rebuilt in list order, so the slot number equals the position
            // in listSelectionItems.
            GameDataMgr.playerData.selectItem.Clear();

            for (int i = 0; i < 3; i++)
            {
                if (listSelectionItems.Count > i)
                {
                    selectionItem.RemoveItem(i);
                    selectionItem.SetItem(TableMgr.GetItemInfo(EItemType.Shop, listSelectionItems[i].value).modelName, i);
                    GameDataMgr.playerData.selectItem.Add(listSelectionItems[i].value);

                }
            }
            // Clearing the pick lets the click below pass the "not the current pick" check again.
            currentTapSelectionCheck[3] = null;

            StartEquipAlarm(EquipAlarmItemObject(selectionItem.transform.localPosition, "item"));
        }
        else if (selectionInfo.itemType == ShopModel.Skill)
        {
            listSelectionSkills.Add(currentTapSelectionCheck[4]);

            // Only one skill is equipped; the older one is refunded in gold and removed, leaving
            // the new one at index 0.
            if (listSelectionSkills.Count > 1)
            {
                ShopBuyInfo shopBuyInfo = TableMgr.GetShopBuyInfo(BuyType.Skill, listSelectionSkills[0].value);
                lobbyMian.Gold += (int)shopBuyInfo.value;
                listSelectionSkills.RemoveAt(0);
                selectionSkill.SetSkill(TableMgr.GetSkillInfo(listSelectionSkills[0].value).modelName);

            }
            else
            {
                selectionSkill.SetSkill(TableMgr.GetSkillInfo(listSelectionSkills[0].value).modelName);
            }

            GameDataMgr.playerData.selectSkills.Clear();
            GameDataMgr.playerData.selectSkills.Add(listSelectionSkills[0].value);

            currentTapSelectionCheck[4] = null;
            
            StartEquipAlarm(EquipAlarmItemObject(selectionSkill.transform.localPosition, "skill"));
        }


        // Re-runs the entry's click handler so the top bar shows the now equipped state.
        EventDelegate.Execute(selectionInfo.shopItem.button.onClick);
        NGUITools.PlaySound(ResourceMgr.GetSound("Ui_shop_buy"));
    }

    //! 구매 하기 클릭
    public void ClickBuyAccept()
    {
        // Closes a confirm popup if one was open, then charges.
        LobbyPopup.Hide();

        if (CheckGoods() == true) return;
        string shopBuyId = string.Empty;

        if (selectionInfo.itemType == ShopModel.Weapon)
        {
            ShopBuyInfo shopBuyInfo = TableMgr.GetShopBuyInfo(BuyType.Weapon, selectionInfo.shopItem.value);
            WeaponInfo weaponInfo = TableMgr.GetWeaponInfo(shopBuyInfo.targetId);
            // The reported id is the weapon's model name without its prefix.
            shopBuyId = weaponInfo.modelName.Replace("Weapon_", string.Empty);

            // Records ownership and unlocks the entry; clearing the pick makes the click below
            // equip it through the unlocked branch.
            GameDataMgr.AddItem(selectionInfo.itemType, selectionInfo.shopItem.value);
            selectionInfo.shopItem.SetLock(false);
            currentTapSelectionCheck[0] = null;
        }
        else if (selectionInfo.itemType == ShopModel.Character)
        {
            ShopBuyInfo shopBuyInfo = TableMgr.GetShopBuyInfo(BuyType.Character, selectionInfo.shopItem.value);
            shopBuyId = shopBuyInfo.targetId;

            GameDataMgr.AddItem(selectionInfo.itemType, selectionInfo.shopItem.value);
            selectionInfo.shopItem.SetLock(false);
            currentTapSelectionCheck[1] = null;

            // A bought character is also shown in the random machine, which is pushed on the popup
            // stack so it can be closed.
            lobbyMian.randomMachine.SetActive(true);
            RandomMachine randomMachine = lobbyMian.randomMachine.GetComponent<RandomMachine>();
            randomMachine.ShowResult(selectionInfo.shopItem.value);

            lobbyMian.popupMono.Push(randomMachine);
        }
        else if (selectionInfo.itemType == ShopModel.Pet)
        {
            ShopBuyInfo shopBuyInfo = TableMgr.GetShopBuyInfo(BuyType.Pet, selectionInfo.shopItem.value);
            shopBuyId = shopBuyInfo.targetId;

            GameDataMgr.AddItem(selectionInfo.itemType, selectionInfo.shopItem.value);
            selectionInfo.shopItem.SetLock(false);
            currentTapSelectionCheck[2] = null;
        }

        // Logs an analytics event with the type, id and price of the purchase.
        FacebookManager.Instance.LogAppEventBuyItem("BuyItem", selectionInfo.itemType.ToString(), shopBuyId, selectionInfo.goodsValue);
        EventDelegate.Execute(selectionInfo.shopItem.button.onClick);
        NGUITools.PlaySound(ResourceMgr.GetSound("Ui_shop_buy"));
    }

    //캐릭터 잠금해제
    public bool UnlockCharacter(string id)
    {
        if (characterItems[id].isLock == true)
        {
            characterItems[id].SetLock(false);
            GameDataMgr.AddItem(ShopModel.Character, id);
            return true;
        }

        return false;
    }

    //! 구매 취소 클릭
    public void ClickBuyCancel()
    {
        // Only the item and skill lists can cancel; other lists just play the sound.
        if (currentList == 3)
        {
            // Removes the picked item from the equipped list and returns the stored price in gold.
            listSelectionItems.Remove(currentTapSelectionCheck[3]);
            lobbyMian.Gold += selectionInfo.goodsValue;
            GameDataMgr.playerData.selectItem.Clear();
            // Slots with an item get it again in list order; the rest are emptied.
            for (int i = 0; i < 3; i++)
            {
                if (listSelectionItems.Count > i)
                {
                    selectionItem.SetItem(TableMgr.GetItemInfo(EItemType.Shop, listSelectionItems[i].value).modelName, i);
                    GameDataMgr.playerData.selectItem.Add(listSelectionItems[i].value);
                }
                else
                {
                    selectionItem.RemoveItem(i);
                }
            }
            ShopItem tempShopItem = currentTapSelectionCheck[3];
            currentTapSelectionCheck[3] = null;
            // The pick is cleared before the click is replayed, so the handler treats it as a
            // fresh selection.
            EventDelegate.Execute(tempShopItem.button.onClick);

            SetEquipAlarmItemObject(selectionItem.transform.localPosition, TableMgr.GetItemInfo(EItemType.Shop, currentTapSelectionCheck[3].value).modelName, "item", true);

            StartEquipAlarm(CancelEquipAlarmItemObject(selectionItem.transform.localPosition, "item"));
        }
        else if (currentList == 4)
        {
            // Skills have a single slot, so cancel empties it and the saved skill list.
            listSelectionSkills.Remove(currentTapSelectionCheck[4]);
            lobbyMian.Gold += selectionInfo.goodsValue;
            GameDataMgr.playerData.selectSkills.Clear();

            selectionSkill.RemoveSkill();

            ShopItem tempShopItem = currentTapSelectionCheck[4];
            currentTapSelectionCheck[4] = null;

            EventDelegate.Execute(tempShopItem.button.onClick);

            SetEquipAlarmItemObject(selectionSkill.transform.localPosition, TableMgr.GetSkillInfo(currentTapSelectionCheck[4].value).modelName, "skill", true);

            StartEquipAlarm(CancelEquipAlarmItemObject(selectionSkill.transform.localPosition, "skill"));
        }

        NGUITools.PlaySound(ResourceMgr.GetSound("Ui_cancel"));
    }

    //! 아이템 클릭
    //! 총
    public void ClickItem_Weapon(ShopItem item)
    {
        // Acts only when this entry became checked and differs from the current pick, so a
        // repeated click changes nothing but the text.
        if (item.toggle.value && currentTapSelectionCheck[0] != item)
        {
            // A locked weapon becomes the pending purchase and the top bar shows its price.
            if (item.isLock)
            {
                ShopBuyInfo shopBuyInfo = TableMgr.GetShopBuyInfo(BuyType.Weapon, item.value);
                selectionInfo = new SelectionInfo()
                {
                    shopItem = item,
                    itemType = ShopModel.Weapon,
                    goodsType = shopBuyInfo.goodsType,
                    goodsValue = (int)shopBuyInfo.value
                };
                shopTopGroup.ShowButton(shopBuyInfo.goodsType, shopBuyInfo.value.ToString());
            }
            else
            {
                // An owned weapon is equipped at once, unless it already is.
                if (GameDataMgr.playerData.equipWeaponID != item.value)
                {
                    SingletonMonoBehaviour<PlayerMgr>.Instance.SetWeapon(item.value);

                    GameDataMgr.playerData.equipWeaponID = item.value;
                    equipItems[0] = item;
                }
                shopTopGroup.HideButton();
            }

            currentTapSelectionCheck[0] = item;
        }

        // The explanation text is shown on every click, whatever the toggle state.
        ShopBuyInfo shopData = TableMgr.GetShopBuyInfo(BuyType.Weapon, item.value);
        
        if (shopData.expId != string.Empty)
        {
            shopTopGroup.ShowExplanation(TableMgr.LocalizeString(shopData.expId));
        }
    }

    //! 캐릭터
    public void ClickItem_Character(ShopItem item)
    {
        // Stays null unless a locked character was picked; that decides between the ability text
        // and hiding the top bar below.
        ShopBuyInfo shopBuyInfo = null;
        
        if (item.toggle.value && currentTapSelectionCheck[1] != item)
        {
            if (item.isLock)
            {
                shopBuyInfo = TableMgr.GetShopBuyInfo(BuyType.Character, item.value);
                selectionInfo = new SelectionInfo()
                {
                    shopItem = item,
                    itemType = ShopModel.Character,
                    goodsType = shopBuyInfo.goodsType,
                    goodsValue = (int)shopBuyInfo.value
                };
                shopTopGroup.ShowButton(shopBuyInfo.goodsType, shopBuyInfo.value.ToString());
            }
            else
            {
                if (GameDataMgr.playerData.equipCharacterSkin != item.value)
                {
                    // Recreating the character drops the held weapon, so the saved weapon is put
                    // back.
                    SingletonMonoBehaviour<PlayerMgr>.Instance.CreateCharcter(item.value, true);
                    SingletonMonoBehaviour<PlayerMgr>.Instance.SetWeapon(GameDataMgr.playerData.equipWeaponID);
                    GameDataMgr.playerData.equipCharacterSkin = item.value;
                    equipItems[1] = item;
                }
                shopTopGroup.HideButton();
            }

            currentTapSelectionCheck[1] = item;

        }

        // Shows the ability text followed by its value line, formatted with the ability
        // probability.
        if (shopBuyInfo != null)
        {
            AbilityInfo abilityInfo = TableMgr.GetAbilityInfo(shopBuyInfo.skillid);
            if (abilityInfo.expId != string.Empty)
            {
                shopTopGroup.ShowExplanation(TableMgr.LocalizeString(abilityInfo.expId) + "\n" + string.Format(TableMgr.LocalizeString(abilityInfo.valueExpId), abilityInfo.probability.ToString()));
            }
        }
        else
        {
            shopTopGroup.HideAll();
        }


    }
    //! 캐릭터 펫
    public void ClickItem_Pet(ShopItem item)
    {
        // Same flow as weapons: locked pets become the pending purchase, owned ones are equipped.
        if (item.toggle.value && currentTapSelectionCheck[2] != item)
        {
            ShopBuyInfo shopBuyInfo;
            if (item.isLock)
            {
                shopBuyInfo = TableMgr.GetShopBuyInfo(BuyType.Pet, item.value);
                selectionInfo = new SelectionInfo()
                {
                    shopItem = item,
                    itemType = ShopModel.Pet,
                    goodsType = shopBuyInfo.goodsType,
                    goodsValue = (int)shopBuyInfo.value
                };
                shopTopGroup.ShowButton(shopBuyInfo.goodsType, shopBuyInfo.value.ToString());
            }
            else
            {
                if (GameDataMgr.playerData.equipPet != item.value)
                {
                    SingletonMonoBehaviour<PlayerMgr>.Instance.CreatePet(item.value, true);
                    GameDataMgr.playerData.equipPet = item.value;
                    equipItems[2] = item;
                }
                shopTopGroup.HideButton();
            }

            currentTapSelectionCheck[2] = item;

        }

        ShopBuyInfo data = TableMgr.GetShopBuyInfo(BuyType.Pet, item.value);
        if (data.expId != string.Empty)
        {
            shopTopGroup.ShowExplanation(TableMgr.LocalizeString(data.expId));
        }
    }

    //! 아이템 
    public void ClickItem_Item(ShopItem item)
    {
        // Item toggles are disabled, so only the pick itself is compared here.
        if (currentTapSelectionCheck[3] != item)
        {
            // The previous pick is unchecked unless it is one of the equipped items.
            if (currentTapSelectionCheck[3] != null && !listSelectionItems.Contains(currentTapSelectionCheck[3]))
            {
                currentTapSelectionCheck[3].toggle.Set(false);
            }

            ShopBuyInfo shopBuyInfo = TableMgr.GetShopBuyInfo(BuyType.Item, item.value);

            // Items are always priced in gold here, whatever goods type the table row has.
            selectionInfo = new SelectionInfo()
            {
                shopItem = item,
                itemType = ShopModel.Item,
                goodsType = GoodsType.Gold,
                goodsValue = (int)shopBuyInfo.value
            };


            // Unequipped items show the buy button with their price; equipped ones show it without
            // a price.
            if (!listSelectionItems.Contains(item))
            {
                item.toggle.Set(true);
                shopTopGroup.ShowButton(GoodsType.Gold, shopBuyInfo.value.ToString());
            }
            else
            {
                shopTopGroup.ShowButton(GoodsType.None, string.Empty);
            }
            currentTapSelectionCheck[3] = item;
        }
        ShopBuyInfo data = TableMgr.GetShopBuyInfo(BuyType.Item, item.value);
        if (data.expId != string.Empty)
        {
            shopTopGroup.ShowExplanation(TableMgr.LocalizeString(data.expId) + "\n" + TableMgr.LocalizeString("shAR"));
        }

        // Prepares the alarm model at the clicked entry on every click, ready for a purchase.
        SetEquipAlarmItemObject(item.gameObject.transform.position, TableMgr.GetItemInfo(EItemType.Shop, item.value).modelName, "item");
    }

    //! 스킬
    public void ClickItem_Skill(ShopItem item)
    {
        // Same flow as ClickItem_Item, except skill toggles are enabled and the previous pick is
        // not unchecked here.
        if (currentTapSelectionCheck[4] != item)
        {
            ShopBuyInfo shopBuyInfo = TableMgr.GetShopBuyInfo(BuyType.Skill, item.value);
            selectionInfo = new SelectionInfo()
            {
                shopItem = item,
                itemType = ShopModel.Skill,
                goodsType = GoodsType.Gold,
                goodsValue = (int)shopBuyInfo.value
            };

            if (!listSelectionSkills.Contains(item))
            {
                item.toggle.Set(true);
                shopTopGroup.ShowButton(GoodsType.Gold, shopBuyInfo.value.ToString());
            }
            else
            {
                shopTopGroup.ShowButton(GoodsType.None, string.Empty);
            }
            currentTapSelectionCheck[4] = item;
        }

        ShopBuyInfo data = TableMgr.GetShopBuyInfo(BuyType.Skill, item.value);
        if (data.expId != string.Empty)
        {
            shopTopGroup.ShowExplanation(TableMgr.LocalizeString(data.expId) + "\n" + TableMgr.LocalizeString("shAR"));
        }

        SetEquipAlarmItemObject(item.gameObject.transform.position, TableMgr.GetSkillInfo(item.value).modelName, "skill");
    }

    // LobbyMain 1번 위치 메뉴 누를 경우
    public void OnClickMainLobbySlot(string type)
    {
        if (isShowMove) return;

        if (isShopShow)
        {
            ShopActive(false);
            shopTopGroup.HideAll();
        }
        else
        {
            lobbyMian.popupMono.Push(this);
        }

        lobbyMian.ClickShop(isShopShow);

        isShopShow = !isShopShow;
        TweenPosition tween = TweenPosition.Begin(gameObject, 0.3f, myTransform.localPosition + Vector3.down * (isShopShow ? -showListValue : showListValue));
        tween.from = myTransform.localPosition;
        tween.method = UITweener.Method.EaseInOut;
        tween = TweenPosition.Begin(tfItemListTap.gameObject, 0.3f, tfItemListTap.localPosition + Vector3.left * (isShopShow ? -showTapValue : showTapValue));
        tween.method = UITweener.Method.EaseInOut;
        isShowMove = true;

        // The tab switch waits for the opening slide, which lasts 0.3 seconds.
        if (isShopShow)
            StartCoroutine(GoDirectMenu(type));
    }

    /// <summary>
    /// Checks the tab toggle, then calls ClickListTap; other type values change nothing.
    /// </summary>
    IEnumerator GoDirectMenu(string type)
    {
        yield return new WaitForSeconds(0.3f);

        if (type == "item")
        {
            itemShopButton.value = true;
            ClickListTap(itemShopButton);
        }
        else if (type == "skill")
        {
            skillShopButton.value = true;
            ClickListTap(skillShopButton);
        }
    }

    /// <summary>
    /// Positions the alarm and shows the preview model named modelName, creating it under
    /// equipAlarmItemModel on first use.
    /// </summary>
    void SetEquipAlarmItemObject(Vector3 position, string modelName, string type, bool isLocalPosition = false)
    {
        if (isLocalPosition == false)
        {
            // World mode puts the alarm at the entry, then keeps only its local x, and saves that
            // as the cancel animation's end.
            equipAlarmItemObject.transform.position = position;
            equipAlarmItemObject.transform.localPosition = new Vector3(equipAlarmItemObject.transform.localPosition.x, 0f, 0f);
            canCancelEquipAlarmItemToPosition = equipAlarmItemObject.transform.localPosition;
        }
        else
        {
            // Local mode lifts a slot position by -(anchor y) - (panel y): an anchor at -300 and a
            // panel at -200 give 300 + 200 = 500.
            float correctionValueY = buttomAnchor.localPosition.y * -1f - this.gameObject.transform.localPosition.y;
            equipAlarmItemObject.transform.localPosition = new Vector3(position.x, position.y + correctionValueY, 0f);
        }

        bool isSameModel = false;

        if (equipAlarmItemModel.childCount != 0)
        {
            // Every cached model is hidden; one whose name contains modelName is shown again.
            for (int i = 0; i < equipAlarmItemModel.childCount; i++)
            {
                equipAlarmItemModel.GetChild(i).gameObject.SetActive(false);
                
                if (equipAlarmItemModel.GetChild(i).gameObject.name.Contains(modelName))
                {
                    isSameModel = true;
                    equipAlarmItemModel.GetChild(i).gameObject.SetActive(true);
                }
            }
        }

        if (isSameModel == false)
        {
            Transform model = null;
            if (type == "item")
            {
                // Items and skills load from different model sources; any other type creates
                // nothing.
                model = CustomMathf.Instantiate<Transform>(ResourceMgr.GetShopItem(modelName), equipAlarmItemModel);
            }
            else if (type == "skill")
            {
                model = CustomMathf.Instantiate<Transform>(ResourceMgr.GetSkillShopModel(modelName), equipAlarmItemModel);
            }

            if (model != null)
            {
                foreach (MeshRenderer mr in model.GetComponentsInChildren<MeshRenderer>())
                {
                    // Every mesh gets the shop model shader.
                    mr.material.shader = Shader.Find("CubeZWar/CubeZ ShopModel");
                }

                // The first child carries the display offset: the model is shifted back by its
                // position and takes its rotation and scale, so each model needs one child.
                Transform adjustmentModelTransform = model.GetChild(0);
                model.localPosition -= adjustmentModelTransform.localPosition;
                model.eulerAngles = adjustmentModelTransform.eulerAngles;
                model.localScale = adjustmentModelTransform.localScale;

            }
        }

        // The position tween starts from wherever the alarm now sits.
        equipAlarmItemObject.transform.GetComponent<TweenPosition>().from = equipAlarmItemObject.transform.localPosition;
    }

    /// <summary>
    /// Stops the running equip or cancel alarm, then starts the given one.
    /// </summary>
    void StartEquipAlarm(IEnumerator alarm)
    {
        if (equipAlarmRoutine != null) StopCoroutine(equipAlarmRoutine);
        equipAlarmRoutine = alarm;
        StartCoroutine(alarm);
    }

    /// <summary>
    /// Flies the alarm from its start to an equip slot while it fades from 1 to 0 and shrinks from
    /// full size to zero, then hides it.
    /// </summary>
    IEnumerator EquipAlarmItemObject(Vector3 toPosition, string type)
    {
        float correctionValue = 0f;
        // Item slots aim 100 units further left than skill slots.
        if (type == "item") correctionValue = 100f;

        equipAlarmItemObject.transform.GetComponent<TweenPosition>().enabled = true;
        float correctionValueY = buttomAnchor.localPosition.y * -1f - this.gameObject.transform.localPosition.y;
        equipAlarmItemObject.transform.GetComponent<TweenPosition>().to = new Vector3(toPosition.x - correctionValue, toPosition.y + correctionValueY, 0f);

        equipAlarmItemObject.transform.GetComponent<TweenAlpha>().enabled = true;
        equipAlarmItemObject.transform.GetComponent<TweenAlpha>().from = 1f;
        equipAlarmItemObject.transform.GetComponent<TweenAlpha>().to = 0f;


        equipAlarmItemObject.transform.GetComponent<TweenScale>().enabled = true;
        equipAlarmItemObject.transform.GetComponent<TweenScale>().from = Vector3.one;
        equipAlarmItemObject.transform.GetComponent<TweenScale>().to = Vector3.zero;

        if (equipAlarmItemObject.activeInHierarchy == false)
        {
            equipAlarmItemObject.SetActive(true);
        }

        // Restarts the tweens forward from their start values.
        UIHelper.ResetForwardTweener(equipAlarmItemObject, true);
        // The alarm stays up for the fade duration, so the fade tween sets how long it lasts.
        yield return new WaitForSeconds(equipAlarmItemObject.transform.GetComponent<TweenAlpha>().duration);

        equipAlarmItemObject.SetActive(false);
    }

    /// <summary>
    /// Reverse of the equip alarm: starts at the slot and flies back to the saved click position,
    /// growing from zero to full size while fading out.
    /// </summary>
    IEnumerator CancelEquipAlarmItemObject(Vector3 toPosition, string type)
    {
        float correctionValue = 0f;
        if (type == "item") correctionValue = 100f;

        equipAlarmItemObject.transform.GetComponent<TweenPosition>().enabled = true;

        equipAlarmItemObject.transform.GetComponent<TweenPosition>().enabled = true;
        float correctionValueY = buttomAnchor.localPosition.y * -1f - this.gameObject.transform.localPosition.y;
        equipAlarmItemObject.transform.GetComponent<TweenPosition>().from = new Vector3(toPosition.x - correctionValue, toPosition.y + correctionValueY, 0f);
        
        // Uses the spot saved by the last world-mode SetEquipAlarmItemObject call.
        equipAlarmItemObject.transform.GetComponent<TweenPosition>().to = canCancelEquipAlarmItemToPosition;

        equipAlarmItemObject.transform.GetComponent<TweenAlpha>().enabled = true;
        equipAlarmItemObject.transform.GetComponent<TweenAlpha>().from = 1f;
        equipAlarmItemObject.transform.GetComponent<TweenAlpha>().to = 0f;


        equipAlarmItemObject.transform.GetComponent<TweenScale>().enabled = true;
        equipAlarmItemObject.transform.GetComponent<TweenScale>().from = Vector3.zero;
        equipAlarmItemObject.transform.GetComponent<TweenScale>().to = Vector3.one;

        if (equipAlarmItemObject.activeInHierarchy == false)
        {
            equipAlarmItemObject.SetActive(true);
        }

        UIHelper.ResetForwardTweener(equipAlarmItemObject, true);
        yield return new WaitForSeconds(equipAlarmItemObject.transform.GetComponent<TweenAlpha>().duration);

        equipAlarmItemObject.SetActive(false);
    }

    #endregion

    /// <summary>
    /// Pending purchase: the entry, its kind, currency and price; a struct field, so the shop's own
    /// copy is changed in place.
    /// </summary>
    struct SelectionInfo
    {
        public ShopItem shopItem;
        public ShopModel itemType;
        public GoodsType goodsType;
        public int goodsValue;
    }
}
