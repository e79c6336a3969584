/*
 * Keeps the game's persistent state in static properties and moves it between memory, PlayerPrefs
 * and a Google Play Games saved-game file. LoadData fills each store from PlayerPrefs when it is
 * still null and falls back to fresh defaults; SaveData writes the stores back when the app pauses
 * or quits, except in the Logo scene. A second set of keys holds a manual slot, written by
 * UserDirectSaveData and read by UserDirectLoadData. Cloud requests go through OpenSavedGame,
 * which hands off to SaveGame or LoadGameData. Static fields hold the pending cloud callbacks and
 * clear them once the result is reported, so only the latest request of each kind gets an answer.
 */
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

using GooglePlayGames.BasicApi.SavedGame;
using System;


public class GameDataMgr : SingletonMonoBehaviour<GameDataMgr>
{
	#region Property
	public static int stageID { get; set; }
	public static IngameData ingameData { get; private set; }
	public static List<RankingInfo> rankingDatas { get; private set; }
	public static Scene currentLoadLevel { get; set; }
	public static bool isContinueState { get; set; }
	public static PlayerData playerData { get; private set; }
	public static OptionInfo optionData { get; private set; }
	public static bool isGoogleLogin
	{
		get
		{
			// With no stored value the default of 1 applies, so a fresh install reads as logged
			// in.
			return PlayerPrefs.GetInt(strGoogleLogin, 1) == 1;
		}
		set
		{
			PlayerPrefs.SetInt(strGoogleLogin, value ? 1 : 0);
		}
	}

	public static double GetIndemnificationTiem
	{
		get
		{
			// Grows by 20 minutes for each count, capped at 360; for example, 5 counts give 100
			// minutes and 30 counts give 360.
			double waitTime = playerData.indemnificationCount * IndemnificationIntervalTime;
			if (waitTime > IndemnificationMaxTime)
			{
				waitTime = IndemnificationMaxTime;
			}
			return waitTime;
		}
	}

	public static double GetIndemnificationTiemLobby
	{
		get
		{
			// Uses one count fewer than GetIndemnificationTiem, so a count of 5 gives 80 instead
			// of 100. A count of 0 gives -20, because only the upper bound is clamped.
			double waitTime = (playerData.indemnificationCount - 1) * IndemnificationIntervalTime;
			if (waitTime > IndemnificationMaxTime)
			{
				waitTime = IndemnificationMaxTime;
			}
			return waitTime;
		}
	}
	#endregion


	#region Save로드에 필요한 정보들
	public delegate void CloudeResult(bool isSuccess);
	public delegate void IngameSaveCallback(bool isPause);
	/// <summary>
	/// SaveData invokes this just before it serializes ingameData, so the in-game systems can copy
	/// their live state in first. CancelIngameData sets it back to null.
	/// </summary>
	public static IngameSaveCallback ingameSaveCallback = null;
	public static bool IsLoadedGame = false;

	#region Key String
	/// <summary>
	/// These keys hold the automatic save written on pause and quit. The UserSave keys below hold a
	/// separate manual slot, so neither save overwrites the other.
	/// </summary>
	const string strQuitLoadLevel = "QuitLoadLevel";
	const string strPlayerData = "PlayerData";
	const string strOptionData = "OptionData";
	const string strStageID = "StageID";
	const string strIngameData = "IngameData";
	const string strRankingData = "RankingData";

	//User Save
	const string strUserSaveQuitLoadLevel = "UserSaveQuitLoadLevel";
	const string strUserSavePlayerData = "UserSavePlayerData";
	const string strUserSaveOptionData = "UserSaveOptionData";
	const string strUserSaveStageID = "UserSaveStageID";
	public const string strUserSaveIngameData = "UserSaveIngameData";
	const string strUserSaveRankingData = "UserSaveRankingData";
	const string strUserSavedDate = "UserSavedDate";

	const string strGoogleLogin = "GoogleLogin";
	#endregion


	#region Clude Save, Load
	/// <summary>
	/// Only one pending callback of each kind is kept. A second request made before the first one
	/// answers replaces the earlier callback.
	/// </summary>
	static CloudeResult cloudeSaveResult = null;
	static CloudeResult cloudeLoadResult = null;
	#endregion

