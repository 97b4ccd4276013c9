using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;
using static Run;

/// <summary>
/// The screens through the scene: options, scores, pause, game over with the rate prompt, save-me's
/// exits and hints, the main menu's More Games and Escape.
/// </summary>
public class ScreensTests
{
	static string text(string name) { return Host.Find(name).guiText.text; }

	static MyButton button(string name) { return Host.Find(name).GetComponent<MyButton>(); }

	/// <summary>
	/// What the activity stand-in and the game printed while the action ran.
	/// </summary>
	static string logged(Action action)
	{
		StringBuilder lines = new StringBuilder();
		Action<string> log = Host.Log;
		Host.Log = line => lines.AppendLine(line);
		try { action(); } finally { Host.Log = log; }
		return lines.ToString();
	}

	/// <summary>
	/// A new data folder holding a copy of the saved file as it is now (if there is one).
	/// </summary>
	static string copyOf(string path)
	{
		string copy = Directory.CreateTempSubdirectory().FullName;
		string file = Path.Combine(path, "PlayerPrefs1.txt");
		if (File.Exists(file)) File.Copy(file, Path.Combine(copy, "PlayerPrefs1.txt"));
		return copy;
	}

	[Fact]
	public void optionsTogglesAreSavedOnLeavingAndDefaultsRestore()
	{
		string path = start();
		Commands.press("btOptions");
		foreach (string b in new[] { "btMusic", "btSound", "btControl_Pro", "btHandLeft" }) Commands.press(b);
		Assert.False(GameData.isMusicing || GameData.isSounding || GameData.isControlNovice || GameData.isRightHand);
		string unsaved = copyOf(path);
		Commands.press("btBack");
		Assert.True(showing("UIMainMenu"));

		Scenes.start(unsaved);
		Assert.True(GameData.isMusicing && GameData.isSounding && GameData.isControlNovice && GameData.isRightHand);
		Scenes.start(copyOf(path));
		Assert.False(GameData.isMusicing || GameData.isSounding || GameData.isControlNovice || GameData.isRightHand);
		Assert.False(AudioController.instance.music.isPlaying);
		Commands.press("btOptions");
		Commands.wait(1.1f);
		UIOptions options = GameController.instance.uiCtrl.uiOptions;
		Assert.Same(options.textureHandLeftOn, Host.Find("btHandLeft").guiTexture.texture);
		Assert.Same(options.textureLabelProOn, options.labelPro.texture);

		Commands.press("btDefault");
		Assert.True(GameData.isMusicing && GameData.isSounding && GameData.isControlNovice && GameData.isRightHand);
		Assert.True(AudioController.instance.music.isPlaying);
		Assert.Same(options.textureHandRightOn, Host.Find("btHandRight").guiTexture.texture);
		Commands.escape();
		Assert.True(showing("UIMainMenu"));
	}

	[Fact]
	public void scoresShowTheTopTenWithTheirCars()
	{
		start();
		GameData.currentCar = 6;
		for (int s = 1; s <= 10; s++) GameData.insertScore(s);
		GameData.saveCurrentCar(2);
		GameController.instance.carCtrl.selectCar(2);
		toPlay();
		crashOut();
		int score = (int)UIPlaying.score;
		Commands.press("no");
		Commands.press("btMainMenu");
		Commands.press("btScores");
		Commands.wait(1.1f);
		Assert.Equal(score.ToString(), text("scores0"));
		Assert.Equal("Snow White", text("names0"));
		for (int i = 1; i < 10; i++)
		{
			Assert.Equal((11 - i).ToString(), text("scores" + i));
			Assert.Equal("Dark Knight", text("names" + i));
		}
		Commands.press("btBack");
		Assert.True(showing("UIMainMenu"));
	}

	[Fact]
	public void pauseShowsTheSoundSettingAndTheFeatureView()
	{
		start();
		toPlay();
		Assert.Contains("activity: internalShowFeatureView()", logged(() => Commands.press("btPause")));
		UIPause pause = GameController.instance.uiCtrl.uiPause;
		Assert.Same(pause.textureSoundOn, Host.Find("btSound").guiTexture.texture);
		Commands.press("btSound");
		Assert.Same(pause.textureSoundOff, Host.Find("btSound").guiTexture.texture);
		Assert.Contains("activity: internalHideFeatureView()", logged(() => Commands.press("btResume")));
		Commands.press("btPause");
		Assert.Same(pause.textureSoundOff, Host.Find("btSound").guiTexture.texture);
	}

