using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// What the scene tests share: a fresh start, a run up to Play, frames until a condition, a run to its end.
/// </summary>
public static class Run
{
	/// <summary>
	/// A fresh device on an empty data folder, on the main menu; the folder.
	/// </summary>
	public static string start()
	{
		string path = Directory.CreateTempSubdirectory().FullName;
		Scenes.start(path);
		return path;
	}

	/// <summary>
	/// Main menu's Play, the store's Play, the countdown: the run is on (the tutorial already seen).
	/// </summary>
	public static void toPlay()
	{
		GameData.setFirstInGameToFalse();
		Commands.press("btPlay");
		Commands.press("btPlay");
		Assert.True(until(() => GameState.state == GameState.State.Play, 6));
	}

	/// <summary>
	/// Runs frames until the condition holds or the time is up; whether it held.
	/// </summary>
	public static bool until(Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds && !condition(); t += Commands.step) Host.Frame(Commands.step);
		return condition();
	}

	/// <summary>
	/// Steers from side to side into the road's edges until the run is over.
	/// </summary>
	public static void crashOut()
	{
		for (int i = 0; i < 200 && GameState.state != GameState.State.Over; i++)
		{
			Commands.tilt(i % 40 < 20 ? 1 : -1);
			Commands.wait(0.3f);
		}
		Commands.tilt(0);
		Assert.Equal(GameState.State.Over, GameState.state);
	}

	/// <summary>
	/// A fresh start past the first game, a run with no items crashed out, the rate prompt declined:
	/// the game-over screen.
	/// </summary>
	public static void gameOverWithoutLives()
	{
		start();
		GameData.obtainAchievement(0);
		GameData.ownedItems = new int[GameData.ITEM_TYPE_COUNT];
		toPlay();
		crashOut();
		Commands.press("no");
	}

	/// <summary>
	/// The saved files copied to a new folder, so PlayerPrefs1 reads them afresh, then GameData.init.
	/// </summary>
	public static void reopen()
	{
		string old = Application.persistentDataPath;
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		foreach (string f in Directory.GetFiles(old)) File.Copy(f, Path.Combine(Application.persistentDataPath, Path.GetFileName(f)));
		GameData.init();
	}

	/// <summary>
	/// Whether the live object of that name shows.
	/// </summary>
	public static bool showing(string name) { return Host.Find(name) != null; }

	/// <summary>
	/// The gold bonuses of the achievements obtained since had was taken.
	/// </summary>
	public static int newBonuses(bool[] had)
	{
		int bonus = 0;
		for (int i = 0; i < had.Length; i++)
			if (GameData.achivements[i] && !had[i]) bonus += AchievementsSystem.achievementsContents[i].bonus;
		return bonus;
	}
}