	#endregion

	public const double IndemnificationIntervalTime = 20d;
	public const double IndemnificationMaxTime = 360d;

	/// <summary>
	/// Logo is 1, so the later values are 2, 3 and 4. SaveData stores the scene as an int, so
	/// reordering these members changes what saved values mean.
	/// </summary>
	public enum Scene
	{
		Logo = 1,
		Lobby,
		Lobby_X_MAS,
		Ingame
	};

	bool bPaused = false;

	/// <summary>
	/// Ids are appended with no check for duplicates, and any other model is ignored. The
	/// achievement fires only when the skin count becomes exactly 20, and that count includes the
	/// default skin the PlayerData constructor adds.
	/// </summary>
	public static void AddItem(ShopModel model, string id)
	{
		if (model == ShopModel.Weapon)
		{
			playerData.possessWeapon.Add(id);
		}
		else if (model == ShopModel.Character)
		{
			playerData.possessCharacterSkin.Add(id);
			if (playerData.possessCharacterSkin.Count == 20)
			{
				string achievementID = "ACHIEVEMENT_ID_PLACEHOLDER";
				UnlockingAchievement(achievementID);
			}
		}
		else if (model == ShopModel.Pet)
		{
			playerData.possessPet.Add(id);
		}
	}

	public void RevAuthenticate(bool isAuthenticate)
	{
	}

	/// <summary>
	/// DontDestroyOnLoad keeps the manager and its pause/quit hooks alive across scene loads. Play
	/// Games is set up here, so OpenSavedGame finds an active platform later.
	/// </summary>
	private void Awake()
	{
		isContinueState = false;
		DontDestroyOnLoad(gameObject);

		Social_Initialization();
	}

	void Social_Initialization()
	{
		// EnableSavedGames is what makes the SavedGame client used by OpenSavedGame available.
		// InitializeInstance must run before Activate.
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
				.EnableSavedGames()
				.Build();

		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
	}

