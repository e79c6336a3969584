/*
 * Fills one ability entry from an AbilityBind: the icon, the localized name with its level, the
 * explanation, and a value line built from the ability's per-level values.
 */
using UnityEngine;
using CustomOption = CustomMathf;


public class UIAbilityCase : MonoBehaviour
{
	public UISprite icon;
	public UISprite iconBackground;
	public UILabel abilityName;
	public UILabel explanation;
	public UILabel abilityValue;
	public BoxCollider2D collider { get; private set; }
	public string id { get; private set; }

	void Awake()
	{
		collider = GetComponent<BoxCollider2D>();
	}

	public void SetCase(AbilityBind ability)
	{
		id = ability.aInfo.Id;
		if (icon != null)
			icon.spriteName = ability.aInfo.iconName;
		
		// The level is stored zero-based and shown plus one, so level 0 prints "Lv. 1".
		abilityName.text = CustomOption.StringFormat("{0}\nLv. {1}", TableMgr.LocalizeString(ability.aInfo.nameId), ability.level + 1);
		explanation.text = TableMgr.LocalizeString(ability.aInfo.expId);
		string valueexp = TableMgr.LocalizeString(ability.aInfo.valueExpId);

		// Formatting happens only when the localized text holds a placeholder such as {0}; text
		// without one is shown as it is.
		if(System.Text.RegularExpressions.Regex.Matches(valueexp, @"{[\d]+}").Count != 0)
		{
			int colonIndex = valueexp.IndexOf(':');
			if(colonIndex != -1)
			{
				// The text is split just after the first colon, and the two parts get different
				// NGUI color tags: "Damage: {0}%" becomes "[000000]Damage:[0c10c7] {0}%".
				string front = valueexp.Remove(colonIndex +1);
				string back = valueexp.Remove(0, colonIndex +1);
				valueexp = CustomOption.StringFormat("[000000]{0}[0c10c7]{1}", front, back);
			}

			// This uses the same index as the displayed level, so levelValue needs at least level
			// + 2 entries.
			abilityValue.text = string.Format(valueexp, ability.aValue.levelValue[ability.level + 1]);
		}
		else
		{
			abilityValue.text = valueexp;
		}

	}
}
