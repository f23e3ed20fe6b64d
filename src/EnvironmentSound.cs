using UnityEngine;

// Loops its AudioSource's clip while active, at volume (kept up to date), silent while sound effects are muted.
[RequireComponent(typeof(AudioSource))]
public class EnvironmentSound : MonoBehaviour {
	public float volume = 1f;
	AudioSource source;

	void OnEnable() {
		source = GetComponent<AudioSource>();
		source.loop = true;
		source.volume = volume;
		source.mute = Sounds.muteSfx;
		source.Play();
	}

	void Update() {
		source.volume = volume;
		source.mute = Sounds.muteSfx;
	}

	void OnDisable() {
		source.Stop();
	}
}
