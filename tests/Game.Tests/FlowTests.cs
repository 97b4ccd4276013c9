/*
 * Drives the whole scene through button presses, Escape, focus and time steps, and checks the
 * shared static state (GameState.state, Time.timeScale, RoadController.distance, GameData,
 * UIPlaying) after each step. Every test calls start() first, so it works on its own temporary
 * data folder and saved data from other tests cannot leak in. A run has to reach Prepare or Play,
 * through run() or toPlay(), before the in-game buttons exist to be pressed.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static Run;

/// <summary>
/// The game's flow through the scene: start, countdown, pause, game over, back to the menu, tutorial.
/// </summary>
public class FlowTests
{
	/// <summary>
	/// Main menu's Play, then the store's Play: the countdown starts.
	/// </summary>
	static void run()
	{
		Commands.press("btPlay");
		Commands.press("btPlay");
		// The state is checked right after the second press with no frame run, so the switch to
		// Prepare must happen inside the press itself.
		Assert.Equal(GameState.State.Prepare, GameState.state);
	}

	[Fact]
	public void startsOnMainMenuWithSavedDataAndScreenScale()
	{
		// The returned folder is kept so the scene can be restarted on the same saved data.
		string path = start();
		GameData.insertScore(4321);
		// The score is flushed to the folder before the restart, so the restarted scene has it to
		// load.
		GameData.saveAllData();
		Scenes.start(path);
		Assert.Equal(GameState.State.UI, GameState.state);
		Assert.True(showing("UIMainMenu"));
		Assert.False(showing("UIStore"));
		Assert.Equal(4321, GameData.scores[0]);
		Assert.Equal(new Vector2(1, 1), GlobalDefine.screenScale);
		Screen.width = 960;
		// The scale is only recomputed when a level loads, so the width change needs this reload
		// before it is checked.
		Host.LoadLevel(0);
		Assert.Equal(2f, GlobalDefine.screenScale.x);
	}

	[Fact]
	public void countdownEndsInPlay()
	{
		start();
		// Marks the tutorial as seen; otherwise the countdown would end in Tutorial instead, as
		// the last test shows.
		GameData.setFirstInGameToFalse();
		run();
		Assert.True(until(() => GameState.state == GameState.State.Play, 6));
		Assert.False(showing("UIReadyGo"));
		Assert.True(showing("btPause"));
	}

	[Fact]
	public void pausesAndResumesByButtonEscapeAndFocusLoss()
	{
		start();
		toPlay();
		Commands.press("btPause");
		Assert.Equal(GameState.State.Pause, GameState.state);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(showing("UIPause"));
		// With the time scale at 0, a second of frames must leave the distance exactly where it
		// was.
		float distance = RoadController.distance;
		Commands.wait(1);
		Assert.Equal(distance, RoadController.distance);
		Commands.press("btResume");
		Assert.Equal(GameState.State.Play, GameState.state);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(showing("UIPause"));

		// Escape toggles the pause in both directions while playing.
		Commands.escape();
		Assert.Equal(GameState.State.Pause, GameState.state);
		Commands.escape();
		Assert.Equal(GameState.State.Play, GameState.state);

		// Losing focus pauses, and so does the application pause after the resume.
		Host.Focus(false);
		Assert.Equal(GameState.State.Pause, GameState.state);
		Commands.press("btResume");
		Host.Pause(true);
		Assert.Equal(GameState.State.Pause, GameState.state);

		// Retry from the pause: a new countdown and a new run.
		Commands.press("btRetry");
		Assert.Equal(GameState.State.Prepare, GameState.state);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(showing("UIPause"));
		// Retry starts a new run, so the distance falls back to nearly zero.
		Assert.True(RoadController.distance < 1);
		// Resume goes back to the state before the pause: here the countdown.
		Commands.escape();
		Commands.escape();
		Assert.Equal(GameState.State.Prepare, GameState.state);
		// 3.5 s is enough for the countdown to end.
		Commands.wait(3.5f);
		Assert.Equal(GameState.State.Play, GameState.state);
	}

	[Fact]
	public void anItemUsedStaysUsedWhenTheRunIsLeftFromThePause()
	{
		start();
		GameData.obtainAchievement(0);
		// Two of each of the first three item types and none of the fourth.
		GameData.ownedItems = new[] { 2, 2, 2, 0 };
		toPlay();
		Commands.press("btHide");
		Commands.press("btPause");
		Commands.press("btRetry");
		// The used Hide is not given back when the run is left from the pause.
		Assert.Equal(1, GameController.instance.gameProp.getPropAmounts(GameProp.Type.Hide));
		// reopen reads only from the saved files, so the spent item must already have been written
		// to disk.
		reopen();
		Assert.Equal(1, GameData.ownedItems[(int)GameProp.Type.Hide]);
	}

	[Fact]
	public void gameOverRecordsTheScoreAndAddsTheCoinsOnce()
	{
		start();
		toPlay();
		int gold = GameData.goldAmounts;
		// Snapshots taken before the crash, so newBonuses counts only the achievements this run
		// unlocked.
		bool[] had = (bool[])GameData.achivements.Clone();
		UIPlaying.countCoins += 7;
		crashOut();
		int score = (int)UIPlaying.score;
		Assert.True(score > 0);
		Assert.True(showing("UIGameOver"));
		Assert.Equal(score.ToString(), Host.Find("numScore").guiText.text);
		Assert.Equal(score, GameData.scores[0]);
		Assert.Equal(gold + 7 + newBonuses(had), GameData.goldAmounts);

		// A life from save-me: the run goes on, and its end replaces its score and adds only the new coins.
		Commands.press("no");
		Commands.press("btSaveMe");
		Assert.Equal(GameState.State.SaveMe, GameState.state);
		Assert.True(showing("UISaveMe"));
		Commands.press("btYeah");
		Assert.False(showing("UIGameOver"));
		Assert.Equal(3, GameController.instance.carCtrl.currentCar.blood);
		// Either state is accepted, because the recovery may already have ended within the frames
		// run.
		Assert.True(GameState.state == GameState.State.Recover || GameState.state == GameState.State.Play);
		gold = GameData.goldAmounts;
		had = (bool[])GameData.achivements.Clone();
		UIPlaying.countCoins += 3;
		crashOut();
		Assert.True((int)UIPlaying.score >= score);
		Assert.Equal((int)UIPlaying.score, GameData.scores[0]);
		// The second slot stays 0, so the first run's score was replaced instead of added as a
		// second entry.
		Assert.Equal(0, GameData.scores[1]);
		Assert.Equal(gold + 3 + newBonuses(had), GameData.goldAmounts);
		// No second save-me is offered once a life has been used.
		Assert.False(showing("btSaveMe"));

		// Retry from the game over.
		Commands.press("btRetry");
		Assert.Equal(GameState.State.Prepare, GameState.state);
		Assert.False(showing("UIGameOver"));
		// The coin counter starts again from 0 for the new run.
		Assert.Equal(0, UIPlaying.countCoins);
	}

	[Fact]
	public void mainMenuGoesThroughTheEmptySceneToTheOtherLevel()
	{
		start();
		toPlay();
		Commands.press("btPause");
		Commands.press("btMainMenu");
		// The level change takes a few frames to finish.
		Commands.wait(0.2f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(GameState.State.UI, GameState.state);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(showing("UIMainMenu"));

		// The game over's Store: the other level opens on the store, for play.
		run();
		Commands.wait(3.5f);
		crashOut();
		Commands.press("no");
		Commands.press("btStore");
		Commands.wait(0.2f);
		// The store from the game over loads level 0, while the main menu from the pause loaded
		// level 1.
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(showing("UIStore"));
		Assert.False(showing("UIMainMenu"));
		Commands.press("btPlay");
		Assert.Equal(GameState.State.Prepare, GameState.state);
	}

	[Fact]
	public void firstStartPlaysTheTutorialOnce()
	{
		start();
		// New data starts with the tutorial flag set.
		Assert.True(GameData.isFirstStartGame);
		run();
		Commands.wait(3.5f);
		Assert.Equal(GameState.State.Tutorial, GameState.state);
		Assert.NotNull(Tutorial.instance);
		Assert.True(showing("hintSpeedUp"));
		Commands.escape();
		// Escape is ignored during the tutorial.
		Assert.Equal(GameState.State.Tutorial, GameState.state);

		// Holding for 0.7 s completes the speed-up step and moves on to the steer hint.
		Commands.hold();
		Commands.wait(0.7f);
		Commands.release();
		Assert.False(showing("hintSpeedUp"));
		Assert.True(showing("hintSteer"));
		Commands.tilt(0.3f);
		Commands.wait(0.7f);
		Commands.tilt(0);
		Assert.Equal(GameState.State.Play, GameState.state);
		Assert.Null(Tutorial.instance);
		Assert.False(showing("hintSteer"));
		// Finishing the tutorial clears the flag, so the retry below goes straight to Play.
		Assert.False(GameData.isFirstStartGame);

		Commands.press("btPause");
		Commands.press("btRetry");
		Commands.wait(3.5f);
		Assert.Equal(GameState.State.Play, GameState.state);
	}
}
