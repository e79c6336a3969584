using UnityEngine;

/// <summary>
/// The renderers of a character's skin: bone lookup, hit flash, hiding and the material the death
/// effect dissolves.
/// </summary>
public class CharacterParts : MonoBehaviour {
	public Color hitColor = Color.red;
	public float hitTime = 0.1f;

	protected Renderer[] renderers = new Renderer[0];
	float hitCheck;

	protected virtual void Awake() {
		Reset();
	}

	/// <summary>
	/// Depth-first search below root (root included); null when no object has that name.
	/// </summary>
	public static Transform GetParts(GameObject root, string name) {
		Transform t = root.transform;
		if (t.name == name)
			return t;
		for (int i = 0; i < t.childCount; i++) {
			Transform found = GetParts(t.GetChild(i).gameObject, name);
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>
	/// Collects the renderers again, after a skin was put under the character.
	/// </summary>
	public void Reset() {
		renderers = GetComponentsInChildren<Renderer>();
	}

	public void HitEffect() {
		hitCheck = hitTime;
		SetColor(hitColor);
	}

	void Update() {
		if (hitCheck > 0) {
			hitCheck -= Time.deltaTime;
			if (hitCheck <= 0)
				SetColor(Color.white);
		}
	}

	void SetColor(Color color) {
		for (int i = 0; i < renderers.Length; i++) {
			if (renderers[i] != null)
				renderers[i].material.SetColor("_Color", color);
		}
	}

	public void RendererDisable() {
		for (int i = 0; i < renderers.Length; i++) {
			if (renderers[i] != null)
				renderers[i].enabled = false;
		}
	}

	public Material GetMaterial() {
		for (int i = 0; i < renderers.Length; i++) {
			if (renderers[i] != null)
				return renderers[i].material;
		}
		return null;
	}
}
