using UnityEngine;

/// <summary>
/// Death dissolve spawned on a dead character: its renderers take the character's material, which
/// fades out over duration; then the effect removes itself.
/// </summary>
public class CharacterDeadEffect : MonoBehaviour {
	public float duration = 1.5f;

	Material material;
	float time;
	bool isPlay;

	public void Play(Material material) {
		this.material = material;
		if (material != null) {
			foreach (Renderer r in GetComponentsInChildren<Renderer>()) {
				r.material = material;
			}
		}
		foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) {
			p.Play();
		}
		time = 0;
		isPlay = true;
	}

	void Update() {
		if (!isPlay) {
			return;
		}
		time += Time.deltaTime;
		if (material != null) {
			material.SetColor("_Color", Color.Lerp(Color.white, Color.clear, time / duration));
		}
		if (time >= duration) {
			Destroy(gameObject);
		}
	}
}
