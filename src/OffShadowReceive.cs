using UnityEngine;

public static class OffShadowReceive
{
    /// <summary>
    /// Every renderer under root stops receiving shadows.
    /// </summary>
    public static void Off(Transform root)
    {
        foreach (Renderer renderer in root.GetComponentsInChildren<Renderer>(true))
        {
            renderer.receiveShadows = false;
        }
    }
}
