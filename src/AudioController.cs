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

	/// <summary>
	/// The effects that turnOffEffect silenced while they played, for turnOnEffect to play on.
	/// </summary>
	private bool[] isSilenced;

	void Awake () {
		instance = this;
		isSilenced = new bool[sounds.Length];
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
		instance.isSilenced[(int)name] = false;
	}

	public static void turnOnMusic () {
		if (!instance.music.isPlaying) instance.music.Play();
	}

	public static void turnOffMusic () {
		instance.music.Stop();
	}

	public static void turnOnEffect () {
		for (int i = 0; i < instance.sounds.Length; i++) {
			if (instance.isSilenced[i]) instance.sounds[i].Play();
			instance.isSilenced[i] = false;
		}
	}

	public static void turnOffEffect () {
		for (int i = 0; i < instance.sounds.Length; i++) {
			if (instance.sounds[i].isPlaying) {
				instance.sounds[i].Pause();
				instance.isSilenced[i] = true;
			}
		}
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
