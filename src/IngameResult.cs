/*
 * Runs the post-run result screen. ShowResult fills the ranking row, marks a new record, shows the
 * gold earned, and disables the ad button when no gold was earned. The gold field holds the amount
 * to credit: the rewarded-ad path (ShowRewardAds, OnAdCallback, AddRewardAds) multiplies it by
 * endGameAdReward and animates the label through ADProcess. ClickLobby, from the button or the
 * Escape key, credits gold once, updates the ranking, and zeroes the gold in a saved in-run slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IngameResult : MonoBehaviour
{
	public IngameMgr ingameMgr;
	public GameObject goNew;
	public RankingItem rankingItem;
	public UIButton btAD;
	public UILabel lbGold;

	public UILabel lbAddGold;

	public UILabel lbBack;

	bool isAdShow = false;
	
	/// <summary>
	/// Guards ClickLobby so gold is credited only once, even though both Escape and the button can
	/// call it.
	/// </summary>
	bool isClickLobby = false;

	/// <summary>
	/// Set to the run's gold in ShowResult and replaced by the multiplied amount after a reward,
	/// and ClickLobby adds this value to the player.
	/// </summary>
	int	gold = 0;

	/// <summary>
	/// Used only by ADResult: 50 gold becomes floor((50 + 100) * 1.1) = 165.
	/// </summary>
	public int additionGold = 100;
	public int additionPercent = 10;

	// Use this for initialization
	void Awake()
	{
		goNew.SetActive( false );

		// The "#,###" format adds group separators, so a reward of 2 shows "X2" and 1000 shows
		// "X1,000".
		lbAddGold.text = "X" + CubeZWarNative.Instance.endGameAdReward.ToString("#,###");
	}

	void Start()
	{
		lbBack.text = TableMgr.LocalizeString("xbjt");
	}

	void Update()
	{
		// 백 키
		if ( Input.GetKeyUp( KeyCode.Escape ) )
		{
			if ( !isClickLobby )
				ClickLobby();
		}
	}

	void DisableButtonAD()
	{
		TweenAlpha alpha = btAD.GetComponentInChildren<TweenAlpha>();
		alpha.gameObject.SetActive( false );
		
		btAD.isEnabled = false;
	}

	/// <summary>
	/// Counts up one step per frame with growing increments of 3, 5, 7 and so on. For example, 0 to
	/// 20 shows 3, 8, 15 and 24, and the overshoot is then clamped to show 20.
	/// </summary>
	IEnumerator ADProcess( int current, int target )
	{
		int step = 1;
		while ( current < target )
		{
			step = ( step + 2 );
			current = ( current + step );

			lbGold.text = CustomMathf.StringFormat( "+{0}", current );

			yield return 0;
		}

		current = target;
		lbGold.text = CustomMathf.StringFormat( "+{0}", current );
	}

	public void ShowResult()
	{
		CubeZWarNative.Instance.UseanAppReview ();
		// A new record requires every stored ranking score to be strictly lower, and an empty
		// ranking list always counts as a new record.
		bool isNew = true;
		for ( int i = 0; i < GameDataMgr.rankingDatas.Count; i++ )
			if ( GameDataMgr.rankingDatas[i].score >= GameDataMgr.ingameData.playerInfo.score )
				isNew = false;
		if ( isNew )
			goNew.SetActive( isNew );

		if ( GameDataMgr.ingameData != null )
		{
			// Only the first selected skill is shown, and item slots with no selection stay empty
			// strings.
			string skill = GameDataMgr.playerData.selectSkills.Count > 0 ? GameDataMgr.playerData.selectSkills[0] : string.Empty;
			string[] item = new string[3] { string.Empty, string.Empty, string.Empty };
			for ( int i = 0; i < GameDataMgr.playerData.selectItem.Count; i++ )
				item[i] = GameDataMgr.playerData.selectItem[i];
			rankingItem.SetRankingItem( 0, GameDataMgr.ingameData.enemyInfo.waveCount, GameDataMgr.ingameData.enemyInfo.enemyCount,
			                          GameDataMgr.ingameData.playerInfo.score, GameDataMgr.playerData.equipCharacterSkin, GameDataMgr.playerData.equipWeaponID, GameDataMgr.playerData.equipPet, skill,
			                          item[0], item[1], item[2] );
		}

		lbGold.text = CustomMathf.StringFormat( "+{0}", GameDataMgr.ingameData.playerInfo.gold );
		gold = GameDataMgr.ingameData.playerInfo.gold;

		// 획득한 골드가 0인 경우 -> 광고 보기 버튼 비활성
		if ( gold <= 0 )
			DisableButtonAD();

		FacebookManager.Instance.LogAppEvent ( "StageClear" , "Stage " + GameDataMgr.ingameData.enemyInfo.waveCount , "Stage-" + GameDataMgr.ingameData.enemyInfo.waveCount , true );
	}
	
	/// <summary>
	/// Recomputes from the run's gold instead of the current gold field and then overwrites that
	/// field.
	/// </summary>
	void ADResult ( bool isPayment ) {
		if ( isPayment ) {
			int newGold = GameDataMgr.ingameData.playerInfo.gold + additionGold;
			newGold = Mathf.FloorToInt ( newGold * ( 1f + ( additionPercent * 0.01f ) ) );

			gold = newGold;

			StartCoroutine ( ADProcess ( GameDataMgr.ingameData.playerInfo.gold , newGold ) );
		}
	}

	public void ClickAD()
	{
		isAdShow = true;
		
		DisableButtonAD();

		AdvertisementMgr.ShowAD ( ADResult );

	}

	public void ClickLobby()
	{
		if (isClickLobby) return;
		isClickLobby = true;
		// Gold is credited before SetRanking and the fade-in, so everything after sees the updated
		// total.
		GameDataMgr.playerData.gold += gold;

		GameDataMgr.SetRanking();

		ingameMgr.ResetFadeIn();

        if (GameDataMgr.IsLoadedGame)
        {
            string savedJson = PlayerPrefs.GetString("UserSaveIngameData", string.Empty);
            GameDataMgr.IngameData ingameData = CustomMathf.DeserializeFromString<GameDataMgr.IngameData>(savedJson);
            // A slot saved without a live run holds no round to zero.
            if (ingameData != null)
            {
                // This gold has now been added to playerData, so it is zeroed in the saved in-run
                // slot.
                ingameData.playerInfo.gold = 0;
                PlayerPrefs.SetString("UserSaveIngameData", CustomMathf.SerializeToString(ingameData));
            }
        }
	}

	// - 광고 보상 동영상 출력 --------------------------------------------------------------------------------------------
	public void ShowRewardAds()
	{
        // Offline, no ad is requested: the popup's accept disables the ad button.
        if ( Application.internetReachability == NetworkReachability.NotReachable )
        {
            LobbyPopup.SetAcceptPopup(TableMgr.LocalizeString("nwCH"), delegate
            {
                DisableButtonAD();
                LobbyPopup.Hide();
            });
            return;
        }
		
		// 광고 캐싱이 안되어있을 경우
		if ( !AdMobMediationManager.Instance.CheckLoadReward() )
		{
			// With no reward ad ready, the button is disabled and a new load is requested once the
			// popup is accepted.
			LobbyPopup.SetAcceptPopup( TableMgr.LocalizeString("adCH"), delegate {
				DisableButtonAD();
				LobbyPopup.Hide();
				AdMobMediationManager.Instance.LoadRewarded();
			});
			return;
		}

		// BIGIN --- 광고 보상 자원 획득 관련하여, 광고 완료/실패 시 loading 처리
		UILoading.Show();
		// END
		AdMobMediationManager.Instance.ShowRewardBasedVideo( OnAdCallback, SetLoading );
	}

	/// <summary>
	/// Only Rewarded counts as success, but AddRewardAds runs for every result, because it is what
	/// hides the loading UI shown before the ad and disables the button.
	/// </summary>
	public void OnAdCallback (AdsResult adResult, string msg) {
        bool isSuccess = false;
        RewardAdsEndBGMCheck();
        if (adResult == AdsResult.Rewarded)
        {
            isSuccess = true;
            
        }
        else if (adResult == AdsResult.Closed)
        {
            isSuccess = false;
        }
        else
        {
            isSuccess = false;
        }

        StartCoroutine(AddRewardAds(isSuccess));
	}

    public void RewardAdsEndBGMCheck()
    {
    }

    public IEnumerator AddRewardAds( bool isSuccess )
    {
        yield return new WaitForSeconds(0.5f);
        DisableButtonAD();
        UILoading.Hide();
		if ( isSuccess )
		{
			// For example, 120 gold with a reward of 2 becomes 240, animated up from 120. The
			// logged value divides back to the pre-reward gold.
			int newGold = gold * CubeZWarNative.Instance.endGameAdReward;

			StartCoroutine( ADProcess( gold , newGold ) );

			gold = newGold;

			// - 입력: 결과창에서 "광고 시청 보상 받기" 버튼 클릭 시 로깅 --------------------------------
			FacebookManager.Instance.LogAppEvent ( "AD_X2" , "Result AD X2" , "Gold " + (newGold / CubeZWarNative.Instance.endGameAdReward) , true );
		}
    }

    public void SetLoading()
    {
    }
}
