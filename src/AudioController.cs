using UnityEngine;

/// <summary>
/// The sound effects, one source per member, in this order in AudioController.sounds.
/// </summary>
public enum AudioName {
	Car_SpeedNormal,
	UseDriveFog,
	UseHide,
	GetGold,
	GetMagnet,
	ReadyGo,
	GameOver
}

/// <summary>
/// The game scene's sounds. Effects play only while GameData.isSounding; the music plays from the
/// start while GameData.isMusicing. The options and pause screens save the flag, then switch here.
/// </summary>
public class AudioController : MonoBehaviour {

	public static AudioController instance;

	/// <summary>
	/// One effect source per AudioName member, in AudioName's order.
	/// </summary>
	public AudioSource[] sounds;
	/// <summary>
	/// The background music.
	/// </summary>
	public AudioSource music;

	void Awake () {
		instance = this;
	}

	void Start () {
		if (GameData.isMusicing) music.Play();
	}

	public static void playSound (AudioName name) {
		if (!GameData.isSounding) return;
		instance.sounds[(int)name].Play();
	}

	public static void stopSound (AudioName name) {
		instance.sounds[(int)name].Stop();
	}

	public static void turnOnMusic () {
		if (!instance.music.isPlaying) instance.music.Play();
	}

	public static void turnOffMusic () {
		instance.music.Stop();
	}

	/// <summary>
	/// Effects that play on (a looping engine) are heard again.
	/// </summary>
	public static void turnOnEffect () {
		for (int i = 0; i < instance.sounds.Length; i++) instance.sounds[i].mute = false;
	}

	/// <summary>
	/// Silences the effects that play; playSound starts none while GameData.isSounding is off.
	/// </summary>
	public static void turnOffEffect () {
		for (int i = 0; i < instance.sounds.Length; i++) instance.sounds[i].mute = true;
	}

	/// <summary>
	/// Pauses the effects that play; the music goes on.
	/// </summary>
	public static void pauseSounds () {
		for (int i = 0; i < instance.sounds.Length; i++) {
			if (instance.sounds[i].isPlaying) instance.sounds[i].Pause();
		}
	}
}