	[Fact]
	public void gameOverShowsTheRunRatesOnceAndShares()
	{
		start();
		GameData.insertScore(1);
		toPlay();
		GameData.saveGoldAmounts(2500);
		UIPlaying.countCoins += 4;
		crashOut();
		int score = (int)UIPlaying.score;
		Assert.True(showing("UIRate"));
		Assert.Equal(ButtonState.Disable, button("btRetry").state);
		Assert.Contains("activity: internalDirectToMarket()", logged(() => Commands.press("yes")));
		Assert.False(showing("UIRate"));
		Assert.Equal(ButtonState.Normal, button("btRetry").state);
		Assert.Equal(score.ToString(), text("numBestScore"));
		Assert.Equal(((int)RoadController.distance).ToString(), text("numDistance"));
		Assert.Equal("4", text("numCoins"));
		// The four items and the first locked car (2000); the next car costs 5000.
		Assert.Equal("5", text("numCanBuyItemsCount"));
		Assert.True(showing("newBestObject"));
		Assert.Contains("activity: internalShareFacebook(infinite, " + score + ")", logged(() => Commands.press("btFacebook")));

		// A run below the best: no new best, and no second rate prompt; then back to the main menu.
		GameData.insertScore(100000);
		Commands.press("btRetry");
		Commands.wait(3.5f);
		crashOut();
		Commands.wait(0.2f);
		Assert.False(showing("UIRate"));
		Assert.False(showing("newBestObject"));
		Assert.Equal("100000", text("numBestScore"));
		Commands.press("btMainMenu");
		Commands.wait(0.2f);
		Assert.True(showing("UIMainMenu"));
		Assert.Equal(GameState.State.UI, GameState.state);
	}

	static void assertBackOnGameOver()
	{
		Assert.False(showing("UISaveMe"));
		Assert.True(showing("UIGameOver"));
		Assert.Equal(GameState.State.SaveMe, GameState.state);
		Assert.Equal(ButtonState.Normal, button("btRetry").state);
		Assert.Equal(ButtonState.Normal, button("btSaveMe").state);
	}

	[Fact]
	public void saveMeHintsStepBackAndExitsEndTheRun()
	{
		gameOverWithoutLives();
		GameData.saveGoldAmounts(0);
		Commands.press("btSaveMe");
		Assert.Equal(ButtonState.Disable, button("btRetry").state);

		// Too little gold: the hint; No and Escape close it, Yes opens more coins, Escape steps back.
		Commands.press("btBuy");
		Assert.True(showing("btNo"));
		Assert.Equal(ButtonState.Disable, button("btBuy").state);
		Commands.press("btNo");
		Assert.False(showing("dialogHintBuy"));
		Commands.press("btBuy");
		Commands.escape();
		Assert.False(showing("dialogHintBuy"));
		Assert.Equal(ButtonState.Normal, button("btBuy").state);
		Commands.press("btBuy");
		Commands.press("btYes");
		Assert.True(showing("btPacks0"));
		Commands.escape();
		Assert.False(showing("windowMoreCoinsObject"));
		Assert.Equal(ButtonState.Normal, button("btBuy").state);

		// The exit, then Escape, end the run: back to the game over, which save-me opens over again.
		Commands.press("btExit_Buy");
		assertBackOnGameOver();
		Commands.press("btSaveMe");
		Commands.escape();
		assertBackOnGameOver();
		Commands.press("btRetry");
		Assert.Equal(GameState.State.Prepare, GameState.state);
	}

	[Fact]
	public void moreGamesCallsTheActivityAndClearsItsDotEscapeQuits()
	{
		start();
		Commands.wait(1.1f);
		GUITexture dot = Host.Find("moreGameRedDot").guiTexture;
		// The stand-in's activity is never connected to the server: no dot.
		Assert.False(dot.enabled);
		dot.enabled = true;
		Assert.Contains("activity: internalMoreGames()", logged(() => Commands.press("btMoreGames")));
		Assert.False(dot.enabled);
		Assert.True(UIMainMenu.HasHitMoreGame);
		Assert.Contains("activity: internalQuitGame()", logged(() => Commands.escape()));
		Assert.True(Host.QuitRequested);
	}
}
