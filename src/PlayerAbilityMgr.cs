/*
 * Runs the in-run leveling loop: kills add experience, Update spends it one level at a time, and
 * each level opens a pick of weighted random abilities, one per case slot, whose choice raises
 * that ability's level on the player or pet. Start builds the ability pool from the equipped
 * weapon, character, pet and first selected skill. It then either restores a saved run or starts a
 * new one with shop items applied. isPause gates leveling while a pick is pending, and Show and
 * Hide ease the time scale to and from zero around the pick panel. SaveData writes level, health,
 * experience, time, pending picks and ability levels, which Start reads back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAbilityMgr : SingletonMonoBehaviour<PlayerAbilityMgr>
{
    /// <summary>
    /// Choice slots of the pick panel; slot i shows listShowCase[i] and is clicked through
    /// OnClickCase(i+1). The slot count caps how many abilities one pick offers.
    /// </summary>
    public UIAbilityCase[] caseAbilitys;
    public ContinueGameCount continueGameCount;

    private Animation anim;

    private PlayerCharacter playerCharacter;
    private PetAI pet;

    /// <summary>
    /// Time.time from which play time is counted; a restored run sets it in the past so playTime
    /// resumes at the saved value.
    /// </summary>
    private float startTime;
    /// <summary>
    /// True from when Show fills the slots until a pick starts Hide; it guards both coroutines and
    /// SelectionCase, and decides whether SaveData stores pending choices.
    /// </summary>
    private bool isSelectShow = false;
    public bool bSetLevel = false;

    // 확률 리스트
    private Dictionary<string, int> abilityRandomList = new Dictionary<string, int>();
    /// <summary>
    /// Every ability gathered in Start, keyed by its Id, maxed ones included, with its current
    /// level; abilityRandomList keeps the weights of only those that can still be raised.
    /// </summary>
    private Dictionary<string, AbilityBind> dicAbility = new Dictionary<string, AbilityBind>();
    /// <summary>
    /// Ids shown in the current pick, in slot order, so a click index maps straight to an Id;
    /// cleared after each pick.
    /// </summary>
    private List<string> listShowCase = new List<string>();
    /// <summary>
    /// Experience needed per level: level n needs LevelExp[n - 1], and levels past the end reuse
    /// the last entry.
    /// </summary>
    public List<int> LevelExp = new List<int>();

    /// <summary>
    /// Makes CharacterAbility apply at most once per instance.
    /// </summary>
    private bool bIsSetCharacterLevel = false;
	

	#region Properties

    public int currecntExp
    {
        get;
        private set;
    }

    public int currentLevel
    {
        get;
        private set;
    }

    public float ExpPercent
    {
        get { return (float)currecntExp / (float)nextLevelExp; }
    }

    public float playTime
    {
        get;
        private set;
    }

    public bool isPause
    {
        get;
        private set;
    }

    private int nextLevelExp
    {
        // Level 1 reads index 0; with 5 entries, level 9 reads index 4. An empty list leaves no
        // valid index and the lookup throws.
        get { return LevelExp[Mathf.Clamp(currentLevel - 1, 0, LevelExp.Count - 1)]; }
    }

    #endregion

    #region MonoBehaviour

    void Awake()
    {
        // Set here, not on the first Instance read: EnemyDead gives experience only while _instance is set.
        _instance = this;
        GetComponent<UIPanel>().alpha = 1.0f;

        anim = GetComponent<Animation>();

        currecntExp = 0;
        currentLevel = 1;
        playTime = 0.0f;
        // Leveling stays blocked until Start finishes setting up the run.
        isPause = true;
    }

    IEnumerator Start()
    {
        UIFadeInOut.TouchLock(true);
        playerCharacter = SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter;
        pet = SingletonMonoBehaviour<PlayerMgr>.Instance.pet;

        //플레이어 무기별 진화 확률 설정
        WeaponInfo wInfo = TableMgr.GetWeaponInfo(GameDataMgr.playerData.equipWeaponID);
        // Only abilities with more than one level value and a positive weight enter the pool; the
        // same filter is used for every source below.
        for (int i = 0; i < wInfo.PublicAbility.Length; ++i)
        {
            AbilityValue aValue = TableMgr.GetAbilityValue(wInfo.PublicAbility[i]);
            AbilityInfo aInfo = TableMgr.GetAbilityInfo(aValue.infoId);
            if (aValue.levelValue.Length > 1 && aInfo.probability > 0)
            {
                // Both dictionaries use Add, so an ability Id listed by two sources throws
                // ArgumentException and stops Start.
                dicAbility.Add(aInfo.Id, new AbilityBind(aInfo, aValue));
                abilityRandomList.Add(aInfo.Id, aInfo.probability);
            }
        }

        //캐릭터 기본 진화 확률 설정
        CCharacterInfo cInfo = TableMgr.GetCharacterInfo(GameDataMgr.playerData.equipCharacterID);
        for (int i = 0; i < cInfo.PublicAbility.Length; ++i)
        {
            AbilityValue aValue = TableMgr.GetAbilityValue(cInfo.PublicAbility[i]);
            AbilityInfo aInfo = TableMgr.GetAbilityInfo(aValue.infoId);
            if (aValue.levelValue.Length > 1 && aInfo.probability > 0)
            {
                dicAbility.Add(aInfo.Id, new AbilityBind(aInfo, aValue));
                abilityRandomList.Add(aInfo.Id, aInfo.probability);
            }
        }

        //펫 기본 진화 확률 설정
        if (null != SingletonMonoBehaviour<PlayerMgr>.Instance.pet)
        {
            PetInfo pInfo = TableMgr.GetPetInfo(SingletonMonoBehaviour<PlayerMgr>.Instance.pet.targetTypeId);
            for (int i = 0; i < pInfo.PublicAbility.Length; ++i)
            {
                AbilityValue aValue = TableMgr.GetAbilityValue(pInfo.PublicAbility[i]);
                AbilityInfo aInfo = TableMgr.GetAbilityInfo(aValue.infoId);
                if (aValue.levelValue.Length > 1 && aInfo.probability > 0)
                {
                    dicAbility.Add(aInfo.Id, new AbilityBind(aInfo, aValue));
                    abilityRandomList.Add(aInfo.Id, aInfo.probability);
                }
            }
        }

        //액티브 스킬 타입별 진화 확률 설정
        if (GameDataMgr.playerData.selectSkills.Count > 0)
        {
            // Only the first selected skill contributes abilities.
            SkillInfo skInfo = TableMgr.GetSkillInfo(GameDataMgr.playerData.selectSkills[0]);
            for (int i = 0; i < skInfo.InnateAbility.Length; ++i)
            {
                AbilityValue aValue = TableMgr.GetAbilityValue(skInfo.InnateAbility[i]);
                AbilityInfo aInfo = TableMgr.GetAbilityInfo(aValue.infoId);
                if (aValue.levelValue.Length > 1 && aInfo.probability > 0)
                {
                    dicAbility.Add(aInfo.Id, new AbilityBind(aInfo, aValue));
                    abilityRandomList.Add(aInfo.Id, aInfo.probability);
                }
            }
        }

        AnimationState animState = anim["AbilitySelection_Hide"];
        anim.Play("AbilitySelection_Hide");
        // Sampling the hide clip far past its end puts the panel in its closing pose at once,
        // without a visible animation.
        animState.time = 999999.0f;
        anim.Sample();

        // Restore path: time stays frozen while saved state is applied, then the player is either
        // counted back in or shown the pick they left open.
        if (GameDataMgr.isContinueState)
        {
            CustomMathf.SetTimeScale(0.0f);

            if (0 < GameDataMgr.ingameData.playerInfo.abilityInfos.Count)
            {
                foreach (KeyValuePair<string, int> info in GameDataMgr.ingameData.playerInfo.abilityInfos)
                {
                    // Each saved Id must be in the pool built above, or the indexer throws
                    // KeyNotFoundException. Saved levels are applied directly, and maxed abilities
                    // leave the random pool so they are never offered again.
                    AbilityBind bind = dicAbility[info.Key];
                    LevelUp(bind.aInfo.code, info.Value);
                    bind.level = info.Value;
                    if (bind.level >= bind.aValue.levelValue.Length - 1)
                    {
                        abilityRandomList.Remove(bind.aInfo.Id);
                    }
                }
            }

            // Cleared once applied; SaveData rebuilds it from dicAbility.
            GameDataMgr.ingameData.playerInfo.abilityInfos.Clear();

            currentLevel = GameDataMgr.ingameData.playerInfo.level;
            playerCharacter.Health = GameDataMgr.ingameData.playerInfo.health;
            currecntExp = GameDataMgr.ingameData.playerInfo.exp;
            // Example: 120 saved seconds at Time.time 5 gives startTime -115, so Update reports
            // playTime 120 right away.
            startTime = Time.time - GameDataMgr.ingameData.playerInfo.playTime;
            IngameUIMgr.SetLevel(SingletonMonoBehaviour<PlayerAbilityMgr>.Instance.currentLevel);

            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            UIFadeInOut.FadeOut();

            // A null list means no pick was open at save time: run a 3 second countdown and
            // unfreeze time once it reports start.
            if (null == GameDataMgr.ingameData.abilitySelectionList)
            {
                continueGameCount.Show(3.0f);
                while (!continueGameCount.isStart)
                {
                    yield return 0;
                }
                CustomMathf.SetTimeScale(1.0f);
            }
            else
            {
                continueGameCount.Hide();
                // Otherwise the saved choices are shown again in saved order, with the panel
                // snapped to its open pose and time frozen until a pick.
                ShowCase(GameDataMgr.ingameData.abilitySelectionList);
                animState = anim["AbilitySelection_Show"];
                anim.Play("AbilitySelection_Show");
                animState.time = 999999.0f;
                anim.Sample();
                CustomMathf.SetTimeScale(0.0f);
                isSelectShow = true;
            }
        }
        else  // if newstart
        {
            continueGameCount.Hide();

            // New runs apply the selected shop items as starting ability levels before play
            // begins.
            CheckItem();

            bSetLevel = true;

            yield return new WaitForSeconds(0.1f);
            UIFadeInOut.FadeOut();
            startTime = Time.time;
            // WaitForSeconds counts scaled time; enemies start 3 seconds after the fade, and
            // isPause stays true until then, so no level can be gained before.
            yield return new WaitForSeconds(3.0f);
            SingletonMonoBehaviour<EnemyMgr>.Instance.GameStart();
        }

        // A reopened selection keeps the pause until it is picked.
        isPause = isSelectShow;
    }

    void Update()
    {
        playTime = Time.time - startTime;

        // At most one level is gained per frame, and none while a level's selection is pending.
        // Leftover experience carries over: need 10 with 25 held leaves 15 at the next level,
        // which is checked once that selection is picked. A dead player keeps gaining experience
        // without leveling.
        if (ExpPercent >= 1.0f && !isPause)
        {
            if (!playerCharacter.isDead)
            {
                // A level-up fully heals the player.
                playerCharacter.Health = playerCharacter.MaxHealth;
                // Spend before incrementing: nextLevelExp reads currentLevel, so at level 1 this
                // subtracts LevelExp[0]; swapping the two lines would charge the next level's
                // cost.
                currecntExp -= nextLevelExp;
                currentLevel++;
                SelectionAbility(true);
            }
        }
    }

    #endregion

    public void SaveData(bool pause)
    {
        // Outside the in-game scene nothing is written.
        if (GameDataMgr.currentLoadLevel != GameDataMgr.Scene.Ingame)
        {
            return;
        }

        GameDataMgr.ingameData.playerInfo.level = currentLevel;
        GameDataMgr.ingameData.playerInfo.health = playerCharacter.Health;
        GameDataMgr.ingameData.playerInfo.exp = currecntExp;
        GameDataMgr.ingameData.playerInfo.playTime = playTime;

        if (true == isSelectShow)
        {
            // Copied into a new list so clearing listShowCase after a pick leaves the saved
            // choices intact.
            List<string> listId = new List<string>();
            for (int i = 0; i < listShowCase.Count; ++i)
            {
                listId.Add(listShowCase[i]);
            }
            GameDataMgr.ingameData.abilitySelectionList = listId;
        }
        else
        {
            // Null tells Start that no pick was pending.
            GameDataMgr.ingameData.abilitySelectionList = null;
        }

        // Rebuilt from scratch; only abilities above level 0 are stored, matching what Start
        // reapplies.
        GameDataMgr.ingameData.playerInfo.abilityInfos.Clear();
        foreach (KeyValuePair<string, AbilityBind> pair in dicAbility)
        {
            if (pair.Value.level > 0)
            {
                GameDataMgr.ingameData.playerInfo.abilityInfos.Add(pair.Key, pair.Value.level);
            }
        }

        GameDataMgr.ingameData.playerInfo.skillCoolTime = IngameUIMgr.Instance.skillButton.currentTiem;
    }

    /// <summary>
    /// Appends levels above 0 without clearing first; Dictionary.Add throws if any of these Ids is
    /// already in abilityInfos.
    /// </summary>
    public void Validate()
    {
        foreach (KeyValuePair<string, AbilityBind> pair in dicAbility)
        {
            if (pair.Value.level > 0)
            {
                GameDataMgr.ingameData.playerInfo.abilityInfos.Add(pair.Key, pair.Value.level);
            }
        }
    }
    
    /// <summary>
    /// Each selected shop item maps to one ability Id and sets that ability's level from the item's
    /// first value, truncated to int. The mapped Id must be in the pool built from the equipped
    /// sources, or the lookup throws.
    /// </summary>
    void CheckItem()
    {
        for (int i = 0; i < GameDataMgr.playerData.selectItem.Count; i++)
		{
            string tempAbilityId = string.Empty;
            ShopItemInfo info = TableMgr.GetItemInfo(EItemType.Shop, GameDataMgr.playerData.selectItem[i]);
            if("item001" == info.Id)
            {
                tempAbilityId = "4vZ";
            }
            else if("item002" == info.Id)
            {
                tempAbilityId = "qnb";
            }
            else if("item003" == info.Id)
            {
                tempAbilityId = "zX3";
            }
            else if("item004" == info.Id)
            {
                tempAbilityId = "enT";
            }
            else if("item005" == info.Id)
            {
                tempAbilityId = "NRP";
            }
            else if("item006" == info.Id)
            {
                tempAbilityId = "nTW";
            }
            else if("item007" == info.Id) //게임 시작시 경험치 획득
            {
                continue;
            }

            AbilityBind bind = dicAbility[tempAbilityId];

            bind.level = (int)info.value[0];
            LevelUp(bind.aInfo.code, bind.level);
            if (bind.aValue.levelValue.Length - 1 <= bind.level)
            {
                abilityRandomList.Remove(bind.aInfo.Id);
            }
		}	
    }

    public void CharacterAbility(string abilityid, int level)
    {
        // Only the first call has effect; later calls return even with a different Id.
        if(true == bIsSetCharacterLevel)
        {
            return;
        }

        AbilityBind bind = dicAbility[abilityid];
        // Sets the level outright rather than adding to it.
        bind.level = level;
        LevelUp(bind.aInfo.code, bind.level);
        if (bind.aValue.levelValue.Length - 1 <= level)
        {
            abilityRandomList.Remove(bind.aInfo.Id);
        }

        bIsSetCharacterLevel = true;
    }

    /// <summary>
    /// Fills slots in order and deactivates the ones beyond the list; Ids past the slot count are
    /// dropped. Example: 3 slots and 2 Ids show two and hide slot 2. An empty list returns before
    /// touching anything.
    /// </summary>
    void ShowCase(List<string> select)
    {
        if (select.Count == 0)
        {
            return;
        }

        // 리스트에서 보여지는 대상 불러오기
        for (int i = 0; i < caseAbilitys.Length; i++)
        {
            if (i <= select.Count - 1)
            {
                caseAbilitys[i].SetCase(dicAbility[select[i]]);
                // Appended, not replaced; SelectionCase clears the list after each pick.
                listShowCase.Add(select[i]);
            }
            else
            {
                caseAbilitys[i].gameObject.SetActive(false);
            }
        }
    }
    #region StaticFunction & EventReceiver

    public static void EnemyDead(NpcCharacter enemy)
    {
        if (null == SingletonMonoBehaviour<PlayerAbilityMgr>._instance)
        {
            return;
        }

        // Experience is truncated to int and added without leveling; Update turns it into levels.
        SingletonMonoBehaviour<PlayerAbilityMgr>.Instance.currecntExp += (int)enemy.ability.GetAbilityOther(NpcAbility.OtherValue.Experience);
    }

    public static void SelectionAbility(bool isLevelUp)
    {
        if (null == SingletonMonoBehaviour<PlayerAbilityMgr>.Instance)
        {
            return;
        }

        // With an empty pool no pick opens and isPause is left as it was, so Update can go on
        // gaining a level each frame while experience lasts.
        if (SingletonMonoBehaviour<PlayerAbilityMgr>.Instance.abilityRandomList.Count > 0)
        {
            SingletonMonoBehaviour<PlayerAbilityMgr>.Instance.isPause = true;
            SingletonMonoBehaviour<PlayerAbilityMgr>.Instance.StartCoroutine(SingletonMonoBehaviour<PlayerAbilityMgr>.Instance.Show());
        }

        if (isLevelUp)
        {
            // The level UI and the character's own level-up run even when no pick opens.
            IngameUIMgr.SetLevel(SingletonMonoBehaviour<PlayerAbilityMgr>.Instance.currentLevel);

            SingletonMonoBehaviour<PlayerAbilityMgr>.Instance.playerCharacter.LevelUp();
        }
    }

    /// <summary>
    ///  보여지는 애니메이션 처리
    /// </summary>
    /// <returns></returns>
    IEnumerator Show()
    {
        // A second request while a pick is open is dropped.
        if (true == isSelectShow)
        {
            yield break;
        }

        //출력 애니메이션 출력 끝나기까지 2초 대기
        yield return new WaitForSeconds(2.0f);

        // Set only after the scaled 2 second wait; isPause, already set by SelectionAbility,
        // blocks new levels in the meantime.
        isSelectShow = true;

        List<string> randomCase = new List<string>();

        // Draws min(slot count, pool size) distinct Ids by weight; for example, 3 slots and a pool
        // of 2 give 2 picks. Redraws repeat until an unused Id comes up, and enough distinct Ids
        // exist for every slot drawn.
        for (int i = 0; i < caseAbilitys.Length; i++)
        {
            if (i > abilityRandomList.Count - 1)
            {
                break;
            }

            while (true)
            {
                string tempAbility = CustomMathf.WeightedRandomizer<string>(abilityRandomList);
                if (!randomCase.Contains(tempAbility))
                {
                    randomCase.Add(tempAbility);
                    break;
                }
            }
        }
        ShowCase(randomCase);

        // Joystick input is frozen until SelectionCase releases it.
        JoystickController.Instance.isPause = true;
        AnimationState animState = anim["AbilitySelection_Show"];
        anim.Play("AbilitySelection_Show");

        float animTime = 0.0f;
        float time = 0.0f;
        // Runs for at least 2 unscaled seconds and until animTime passes the clip length. Unscaled
        // delta is used because the time scale is being driven to 0: SmoothStep eases it from 1 at
        // the start to 0 at 2 seconds.
        while (time < 2.0f || animState.length >= animTime)
        {
            // While the options menu is open, neither the easing nor the clip advances; the loop
            // just waits.
            if (false == IngameUIMgr.Instance.isOptionState)
            {
                time += Time.unscaledDeltaTime;
                CustomMathf.SetTimeScale(Mathf.SmoothStep(1.0f, 0.0f, time / 2.0f));
                animState.normalizedTime = animTime;
                animTime += Time.unscaledDeltaTime;
                anim.Sample();
            }
            yield return 0;
        }
        // Ends fully frozen, whatever the last eased value was.
        CustomMathf.SetTimeScale(0.0f);
    }

    /// <summary>
    ///  숨겨지는 애니메이션 처리
    /// </summary>
    /// <returns></returns>
    IEnumerator Hide()
    {
        if (false == isSelectShow)
        {
            yield break;
        }

        // Cleared at once, before the first yield, so after StartCoroutine(Hide()) in
        // SelectionCase a second click in the same frame already fails the guard.
        isSelectShow = false;

        AnimationState animState = anim["AbilitySelection_Hide"];
        anim.Play("AbilitySelection_Hide");

        float animTime = 0.0f;
        float time = 0.0f;
        // Mirrors Show with the time scale rising, then sets it to 1 at the end.
        while (time < 1.0f || animState.length >= animTime)
        {
            if (false == IngameUIMgr.Instance.isOptionState)
            {
                time += Time.unscaledDeltaTime;
                CustomMathf.SetTimeScale(Mathf.SmoothStep(0.0f, 1.0f, time / 2.0f));
                animState.normalizedTime = animTime;
                animTime += Time.unscaledDeltaTime;
                anim.Sample();
            }
            yield return 0;
        }
        CustomMathf.SetTimeScale(1.0f);
    }

    /// <summary>
    /// 요청 코드의 현재 레벨 반환
    /// </summary>
    /// <param name="code">기술 코드</param>
    /// <returns>레벨</returns>
    public int GetLevel(int code)
    {
        // Codes are read as decimal digits: 2315 gives type 2, second 3, third 15. Types 1, 2 and
        // 4 are asked of the player character and type 3 of the pet, which must exist; any other
        // type yields 0.
        int type = code / 1000;
        int second = (code / 100) % 10;
        int third = code % 100;
        int level = 0;

        if (type == 1 || type == 2 || type == 4)
        {
            level = playerCharacter.GetAbilityLevel(type, second, third);
        }
        else if (type == 3)
        {
            level = pet.ability.GetAbilityLevel(second, third);
        }

        return level;
    }

    /// <summary>
    /// 요청 코드의 레벨을 레벨 값 만큼 증가
    /// </summary>
    /// <param name="code">기술 코드</param>
    /// <param name="level">레벨값 </param>
    public void LevelUp(int code, int level)
    {
        // Same digit split as GetLevel; the level goes to the character or pet unchanged, and
        // other types do nothing.
        int type = code / 1000;
        int second = (code / 100) % 10;
        int third = code % 100;

        if (type == 1 || type == 2 || type == 4)
        {
            playerCharacter.SetAbilityLevelUp(type, second, third, level);
        }
        else if (type == 3)
        {
            pet.PetLevelUp(type,second, third, level);
        }
    }

    /// <summary>
    /// 보여지는 틀 중 하나가 클릭 되었을 때
    ///  index = 0 당첨 버튼의 배열 순서 (0 ~ 2)
    /// </summary>
    void SelectionCase(int index)
    {
        // Clicks only count while a pick is shown.
        if (false == isSelectShow)
        {
            return;
        }

        isPause = false;
        JoystickController.Instance.isPause = false;
        StartCoroutine(Hide());

        // index must name a filled slot; hidden slots have no entry in listShowCase.
        AbilityBind bind = dicAbility[listShowCase[index]];
        int level;
        // Raises the stored level by one and passes the new level. Example: with 4 level values
        // the top level is 3, so reaching 3 removes the ability from the pool below.
        LevelUp(bind.aInfo.code, level = ++bind.level);

        if (bind.aValue.levelValue.Length - 1 <= level)
        {
            abilityRandomList.Remove(bind.aInfo.Id);
        }

        string shownIds = string.Empty;
        for (int i = 0; i < listShowCase.Count; i++)
        {
            shownIds += CustomMathf.StringFormat("{0}{1}", i != 0 ? ", " : string.Empty, listShowCase[i]);
        }
        
        // Emptied so the next ShowCase fills the slots from a fresh list.
        listShowCase.Clear();
    }

    /// <summary>
    /// Slot buttons 1 to 3 map to indices 0 to 2.
    /// </summary>
    public void OnClickCase1()
    {
        SelectionCase(0);
    }

    public void OnClickCase2()
    {
        SelectionCase(1);
    }

    public void OnClickCase3()
    {
        SelectionCase(2);

    }
    #endregion
}
