using UnityEngine;

/// <summary>
/// The active skill. On the player, UseSkill turns the player into the skill's AlternativeCharacter
/// (prefab "Prefabs/Skill/&lt;SkillInfo.modelName&gt;"): the player is hidden, and the alternative
/// character takes the joystick and the enemies' aim, is invincible and shares the player's health.
/// The PlayerSkill on the alternative character counts the duration down, then the player comes back
/// where it stands and it is removed.
/// </summary>
public class PlayerSkill : MonoBehaviour {
	const string skillPrefabPath = "Prefabs/Skill/";

	PlayerCharacter player;
	AlternativeCharacter alternative;
	float remainTime;

	public void UseSkill(string skillId, float duration) {
		SkillInfo info = TableMgr.GetSkillInfo(skillId);
		GameObject prefab = Common.ResourceLoad(skillPrefabPath + info.modelName) as GameObject;
		AlternativeCharacter alt = CustomMathf.Instantiate<AlternativeCharacter>(prefab, transform.position, transform.rotation);
		PlayerSkill skill = alt.GetComponent<PlayerSkill>();
		if (skill == null) {
			skill = alt.gameObject.AddComponent<PlayerSkill>();
		}
		PlayerCharacter playerCharacter = GetComponent<PlayerCharacter>();
		alt.SetTargetPlayerCharacter(playerCharacter);
		skill.Begin(playerCharacter, alt, duration);
	}

	void Begin(PlayerCharacter playerCharacter, AlternativeCharacter alt, float duration) {
		player = playerCharacter;
		alternative = alt;
		remainTime = duration;
		SwitchTo(alt);
		player.gameObject.SetActive(false);
	}

	void Update() {
		if (alternative == null) {
			return;
		}
		remainTime -= Time.deltaTime;
		if (remainTime <= 0) {
			End();
		}
	}

	void End() {
		player.transform.position = transform.position;
		player.transform.rotation = transform.rotation;
		player.gameObject.SetActive(true);
		SwitchTo(player);
		alternative = null;
		Destroy(gameObject);
	}

	/// <summary>
	/// Gives control and the enemies' aim to the character; the alternative one only while it exists.
	/// </summary>
	void SwitchTo(PlayerCharacter character) {
		SingletonMonoBehaviour<PlayerMgr>.Instance.alternativeCharacter = character as AlternativeCharacter;
		JoystickController.Instance.SetPlayer(character);
		EnemyMgr.SetEnemyTarget(character);
	}
}
