/*
 * Drives the options and pause toggles through button presses and checks each sound's AudioSource.
 * A source counts as heard only when it is playing and not muted, and coins are put straight into
 * the car's lane so that GetGold can be set off on demand.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static Run;

/// <summary>
/// The sound: the options' and the pause screen's toggles, the coin's sound.
/// </summary>
public class AudioTests
{
	static AudioSource sound(AudioName name) { return AudioController.instance.sounds[(int)name]; }

	static bool heard(AudioName name) { return sound(name).isPlaying && !sound(name).mute; }

	[Fact]
	public void optionsTogglesSilenceAndRestoreEffectsAndMusic()
	{
		start();
		Assert.True(AudioController.instance.music.isPlaying);
		Commands.press("btOptions");
		// An engine that plays on.
		sound(AudioName.Car_SpeedNormal).loop = true;
		AudioController.playSound(AudioName.Car_SpeedNormal);

		Commands.press("btSound");
		Commands.press("btMusic");
		Assert.False(GameData.isSounding);
		Assert.False(heard(AudioName.Car_SpeedNormal));
		AudioController.playSound(AudioName.GetGold);
		// With effects off, playSound must not start GetGold at all, while the engine that was
		// already looping only has to go unheard.
		Assert.False(sound(AudioName.GetGold).isPlaying);
		Assert.False(AudioController.instance.music.isPlaying);

		Commands.press("btSound");
		Commands.press("btMusic");
		Assert.True(heard(AudioName.Car_SpeedNormal));
		AudioController.playSound(AudioName.GetGold);
		Assert.True(heard(AudioName.GetGold));
		Assert.True(AudioController.instance.music.isPlaying);
	}

	/// <summary>
	/// A line of coins moved into the car's lane ahead of it: the car runs into some, the rest go.
	/// </summary>
	static void collectCoins()
	{
		// Stopped first, so that isPlaying afterwards can only come from this collection.
		AudioController.stopSound(AudioName.GetGold);
		int coins = UIPlaying.countCoins;
		Vector3 car = GameController.instance.carCtrl.currentCar.transform.position;
		Transform golds = GoldCreater.instance.transform;
		GoldCreater.instance.createGold(GoldCreater.Type_OneLine, car + new Vector3(0, 0, 1));
		// Each coin keeps its z but takes the car's x, so the line lies in the car's lane just
		// ahead of it.
		for (int i = 0; i < golds.childCount; i++)
			golds.GetChild(i).position = new Vector3(car.x, 0, golds.GetChild(i).position.z);
		Commands.wait(0.1f);
		Assert.True(UIPlaying.countCoins > coins);
		// Coins that are left are removed so they do not count toward the next call.
		GoldCreater.instance.destroyAllGolds();
	}

	[Fact]
	public void coinPlaysGetGoldOnlyWhileEffectsAreOnAndPauseToggles()
	{
		start();
		toPlay();
		collectCoins();
		Assert.True(heard(AudioName.GetGold));

		Commands.press("btPause");
		// The pause screen's sound button flips the same flag as the one on the options screen.
		Commands.press("btSound");
		Assert.False(GameData.isSounding);
		Commands.press("btResume");
		collectCoins();
		Assert.False(sound(AudioName.GetGold).isPlaying);

		Commands.press("btPause");
		Commands.press("btSound");
		Commands.press("btResume");
		collectCoins();
		Assert.True(heard(AudioName.GetGold));
	}
}
