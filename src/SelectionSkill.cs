using UnityEngine;

/// <summary>
/// The skill slot of the loadout; it shows the model of the selected skill.
/// </summary>
public class SelectionSkill : MonoBehaviour
{
    public Transform tfSlot;

    /// <summary>
    /// Replaces the skill shown before.
    /// </summary>
    public void SetSkill(string modelName)
    {
        RemoveSkill();
        CustomMathf.Instantiate<Transform>(ResourceMgr.GetSkillShopModel(modelName), tfSlot);
    }

    public void RemoveSkill()
    {
        for (int i = 0; i < tfSlot.childCount; i++)
            Destroy(tfSlot.GetChild(i).gameObject);
    }
}
