using UnityEngine;

/// <summary>
/// One ranking row: the run's numbers and the loadout it was played with. Icons are the atlas
/// sprites named by id; an empty id hides its icon.
/// </summary>
public class RankingItem : MonoBehaviour
{
    public UILabel lbRank;
    public UILabel lbWave;
    public UILabel lbEnemyCount;
    public UILabel lbScore;

    public UISprite spCharacter;
    public UISprite spWeapon;
    public UISprite spPet;
    public UISprite spSkill;
    public UISprite spItem1;
    public UISprite spItem2;
    public UISprite spItem3;

    /// <summary>
    /// A rank of 0 is the run just played, not yet ranked.
    /// </summary>
    public void SetRankingItem(int rank, int wave, int enemyCount, int score, string characterSkin, string weaponId, string pet, string skill, string item1, string item2, string item3)
    {
        lbRank.text = rank > 0 ? rank.ToString() : "-";
        lbWave.text = wave.ToString();
        lbEnemyCount.text = enemyCount.ToString();
        lbScore.text = score.ToString();

        SetIcon(spCharacter, characterSkin);
        SetIcon(spWeapon, weaponId);
        SetIcon(spPet, pet);
        SetIcon(spSkill, skill);
        SetIcon(spItem1, item1);
        SetIcon(spItem2, item2);
        SetIcon(spItem3, item3);
    }

    void SetIcon(UISprite sprite, string id)
    {
        sprite.gameObject.SetActive(id != string.Empty);
        sprite.spriteName = id;
    }
}
