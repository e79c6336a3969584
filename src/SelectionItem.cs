using UnityEngine;

/// <summary>
/// The three item slots of the loadout; each shows the model of the item selected for it.
/// </summary>
public class SelectionItem : MonoBehaviour
{
    public Transform[] tfSlots;

    /// <summary>
    /// Replaces whatever the slot showed.
    /// </summary>
    public void SetItem(string modelName, int index)
    {
        RemoveItem(index);
        CustomMathf.Instantiate<Transform>(ResourceMgr.GetShopItem(modelName), tfSlots[index]);
    }

    public void RemoveItem(int index)
    {
        for (int i = 0; i < tfSlots[index].childCount; i++)
            Destroy(tfSlots[index].GetChild(i).gameObject);
    }
}