	/// <summary>
	/// Going to the background triggers a full save with isPause true, which is passed on to
	/// ingameSaveCallback.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			bPaused = true;
			SaveData(true);
		}
		else if (bPaused)
		{
			bPaused = false;
		}
	}

	void OnApplicationQuit()
	{
		SaveData(false);
	}

	/// <summary>
	/// Runs the cloud load at most once per install, gated by a PlayerPrefs flag, and returns
	/// whether it started. On success it shows a popup that reloads scene 0. On failure it uploads
	/// the local player data instead, with no callback.
	/// </summary>
	public static bool FirstLoadCloudeLoadData(System.Action<bool> result = null)
	{
		string key = "CZHFirstLoadData";
		if (PlayerPrefs.GetInt(key, 0) == 0)
		{
			UILoading.Show();
			CloudeLoadGame((bool isSuccess) =>
			{
				UILoading.Hide();
				if (result != null)
					result.Invoke(isSuccess);
				if (isSuccess)
				{
					LobbyPopup.SetAcceptPopup(
					               TableMgr.LocalizeString ("ljWq"),
					               delegate()
					{
						AdMobMediationManager.Instance.HideBanner();
						Application.LoadLevel( 0 );
					});
				}
				else
				{
					CloudeSaveGame(null);
				}
			});

			// The flag is set as soon as the request starts, not inside the callback. So a request
			// that never answers is still not retried.
			PlayerPrefs.SetInt(key, 1);
			PlayerPrefs.Save();
			return true;
		}
		return false;
	}

	public static void LoadPlayerData(string strData)
	{
		if (strData != string.Empty)
		{
			playerData = CustomMathf.DeserializeFromString<PlayerData>(strData);
		}
	}

	/// <summary>
	/// Does work only while _instance is null, so later calls return at once. Each store is read
	/// only if it is still null, which keeps values already in memory. Stored in-game data sets
	/// isContinueState, so the interrupted run can be resumed.
	/// </summary>
	public static void LoadData()
	{
		if (_instance == null)
		{
			DontDestroyOnLoad(SingletonMonoBehaviour<GameDataMgr>.Instance);

			if (playerData == null)
			{
				string strData = PlayerPrefs.GetString(strPlayerData, string.Empty);
				if (strData != string.Empty)
				{
					playerData = CustomMathf.DeserializeFromString<PlayerData>(strData);
				}
				else
				{
					playerData = new PlayerData();
				}
			}

			if (optionData == null)
			{
				string strData = PlayerPrefs.GetString(strOptionData, string.Empty);
				if (strData != string.Empty)
				{
					optionData = CustomMathf.DeserializeFromString<OptionInfo>(strData);
				}
				else
				{
					optionData = new OptionInfo();
				}
			}

			if (rankingDatas == null)
			{
				string strData = PlayerPrefs.GetString(strRankingData, string.Empty);
				if (strData != string.Empty)
				{
					rankingDatas = CustomMathf.DeserializeFromString<List<RankingInfo>>(strData);
				}
				else
				{
					rankingDatas = new List<RankingInfo>();
				}
			}

			if (ingameData == null)
			{
				string strData = PlayerPrefs.GetString(strIngameData, string.Empty);
				if (strData != string.Empty)
				{
					ingameData = CustomMathf.DeserializeFromString<IngameData>(strData);
					isContinueState = true;
				}
				else
				{
					ingameData = new IngameData();
				}
			}

			// GetInt returns 0 when the key is missing, and the check below turns that 0 into 3.
			stageID = PlayerPrefs.GetInt(strStageID);

			if (stageID == 0)
			{
				stageID = 3;
			}
		}
	}

	/// <summary>
	/// Does nothing unless a manual slot exists. playerData must already be loaded, because its
	/// crystal, gold, review state, coupons and indemnification values are copied onto the slot's
	/// data. Loading the slot therefore leaves those values unchanged.
	/// </summary>
	public static void UserDirectLoadData()
	{
		if (SingletonMonoBehaviour<GameDataMgr>.Instance.IsUserSaveData() == false)
			return;

		DontDestroyOnLoad(SingletonMonoBehaviour<GameDataMgr>.Instance);

		string strData = PlayerPrefs.GetString(strUserSavePlayerData, string.Empty);
		if (strData != string.Empty)
		{
			var data = CustomMathf.DeserializeFromString<PlayerData>(strData);
			data.crystal = playerData.crystal;
			data.gold = playerData.gold;
			data.reviewState = playerData.reviewState;
			data.couponList = playerData.couponList;
			data.indemnificationTakeTicks= playerData.indemnificationTakeTicks;
			data.indemnificationCount = playerData.indemnificationCount;
			playerData = data;
		}
		else
		{
			// With no player data in the slot, a fresh PlayerData is used, so the currency values
			// are not carried over on this path.
			playerData = new PlayerData();
		}

		strData = PlayerPrefs.GetString(strUserSaveOptionData, string.Empty);
		if (strData != string.Empty)
		{
			optionData = CustomMathf.DeserializeFromString<OptionInfo>(strData);
		}
		else
		{
			optionData = new OptionInfo();
		}

		strData = PlayerPrefs.GetString(strUserSaveRankingData, string.Empty);
		if (strData != string.Empty)
		{
			rankingDatas = CustomMathf.DeserializeFromString<List<RankingInfo>>(strData);
		}
		else
		{
			rankingDatas = new List<RankingInfo>();
		}

		strData = PlayerPrefs.GetString(strUserSaveIngameData, string.Empty);
		if (strData != string.Empty)
		{
			ingameData = CustomMathf.DeserializeFromString<IngameData>(strData);
		}
		else
		{
			ingameData = new IngameData();
		}

		stageID = PlayerPrefs.GetInt(strUserSaveStageID);
		if (stageID == 0)
		{
			stageID = 3;
		}

		// Set only when in-game data was stored; a slot saved without a live run starts a new one.
		isContinueState = strData != string.Empty;
	}

	/// <summary>
	/// Clears the run's selections and in-game state, and deletes only the automatic in-game key. A
	/// manual slot's in-game data stays stored.
	/// </summary>
	public static void CancelIngameData()
	{
		isContinueState = false;
		ingameSaveCallback = null;
		playerData.selectItem.Clear();
		playerData.selectSkills.Clear();
		ingameData = new IngameData();
		PlayerPrefs.DeleteKey(strIngameData);
	}

	/// <summary>
	/// Skipped in the Logo scene. The in-game snapshot is written only in Ingame, with a callback
	/// set, a living player and no result screen. Otherwise the previous strIngameData value stays
	/// in PlayerPrefs.
	/// </summary>
	void SaveData(bool isPause)
	{
		if (currentLoadLevel == Scene.Logo)
			return;

		PlayerPrefs.SetInt(strQuitLoadLevel, (int)currentLoadLevel);
		PlayerPrefs.SetInt(strStageID, stageID);
		PlayerPrefs.SetString(strPlayerData, CustomMathf.SerializeToString(playerData));
		PlayerPrefs.SetString(strOptionData, CustomMathf.SerializeToString(optionData));
		PlayerPrefs.SetString(strRankingData, CustomMathf.SerializeToString(rankingDatas));
		Debug.Log("Game Save : " + optionData.cloudSaveTime);

		if ((currentLoadLevel == Scene.Ingame) && (ingameSaveCallback != null) &&
			(SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter.isDead == false ) && (!IngameMgr.isResult))
		{
			ingameSaveCallback(isPause);
			PlayerPrefs.SetString(strIngameData, CustomMathf.SerializeToString(ingameData));
		}

		PlayerPrefs.Save();

		Debug.Log("SaveData!!");
	}

	/// <summary>
	/// Unlike SaveData, this does not use ingameSaveCallback. It asks PlayerMgr, EnemyMgr and
	/// PlayerAbilityMgr to save directly before serializing ingameData.
	/// </summary>
	public void UserDirectSaveData()
	{
		if (currentLoadLevel == Scene.Logo)
			return;

		PlayerPrefs.SetInt(strUserSaveQuitLoadLevel, (int)currentLoadLevel);
		PlayerPrefs.SetInt(strUserSaveStageID, stageID);
		PlayerPrefs.SetString(strUserSavePlayerData, CustomMathf.SerializeToString(playerData));
		PlayerPrefs.SetString(strUserSaveOptionData, CustomMathf.SerializeToString(optionData));
		PlayerPrefs.SetString(strUserSaveRankingData, CustomMathf.SerializeToString(rankingDatas));

		if ((currentLoadLevel == Scene.Ingame)
			&& (SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter.isDead == false) && (IngameMgr.isResult == false))
		{
			SingletonMonoBehaviour<PlayerMgr>.Instance.SaveData(false);
			SingletonMonoBehaviour<EnemyMgr>.Instance.SaveData(false);
			SingletonMonoBehaviour<PlayerAbilityMgr>.Instance.SaveData(false);

			PlayerPrefs.SetString(strUserSaveIngameData, CustomMathf.SerializeToString(ingameData));
		}

		// The time is local and culture-formatted, and it is only read back as text by
		// GetUserDirectSaveDate.
		PlayerPrefs.SetString(strUserSavedDate , DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString());

		PlayerPrefs.Save();

		Debug.Log("User Direct SaveData!!");
	}

	
    public string GetUserDirectSaveDate()
    {
		return PlayerPrefs.GetString (strUserSavedDate, string.Empty);
    }

	/// <summary>
	/// The stage ID key marks that a manual slot exists, because UserDirectSaveData writes it on
	/// every save outside Logo. The default of -1 means none.
	/// </summary>
	public bool IsUserSaveData()
	{
		return PlayerPrefs.GetInt(strUserSaveStageID, -1) != -1;
	}

	/// <summary>
	/// Compares b to a, so the sort puts the highest score first.
	/// </summary>
	static int RankingSort(RankingInfo a, RankingInfo b)
	{
		return b.score.CompareTo(a.score);
	}

	/// <summary>
	/// The new entry is reported to the leaderboard only if it sorts to the top. List.Sort is not
	/// stable, so an entry that ties the best score may or may not land first.
	/// </summary>
	public static void SetRanking()
	{
		RankingInfo data = new RankingInfo();
		data.equipCharacterSkin = playerData.equipCharacterSkin;
		data.equipWeaponID = playerData.equipWeaponID;
		data.equipPet = playerData.equipPet;
		data.waveCount = ingameData.enemyInfo.waveCount;
		data.enemyCount = ingameData.enemyInfo.enemyCount;
		data.score = ingameData.playerInfo.score;
		data.selectSkill.AddRange(playerData.selectSkills);
		data.selectItem.AddRange(playerData.selectItem);
		rankingDatas.Add(data);
		rankingDatas.Sort(RankingSort);

		if (rankingDatas[0] == data)
		{
			string leaderboard_id = "LEADERBOARD_ID_PLACEHOLDER";
			Social.ReportScore(data.score, leaderboard_id, (bool success) => 
			{
			});
		}
		// Removes a single entry, so adding one at a time keeps the list at 10. If an 11th entry
		// has the lowest score, it is the one dropped.
		if(rankingDatas.Count > 10)
			rankingDatas.RemoveAt(rankingDatas.Count - 1);
	}

	public static void UnlockingAchievement(string id)
	{
		// Progress 100 unlocks the achievement, and the result is ignored.
		Social.ReportProgress(id, 100, (bool success) => 
		{
		});
	}

	public static void CloudeSaveGame(CloudeResult cloudeResult = null)
	{
		cloudeSaveResult = cloudeResult;
		// Save and load both use the same file name, so they read and write one cloud slot.
		OpenSavedGame("CloudeData.sav", true);
	}

	public static void CloudeLoadGame(CloudeResult cloudeResult)
	{
		cloudeLoadResult = cloudeResult;
		OpenSavedGame("CloudeData.sav", false);
	}


	/// <summary>
	/// Conflicts are settled automatically by keeping the version with the longest played time. If
	/// opening fails, both pending callbacks get false and are cleared, so a failed save also fails
	/// a pending load.
	/// </summary>
	static void OpenSavedGame (string filename, bool bSave)
	{
		var savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		savedGameClient.OpenWithAutomaticConflictResolution(
			filename
			, DataSource.ReadCacheOrNetwork
			, ConflictResolutionStrategy.UseLongestPlaytime
			, (SavedGameRequestStatus status, ISavedGameMetadata game) =>
			{
				if (status == SavedGameRequestStatus.Success)
				{
					if (bSave)
					{
						// Only player data goes to the cloud. The played time passed is the
						// save's UTC time, so the longest-playtime resolution keeps the newest save.
						SaveGame (game, CustomMathf.SerializeToByte(playerData), new TimeSpan(System.DateTime.UtcNow.Ticks));
					}
					else
					{
						LoadGameData (game);
					}
				}
				else
				{
					Debug.Log ("OpenWithAutomaticConflictResolution Faild!!");
					if(cloudeSaveResult != null)
						cloudeSaveResult(false);
					if(cloudeLoadResult != null)
						cloudeLoadResult(false);

					cloudeSaveResult = null;
					cloudeLoadResult = null;
				}
			});
	}

	/// <summary>
	/// The save time is stamped into optionData only when a callback is present. An upload started
	/// with null, as in FirstLoadCloudeLoadData, leaves cloudSaveTime unchanged.
	/// </summary>
	static void SaveGame (ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime) 
	{
		var savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder()
			.WithUpdatedPlayedTime(totalPlaytime)
				.WithUpdatedDescription ("Saved game at " + DateTime.Now);

		SavedGameMetadataUpdate updatedMetadata = builder.Build();
		savedGameClient.CommitUpdate(game, updatedMetadata, savedData, (SavedGameRequestStatus status, ISavedGameMetadata _game) =>
		{
			if (status == SavedGameRequestStatus.Success)
			{
				if(cloudeSaveResult != null)
				{
					optionData.cloudSaveTime = System.DateTime.Now.ToString ("g", System.Globalization.CultureInfo.InvariantCulture);
					cloudeSaveResult(true);
				}
			}
			else
			{
				if(cloudeSaveResult != null)
					cloudeSaveResult(false);
			}
			cloudeSaveResult = null;
		});
	}

	/// <summary>
	/// Deserialization errors are caught and treated as invalid data. Invalid data leaves
	/// playerData as it was. Only playerData is replaced; options, rankings and in-game data are
	/// not touched.
	/// </summary>
	static void LoadGameData (ISavedGameMetadata game)
	{
		var savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		savedGameClient.ReadBinaryData(game, (SavedGameRequestStatus status, byte[] data) =>
		{
			if (status == SavedGameRequestStatus.Success)
			{
				PlayerData loadData = null;
				try
				{
					loadData = CustomMathf.DeserializeFromByte<PlayerData>(data);
				}
				catch
				{
					loadData = null;
				}

				bool isValidData = loadData != null;

				if(isValidData)
				{
					playerData = loadData;
				}

				if(cloudeLoadResult != null)
				{
					if(isValidData)
					{
						optionData.cloudSaveTime = System.DateTime.Now.ToString ("g", System.Globalization.CultureInfo.InvariantCulture);
					}
					cloudeLoadResult(isValidData);
				}
			}
			else
			{
				if(cloudeLoadResult != null)
					cloudeLoadResult(false);
			}
			cloudeLoadResult = null;
		});
	}

	#region Json
	[System.Serializable]
	public class PlayerData
	{
		/// <summary>
		/// The GUID string has 36 characters, so Remove(0, 24) keeps its last 12 characters, which
		/// is the final group without hyphens. Both lists of owned items start with the equipped
		/// weapon and skin.
		/// </summary>
		public PlayerData()
		{
			uuid = System.Guid.NewGuid().ToString().ToUpper();
			uuid = uuid.Remove(0, uuid.Length - 12);

			gold = 800;
			crystal = 120;

			stageID = "Jpt";
			equipWeaponID = "y1h";
			equipCharacterID = "Spu";
			equipCharacterSkin = "BusniessMan_01";

			equipPet = string.Empty;
			selectItem = new List<string>();
			selectSkills = new List<string>();

			equipWeaponSkin = string.Empty;
			equipPetSkin = string.Empty;
			possessWeapon = new List<string>();
			possessWeapon.Add(equipWeaponID);
			possessCharacterSkin = new List<string>();
			possessCharacterSkin.Add(equipCharacterSkin);
			possessPet = new List<string>();
			possessWeaponSkins = new Dictionary<string, string>();
			possessPetSkins = new Dictionary<string, string>();

			indemnificationTakeTicks = 0;
			indemnificationCount = 0;

			reviewState = 0;

			this.couponList = new List<string> ();
			this.couponList.Add ("TOONILAND");
		}

		public string uuid { get; set; }

		public int gold { get; set; }
		public int crystal { get; set; }

		public string stageID { get; set; }
		public string equipWeaponID { get; set; }
		public string equipCharacterID { get; set; }
		public string equipCharacterSkin { get; set; }
		public string equipPet { get; set; }
		/// <summary>
		/// The setters are private, so callers change the lists' contents but cannot replace the
		/// lists.
		/// </summary>
		public List<string> selectItem { get; private set; }
		public List<string> selectSkills { get; private set; }

		public string equipWeaponSkin { get; set; }
		public string equipPetSkin { get; set; }
		public List<string> possessWeapon { get; private set; }
		public List<string> possessCharacterSkin { get; private set; }
		public List<string> possessPet { get; private set; }

		public Dictionary<string, string> possessWeaponSkins { get; private set; }
		public Dictionary<string, string> possessPetSkins { get; private set; }

		public long indemnificationTakeTicks { get; set; }
		public int indemnificationCount { get; set; }

		public int reviewState { get; set; }

		public List<string> couponList { get; set; }
	}
	/// <summary>
	/// Holds a Vector3's three components as plain floats for stored data. GetVecter3 builds a new
	/// Vector3 on each read.
	/// </summary>
	[System.Serializable]
	public struct Vecter
	{
		public Vecter(Vector3 vec)
		{
			x = vec.x;
			y = vec.y;
			z = vec.z;
		}

		public float x;
		public float y;
		public float z;

		public Vector3 GetVecter3 { get { return new Vector3(x, y, z); } }
	}

	[System.Serializable]
	public class IngamePlayerInfo
	{
		/// <summary>
		/// A new run starts with 3 revivals. The Vecter fields are left at their default of 0, 0,
		/// 0.
		/// </summary>
		public IngamePlayerInfo()
		{
			this.isRevivalMiniGunState = false;

			this.revaivalCount = 3;
			this.revaivalTime = 0.0f;

			this.gold = 0;
			this.level = 0;
			this.health = 0;
			this.exp = 0;
			this.score = 0;
			this.playTime = 0f;
			this.skillCoolTime = 0f;
			this.skillTime = 0f;
			this.overheat = 0f;
			this.abilityInfos = new Dictionary<string, int>();
		}

		public Dictionary<string, int> abilityInfos { get; set; }

		public Vecter cameraPosition { get; set; }
		public Vecter cameraRotation { get; set; }

		public Vecter characterPosition { get; set; }
		public Vecter characterRotation { get; set; }

		public Vecter petPosition { get; set; }
		public Vecter petRotation { get; set; }

		public bool isRevivalMiniGunState { get; set; }
		public int revaivalCount { get; set; }
		public float revaivalTime { get; set; }
		public int gold { get; set; }
		public int level { get; set; }
		public int health { get; set; }
		public int exp { get; set; }
		public int score { get; set; }
		public float playTime { get; set; }
		public float skillCoolTime { get; set; }
		public float skillTime { get; set; }
		public float overheat { get; set; }
	}

	[System.Serializable]
	public class IngameEnemyInfo
	{
		/// <summary>
		/// Waves count from 1, while the enemy counters start at 0.
		/// </summary>
		public IngameEnemyInfo()
		{
			enemyInfos = new List<EnemyInfo>();
			enemyCounts = new Dictionary<string, int>();
			nextEnemyCount = 0;
			enemyCount = 0;
			waveCount = 1;
			waitingTime = 0f;
		}

		public List<EnemyInfo> enemyInfos { get; private set; }
		public Dictionary<string, int> enemyCounts { get; private set; }
		public int nextEnemyCount { get; set; }
		public int enemyCount { get; set; }
		public int waveCount { get; set; }
		public float waitingTime { get; set; }

		[System.Serializable]
		public class EnemyInfo
		{
			public EnemyInfo()
			{
			}

			public Vecter position { get; set; }
			public Vecter rotation { get; set; }

			public string id { get; set; }
			public int level { get; set; }
			public int health { get; set; }
			public string tag { get; set; }
		}
	}

	[System.Serializable]
	public class IngameData
	{
		public IngameData()
		{
			playerInfo = new IngamePlayerInfo();
			enemyInfo = new IngameEnemyInfo();
		}

		public IngamePlayerInfo playerInfo { get; set; }
		public IngameEnemyInfo enemyInfo { get; set; }
		/// <summary>
		/// The constructor does not set this list, so it is null in a fresh IngameData.
		/// </summary>
		public List<string> abilitySelectionList { get; set; }
	}

	[System.Serializable]
	public class RankingInfo
	{
		public RankingInfo()
		{
			equipCharacterID = string.Empty;
			equipCharacterSkin = string.Empty;
			equipWeaponID = string.Empty;
			equipPet = string.Empty;
			waveCount = 0;
			enemyCount = 0;
			score = 0;
			selectSkill = new List<string>();
			selectItem = new List<string>();
		}

		public string equipCharacterID { get; set; }
		public string equipCharacterSkin { get; set; }
		public string equipWeaponID { get; set; }
		public string equipPet { get; set; }
		public int waveCount { get; set; }
		public int enemyCount { get; set; }
		public int score { get; set; }
		public List<string> selectSkill { get; set; }
		public List<string> selectItem { get; set; }
	}

	[System.Serializable]
	public class OptionInfo
	{
		/// <summary>
		/// shadowEffect starts false. cloudSaveTime stays "-" until a cloud save or load succeeds
		/// with a callback attached.
		/// </summary>
		public OptionInfo()
		{
			effectSound = true;
			backgroundSound = true;
			languageCode = -1;
			cloudSaveTime = "-";
		}

		public bool shadowEffect { get; set; }
		public bool effectSound { get; set; }
		public bool backgroundSound { get; set; }
		public int languageCode { get; set; }
		public string cloudSaveTime { get; set; }
	}
	#endregion
}
