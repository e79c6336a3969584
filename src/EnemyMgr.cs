/*
 * Runs the enemy waves of an in-game stage: Start rebuilds saved enemies when continuing, then the
 * CreateProcess coroutine waits for the game to start and walks stageInfo.waveInfos in order. Each
 * wave spawns its enemy types up to maxCount, records a per-type spawn budget in maxEnemyCounts,
 * and waits until the cumulative kill count reaches the cumulative kill target before a
 * five-second pause. Each kill goes through the static EnemyDead, which updates score, counters
 * and the UI, and may respawn enemies through EnemyCreateCheck. A static enemyList holds every
 * enemy made by CreateEnemy, and SaveData writes that list with the counters so Start can resume
 * from them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class EnemyMgr : SingletonMonoBehaviour<EnemyMgr> {

	public GameObject enemyIcon;

	/// <summary>
	/// Keyed by enemy id for the current wave: the table entry and how many of that type have been
	/// spawned so far, checked against totalCount.
	/// </summary>
	private Dictionary<string, EnemyCountInfo> maxEnemyCounts = new Dictionary<string, EnemyCountInfo>();

	/// <summary>
	/// Cumulative kill target: each fresh wave adds its nextKillCount, so waves of 20 and then 30
	/// make the second wave end at 50 total kills.
	/// </summary>
	private int nextEnemyCount = 0;
	/// <summary>
	/// Total kills in this stage; it is never reset between waves.
	/// </summary>
	private int enemyCount = 0;
	/// <summary>
	/// Zero-based index of the current wave; the save data and the UI show it plus one.
	/// </summary>
	private int waveCount = 0;
	/// <summary>
	/// Enemies spawned and not yet killed; EnemyCreateCheck compares it with 10.
	/// </summary>
	private int fieldEnemyCount = 0;

	/// <summary>
	/// Seconds left in the pause after a wave; zero means the next pass of the wave loop runs its
	/// spawn block.
	/// </summary>
	private float waitingTime = 0;

	private Timer enemyDeadTimer = new Timer(60.0f, false);

	public float playerLangthTime = 3.0f;

	public StageInfo stageInfo;

	private EnemyPointMgr enmeyPointMgr;
    
	/// <summary>
	/// Kills are counted, and the wave coroutine starts spawning, only once this is true; GameStart
	/// or a continued game sets it.
	/// </summary>
	private bool isIngameStart = false;
    
	private bool isEnemyShowIcon = false;

	/// <summary>
	/// Set when wave 10 or 20 begins, and consumed once by the next Update.
	/// </summary>
	private bool checkAchievement = false;

    IEnumerator Start()
    {
    	ResourceMgr.LoadInGameData();
    	stageInfo = TableMgr.GetStageInfo(GameDataMgr.playerData.stageID);

        // CreateEnemy reads the player character and the radar, so spawning waits until two frames
        // have ended.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

		Dictionary<string, int> dicEnemyCount = null;
		// When continuing, each saved enemy is rebuilt with its position, rotation and health, and
		// the counters are restored, so the wave loop resumes instead of starting over.
		if (GameDataMgr.isContinueState)
		{
			GameDataMgr.IngameEnemyInfo enemyInfo = GameDataMgr.ingameData.enemyInfo;
			for (int i = 0; i < GameDataMgr.ingameData.enemyInfo.enemyInfos.Count; i++) {
				GameDataMgr.IngameEnemyInfo.EnemyInfo e = enemyInfo.enemyInfos[i];
                NpcCharacter enemy = EnemyMgr.CreateEnemy(e.id, e.level, e.tag, e.position.GetVecter3);
				enemy.transform.eulerAngles = e.rotation.GetVecter3;
				enemy.Health = e.health;
				enemy.DeadCallback = enemy.GetComponent<EnemyDeadDestroy>().EnemyDead;
				fieldEnemyCount++;
			}
			nextEnemyCount = enemyInfo.nextEnemyCount;
			enemyCount = enemyInfo.enemyCount;
			waveCount = enemyInfo.waveCount;
			waitingTime = enemyInfo.waitingTime;
			// Saved before the first wave began, the counts are empty and the first wave starts fresh.
			dicEnemyCount = enemyInfo.enemyCounts.Count > 0 ? enemyInfo.enemyCounts : null;

			IngameUIMgr.EnemyKill(enemyCount);
			// Set here so that CreateProcess does not wait for GameStart.
			SingletonMonoBehaviour<EnemyMgr>.Instance.isIngameStart = true;

			// The save slot is replaced with an empty one; the wave and kill counts are copied
			// back into it below.
			GameDataMgr.ingameData.enemyInfo = new GameDataMgr.IngameEnemyInfo();
		}

        enmeyPointMgr = EnemyPointMgr.Create();

		GameDataMgr.ingameData.enemyInfo.waveCount = waveCount;
		GameDataMgr.ingameData.enemyInfo.enemyCount = enemyCount;

        // A non-null dicEnemyCount makes the first wave reuse the restored enemies and counts
        // instead of spawning its maxCount again.
        StartCoroutine(CreateProcess(dicEnemyCount));
    }

	private void Update()
	{
		CheckAchievement();
	}
	private void OnDestroy()
	{
		// enemyList is static, so it is emptied here to keep enemies of a closed scene out of the
		// next one.
		enemyList.Clear();

	}

    /// <summary>
    /// Does nothing outside the in-game scene. Otherwise it overwrites the save slot with a
    /// snapshot of every listed enemy, the counters and each type's spawned count, which Start
    /// reads back when continuing.
    /// </summary>
    public void SaveData(bool pause)
    {
		if (GameDataMgr.currentLoadLevel != GameDataMgr.Scene.Ingame) return;

		GameDataMgr.IngameEnemyInfo ingameEnemyInfo = GameDataMgr.ingameData.enemyInfo; 
		ingameEnemyInfo.enemyInfos.Clear();
        for (int i = 0; i < enemyList.Count; i++)
        {
			NpcCharacter c = enemyList[i];
			GameDataMgr.IngameEnemyInfo.EnemyInfo enemyInfo = new GameDataMgr.IngameEnemyInfo.EnemyInfo();

			enemyInfo.position = new GameDataMgr.Vecter( c.transform.position);
			enemyInfo.rotation = new GameDataMgr.Vecter( c.transform.eulerAngles);

			enemyInfo.id = c.id;
			enemyInfo.level = c.level;
			enemyInfo.health = c.Health;
			enemyInfo.tag = c.NpcTag;

			ingameEnemyInfo.enemyInfos.Add(enemyInfo);
        }
		ingameEnemyInfo.nextEnemyCount = nextEnemyCount;
		ingameEnemyInfo.enemyCount = enemyCount;
		ingameEnemyInfo.waveCount = waveCount;
		ingameEnemyInfo.waitingTime = waitingTime;

		ingameEnemyInfo.enemyCounts.Clear();
		foreach(KeyValuePair<string, EnemyCountInfo> it in maxEnemyCounts)
		{
			ingameEnemyInfo.enemyCounts.Add(it.Key, it.Value.count);
		}
    }

	class EnemyCountInfo : Disposable
	{
		public StageInfo.EnemyInfo info;
		public int count;
	}
    /// <summary>
    /// Shared by all instances and static methods; CreateEnemy adds to it, the static EnemyDead
    /// removes from it, and OnDestroy clears it.
    /// </summary>
    static List<NpcCharacter> enemyList = new List<NpcCharacter>();

    public static NpcCharacter CreateEnemy(string id, int level, string tag, Vector3 pos)
    {
		NpcAbility npc = TableMgr.GetEnemyInfo(id);

		string meshName = npc.modalName;
		string skin = npc.modalName;

		// A model name like "a_b" gives mesh "a" and skin "b"; without an underscore, both use the
		// whole name.
		if (skin.Contains("_")) {
			string[] parts = skin.Split('_');
			meshName = parts[0];
			skin = parts[1];
		}

		// The yaw faces the player: it is Atan2(x, z) of the offset, so a player straight along +x
		// gives 90 degrees.
		Vector3 difPos = SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter.transform.position - pos;
        NpcCharacter enemy = CustomMathf.Instantiate<NpcCharacter>(ResourceMgr.GetCharacterController(meshName),
            pos, Quaternion.AngleAxis(Mathf.Atan2(difPos.x, difPos.z) * Mathf.Rad2Deg, Vector3.up));
		CustomMathf.Instantiate<GameObject>( ResourceMgr.GetRandomCharacterSkin(skin), enemy.transform);
		enemy.SetAbility(npc, id, level, tag);
		enemyList.Add(enemy);

        // The screen icon and respawn data are set only while an EnemyMgr exists; the radar dot is
        // taken either way.
        if (SingletonMonoBehaviour<EnemyMgr>.Instance != null)
        {
            UIEnemyPositionIcon icon = CustomMathf.Instantiate<UIEnemyPositionIcon>(SingletonMonoBehaviour<EnemyMgr>.Instance.enemyIcon,
                UICamera.eventHandler.transform);
            icon.SetTarget(enemy, id);
            enemy.positionIcon = icon;
            enemy.GetComponent<NpcAI>().SetRespawnData(SingletonMonoBehaviour<EnemyMgr>.Instance.enmeyPointMgr, icon,
                SingletonMonoBehaviour<EnemyMgr>.Instance.playerLangthTime);
        }

		enemy.radarDot = IngameUIMgr.Instance.radarController.GetRadarDot();
        return enemy;
    }
    
    /// <summary>
    /// 모든 Enemy에 대한 타겟 설정.
    /// </summary>
    public static void SetEnemyTarget(PlayerCharacter target)
    {
        for (int i = 0; i < enemyList.Count; i++)
        {
            enemyList[i].npcAI.targetCharacter = target;
        }
        EnemyPointMgr.SetPointTransform(target.transform);
    }

    public static void SetEnemyExplosion(float force, Vector3 position, float radius)
    {
        for (int i = 0; i < enemyList.Count; i++)
        {
            enemyList[i].ExplosionForce(force, position, radius);
        }
    }

    /// <summary>
    /// The enemy is removed from the list in every case, but score, kill counting and radar release
    /// happen only once the game has started.
    /// </summary>
    public static void EnemyDead(NpcCharacter enemy)
    {
		enemyList.Remove(enemy);

		if (SingletonMonoBehaviour<EnemyMgr>.Instance.isIngameStart)
		{
			GameDataMgr.ingameData.playerInfo.score += enemy.score;
			SingletonMonoBehaviour<EnemyMgr>.Instance.EnemyDead(enemy.ability.Id);
			IngameUIMgr.Instance.radarController.ReleaseRadarDot(enemy.radarDot);
		}
    }

	public static void EnemyDebuffClearAll()
	{
		for (int i = 0; i < enemyList.Count; i++)
		{
			enemyList[i].DebuffClearAll();
		}
	}

    /// <summary>
    /// Returns living, non-excluded enemies strictly within radius, compared by squared distance.
    /// With isPetOrder, only those sharing the lowest petOrder are kept: orders 2, 1 and 1 return
    /// the two with 1. No match gives an empty array.
    /// </summary>
    public static NpcCharacter[] AreaFindEnemys(Vector3 targetPos, float radius, bool isPetOrder = false, params NpcCharacter[] excludes)
    {
        int petOrder = int.MaxValue;
        List<NpcCharacter> list = new List<NpcCharacter>();

        for (int i = 0; i < enemyList.Count; i++)
        {
            NpcCharacter enemy = enemyList[i];
            if (excludes.Contains(enemy) || enemy.isDead) continue;
            
            if ((enemy.transform.position - targetPos).sqrMagnitude < radius * radius)
            {
                if(isPetOrder && petOrder > enemy.ability.petOrder) petOrder = enemy.ability.petOrder;
                list.Add(enemy);
            }
        }
        if (isPetOrder)
        {
            List<NpcCharacter> lowestOrderEnemies = new List<NpcCharacter>();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].ability.petOrder == petOrder) lowestOrderEnemies.Add(list[i]);
            }
            list = lowestOrderEnemies;
        }
        return list.ToArray();
    }

    public List<NpcCharacter> GetEnemyList()
    {
        return enemyList;
    }

	public void GameStart()
	{
		isIngameStart = true;
	}
	public void GameEnd()
	{
		// Stopping coroutines ends CreateProcess; the enemies are only hidden and stay in
		// enemyList.
		StopAllCoroutines();

		for (int i = 0; i < enemyList.Count; i ++) {
			enemyList[i].gameObject.SetActive(false);		
		}

	}
	private void SettingEnemy(string id, int level,string tag)
	{
        NpcCharacter enemy = CreateEnemy(id, level, tag,
            EnemyPointMgr.GetRandomPoint());
		// DeadCallback is assigned while the object is inactive, and SetActive(true) then runs its
		// components' OnEnable again with the callback in place.
		enemy.gameObject.SetActive(false);
		enemy.DeadCallback = enemy.GetComponent<EnemyDeadDestroy>().EnemyDead;
        fieldEnemyCount++;

		enemy.gameObject.SetActive(true);
	}
	private void EnemyCreateCheck(string id)
	{
		// With more than 10 enemies on the field, a kill respawns only its own type, and only if
		// that type's budget is left (a type of an earlier wave has none). With 10 or fewer, every type
		// is filled up to its totalCount.
		if (fieldEnemyCount > 10) {
			EnemyCountInfo info;

			if (maxEnemyCounts.TryGetValue(id, out info) && info.info.totalCount > info.count) {
				SettingEnemy(info.info.enemyId, info.info.level, info.info.tag);
				info.count++;
			}
		}
		else {
			foreach(KeyValuePair<string, EnemyCountInfo> e in maxEnemyCounts)
			{
				EnemyCountInfo info = e.Value;
				while (info.info.totalCount > info.count) {
					SettingEnemy(info.info.enemyId, info.info.level, info.info.tag);
					info.count++;
				}
			}
		}
	}

	private void CheckAchievement()
	{
		if (checkAchievement)
		{
			if (GameDataMgr.ingameData.enemyInfo.waveCount == 10)
			{
				GameDataMgr.UnlockingAchievement("YOUR_ACHIEVEMENT_ID_WAVE_10");
			}
			else if (GameDataMgr.ingameData.enemyInfo.waveCount == 20)
			{
				GameDataMgr.UnlockingAchievement("YOUR_ACHIEVEMENT_ID_WAVE_20");
			}
			// Cleared so that each unlock call happens once per wave start.
			checkAchievement = false;
		}
	}

	IEnumerator CreateProcess(Dictionary<string, int> dicEnemyCount)
    {
		while (!SingletonMonoBehaviour<EnemyMgr>.Instance.isIngameStart)
		{
			yield return 0;
		}
		// One pass per wave. waveCount rises only after the post-wave pause, so a save taken
		// during the pause resumes straight into the countdown.
		while (stageInfo.waveInfos.Count > waveCount)
		{
			if (waitingTime == 0)
			{
				GameDataMgr.ingameData.enemyInfo.waveCount = waveCount + 1;
				IngameUIMgr.Weave(waveCount+1);

				StageInfo.WaveInfo info;
				// An index out of range ends the wave loop instead of throwing.
				try
				{
					info = stageInfo.waveInfos[waveCount];
				}
				catch
				{
					break;
				}
				if (GameDataMgr.ingameData.enemyInfo.waveCount == 10 || GameDataMgr.ingameData.enemyInfo.waveCount == 20)
				{
					checkAchievement = true;
				}

				// Only a fresh wave adds its kill target, plays the sound and drops the previous
				// wave's types; a resumed wave already has these restored.
				if (dicEnemyCount == null)
				{	
					NGUITools.PlaySound(ResourceMgr.GetSound("Ingame_wave"));
					nextEnemyCount += info.nextKillCount;
					foreach(KeyValuePair<string, EnemyCountInfo> e in maxEnemyCounts)
					{
						e.Value.Dispose();
					}
					maxEnemyCounts.Clear();
				}

				for (int i = 0; i < info.enemyInfos.Count; i++)
				{
					StageInfo.EnemyInfo enemyInfo = info.enemyInfos[i];

					if (maxEnemyCounts.ContainsKey(enemyInfo.enemyId)) Debug.LogError(string.Format("Statge overlap Key : {0}, {1}",waveCount, enemyInfo.enemyId));

					// Each enemyId must appear once per wave, since Add throws on a repeated key.
					// A resumed wave takes its spawned count from dicEnemyCount, which must hold
					// every id of the wave.
					maxEnemyCounts.Add(enemyInfo.enemyId, new EnemyCountInfo() { info = enemyInfo, count = dicEnemyCount == null? enemyInfo.maxCount : dicEnemyCount[enemyInfo.enemyId] });

					if (dicEnemyCount == null)
					{
						for (int n = 0; n < enemyInfo.maxCount; n++) {
							SettingEnemy(enemyInfo.enemyId, enemyInfo.level, enemyInfo.tag);
						}
					}

					CurrentEnemyCheck(enemyInfo.enemyId);
				}

				IngameUIMgr.Instance.SetRemainWaveInfo(nextEnemyCount, enemyCount);
				// Waits until total kills reach the cumulative target, refreshing the
				// remaining-kill display each frame.
				while (nextEnemyCount > enemyCount)
				{
					IngameUIMgr.Instance.UpdateRemainWaveInfo(enemyCount);
					yield return 0;
				}
				IngameUIMgr.Instance.UpdateRemainWaveInfo(enemyCount);

				waitingTime = 5.0f;
				IngameUIMgr.Instance.congWaveUpObject.SetActive(true);

			}

			// The restored counts apply to the first wave only.
			if (dicEnemyCount != null)
			{
				dicEnemyCount = null;
			}
			// Counts down the pause with frame time; it can drop below zero, so it is set back to
			// 0 afterwards.
			while (waitingTime > 0)
			{
				waitingTime -= Time.deltaTime;
				yield return 0;
			}
			waitingTime = 0;
			waveCount++;
			isEnemyShowIcon = false;
		}
    }

	/// <summary>
	/// Only logs the type's name, its spawned count and totalCount, alongside the kill counters.
	/// </summary>
	private void CurrentEnemyCheck(string id)
	{

		EnemyCountInfo info = maxEnemyCounts[id];

		Debug.Log(string.Format("{0} count : {1}", TableMgr.LocalizeString(TableMgr.GetEnemyInfo (info.info.enemyId).nameId), info.count));
		Debug.Log(string.Format("newxt count {0} : currnet count {1}", nextEnemyCount, enemyCount));
		Debug.Log(string.Format("tota; count {0} : currnet count {1}", info.info.totalCount, info.count));
	}

    /// <summary>
    /// Returns early until Start has created the point manager. EnemyCreateCheck runs before
    /// fieldEnemyCount drops, so it still counts the dying enemy: with 11 on the field, it respawns
    /// only that type (making 12), and the decrement then leaves 11.
    /// </summary>
    public void EnemyDead(string id)
    {
		if (enmeyPointMgr == null) return;
		EnemyCreateCheck(id);
		enemyCount++;
		fieldEnemyCount--;
		GameDataMgr.ingameData.enemyInfo.enemyCount = enemyCount;
		IngameUIMgr.EnemyKill(enemyCount);
		if (enemyCount == 2000)
		{
			GameDataMgr.UnlockingAchievement("YOUR_ACHIEVEMENT_ID_KILL_2000"); //KILL OVER 2000
		}
    }
}
