/*
 * Fades a muzzle flash. ShowFlash sets value to 1. Each Update lerps the child light from
 * intensity 0 to 8 and the mesh tint from clear to light grey by value, then lowers value by 5 per
 * second, so a flash fades out in about 0.2 seconds.
 */
using UnityEngine;

public class GunFlash : MonoBehaviour
{
    Transform   transform;
    Light       flash;
    MeshRenderer    meshRenderer;
    float   value;

    Color targetColor = new Color(0.8f, 0.8f, 0.8f);

    void Awake()
    {
        transform = GetComponent<Transform>();
        flash = GetComponentInChildren<Light>();
        meshRenderer = GetComponentInChildren<MeshRenderer>();

        if (meshRenderer != null)
            meshRenderer.material.SetColor("_TintColor", Color.clear);
            
        flash.intensity = 0;
    }
    void Update()
    {
        if (meshRenderer != null)
            meshRenderer.material.SetColor("_TintColor", Color.Lerp(Color.clear, targetColor, value));
            
        flash.intensity = Mathf.Lerp(0, 8, value);

        // Clamp01 keeps value at 0 once faded, so idle frames leave the light and tint off.
        value = Mathf.Clamp01(value - Time.deltaTime * 5);
    }

    public void ShowFlash()
    {
        value = 1.0f;
    }
}
