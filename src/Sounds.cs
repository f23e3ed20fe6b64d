/*
 * Plays one-shot effects through a single AudioSource and keeps the two mute switches, loaded from
 * and saved to PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sounds : MonoBehaviour {
	public static Sounds instance;
	public static bool muteSfx;
	public static bool muteMusic;	// the level's ambience follows it

	AudioSource source;
	Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	public void Init() {
		instance = this;
		source = gameObject.AddComponent<AudioSource>();
		// Unset keys read 0, so both are on at a first start.
		muteSfx = PlayerPrefs.GetInt("muteSfx") == 1;
		muteMusic = PlayerPrefs.GetInt("muteMusic") == 1;
	}

	public static void ToggleMusicMute() {
		muteMusic = !muteMusic;
		PlayerPrefs.SetInt("muteMusic", muteMusic ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static void ToggleSfxMute() {
		muteSfx = !muteSfx;
		PlayerPrefs.SetInt("muteSfx", muteSfx ? 1 : 0);
		PlayerPrefs.Save();
	}

	// Plays Resources/Sounds/<id>, if there is such a clip. No caller sets flag2.
	public void Play(string id = "none", float volume = 1, bool randomPitch = false, bool flag2 = false) {
		if (muteSfx) return;
		AudioClip clip;
		// Each id is loaded once; a missing clip is cached as null too, so it is not looked for
		// again.
		if (!clips.TryGetValue(id, out clip)) clips[id] = clip = Resources.Load<AudioClip>("Sounds/" + id);
		if (clip == null) return;
		// Random pitch varies each shot by up to a tenth either way.
		source.pitch = randomPitch ? Random.Range(0.9f, 1.1f) : 1f;
		source.PlayOneShot(clip, volume);
	}
}
