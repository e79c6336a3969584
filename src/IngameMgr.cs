using UnityEngine;
using System.Collections;

/// <summary>
/// Runs one game: registers the in-game save, takes the player's death (revival offer while
/// revivals remain, else the result), shows the result and leaves for the lobby.
/// </summary>
public class IngameMgr : MonoBehaviour
{
    public IngameResult ingameResult;
    public RevivalSelection revivalSelection;
    public float deadWaitTime = 2.0f;

    /// <summary>
    /// True once the result is up; in-game saving stops then.
    /// </summary>
    public static bool isResult = false;

    void Awake()
    {
        isResult = false;
    }

    void Start()
    {
        GameDataMgr.ingameSaveCallback = SaveData;
        SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter.DeadCallback = PlayerDead;
    }

    void SaveData(bool isPause)
    {
        SingletonMonoBehaviour<PlayerMgr>.Instance.SaveData(isPause);
        SingletonMonoBehaviour<EnemyMgr>.Instance.SaveData(isPause);
        SingletonMonoBehaviour<PlayerAbilityMgr>.Instance.SaveData(isPause);
    }

    void PlayerDead(Character player)
    {
        StartCoroutine(DeadProcess(player));
    }

    /// <summary>
    /// The offer stays until a revival or until it is closed; closed with the player still dead
    /// (jump, back key) means declined.
    /// </summary>
    IEnumerator DeadProcess(Character player)
    {
        yield return new WaitForSeconds(deadWaitTime);
        if (isResult)
            yield break;

        if (GameDataMgr.ingameData.playerInfo.revaivalCount > 0)
        {
            revivalSelection.gameObject.SetActive(true);
            revivalSelection.lbCount.text = GameDataMgr.ingameData.playerInfo.revaivalCount.ToString();
            revivalSelection.ShowRevivalSelection();
            IngameUIMgr.Instance.popupMono.Push(revivalSelection);

            while (revivalSelection.gameObject.activeSelf)
                yield return 0;
            if (!player.isDead)
                yield break;
            // Jump hides the offer without taking it off the popup stack.
            LobbyMono.PopIfTop(IngameUIMgr.Instance.popupMono, revivalSelection);
        }
        ShowResult();
    }

    public void ShowResult()
    {
        if (isResult)
            return;
        isResult = true;

        SingletonMonoBehaviour<EnemyMgr>.Instance.GameEnd();
        CustomMathf.SetTimeScale(1.0f);
        JoystickController.Instance.isPause = true;

        ingameResult.gameObject.SetActive(true);
        ingameResult.ShowResult();
    }

    /// <summary>
    /// Ends the run (nothing left to continue, consumables used) and fades back to a lobby.
    /// </summary>
    public void ResetFadeIn()
    {
        GameDataMgr.CancelIngameData();
        CustomMathf.SetTimeScale(1.0f);

        // The integer Random.Range excludes its upper bound, so this picks scene 2 or 3 as Logo does.
        GameDataMgr.currentLoadLevel = (GameDataMgr.Scene)((int)GameDataMgr.Scene.Lobby + Random.Range(0, 2));
        UIFadeInOut.FadeIn(null, string.Empty, 0.5f, 0.5f, false, false);
        Application.LoadLevel((int)GameDataMgr.currentLoadLevel);
    }
}
