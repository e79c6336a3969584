using UnityEngine;

public static class UIHelper
{
    /// <summary>
    /// Puts every tweener on go (and its children, inactive ones too) back to its start and plays it
    /// forward.
    /// </summary>
    public static void ResetForwardTweener(GameObject go, bool includeChildren)
    {
        UITweener[] tweeners = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
        foreach (UITweener tweener in tweeners)
        {
            tweener.ResetToBeginning();
            tweener.PlayForward();
        }
    }
}
