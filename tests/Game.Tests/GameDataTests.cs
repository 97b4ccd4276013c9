using System.IO;
using System.Reflection;
using PreviewLabs;
using UnityEngine;
using Xunit;
using static Run;

/// <summary>
/// The saved game: GameData through PlayerPrefs1, each test in a temporary persistent data path.
/// </summary>
public class GameDataTests : System.IDisposable
{
	AndroidJavaObject activity;

	public void Dispose()
	{
		GameController.isDebugMode = false;
	}

	/// <summary>
	/// A fresh device and an empty data folder, then GameData.init.
	/// </summary>
	void fresh(bool debug = false)
	{
		Host.Reset();
		GameController.isDebugMode = debug;
		GameController.currentActivity = activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		GameData.init();
	}

	static void table(params int[] s)
	{
		for (int i = 0; i < GameData.SCENE_SCORE_COUNT; i++)
		{
			GameData.scores[i] = s[i];
			GameData.carsScore[i] = 0;
		}
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void initReadsBackWhatSaveAllDataFlushed(bool debug)
	{
		fresh(debug);
		GameData.currentCar = 3;
		GameData.insertScore(500);
		GameData.currentCar = 5;
		GameData.insertScore(700);
		GameData.statistics[2] = 12.9f;
		GameData.achivements[7] = true;
		GameData.ownedItems = new int[] { 1, 2, 3, 4 };
		GameData.carLocks[0] = true;
		GameData.carLocks[4] = false;
		GameData.goldAmounts = 321;
		GameData.saveAllData();

		// Forget it all in memory, so only the file can bring it back.
		System.Array.Clear(GameData.scores);
		System.Array.Clear(GameData.carsScore);
		System.Array.Clear(GameData.statistics);
		System.Array.Clear(GameData.achivements);
		System.Array.Fill(GameData.carLocks, true);
		GameData.ownedItems = new int[GameData.ITEM_TYPE_COUNT];
		GameData.currentCar = 0;
		GameData.goldAmounts = 0;
		reopen();

		Assert.Equal(new[] { 700, 500, 0, 0, 0, 0, 0, 0, 0, 0 }, GameData.scores);
		Assert.Equal(new[] { 5, 3 }, new[] { GameData.carsScore[0], GameData.carsScore[1] });
		Assert.Equal(12f, GameData.statistics[2]);
		Assert.True(GameData.achivements[7]);
		Assert.False(GameData.achivements[6]);
		Assert.Equal(new[] { 1, 2, 3, 4 }, GameData.ownedItems);
		Assert.Equal(5, GameData.currentCar);
		Assert.Equal(new[] { false, true, true, true, false, true, true }, GameData.carLocks);
		Assert.Equal(321, GameData.goldAmounts);
		// Outside debug mode gold lives in the activity's copy; in debug mode in the PlayerPrefs1 key.
		Assert.Equal(debug ? 0 : 321, activity.Call<int>("internalGetGoldAmounts"));
		Assert.Equal(debug ? 321 : -1, PlayerPrefs1.GetInt(GameData.GOLD_AMOUNTS_NAME, -1));
	}

	[Fact]
	public void insertScoreKeepsTheTopTenInOrder()
	{
		fresh();
		Assert.False(GameData.insertScore(0));
		table(100, 90, 80, 70, 60, 50, 40, 30, 20, 10);
		GameData.currentCar = 2;
		Assert.True(GameData.insertScore(65));
		GameData.currentCar = 3;
		Assert.True(GameData.insertScore(65));
		Assert.Equal(new[] { 100, 90, 80, 70, 65, 65, 60, 50, 40, 30 }, GameData.scores);
		// Among equal scores the older one stays above.
		Assert.Equal(new[] { 2, 3, 0 }, new[] { GameData.carsScore[4], GameData.carsScore[5], GameData.carsScore[6] });
		Assert.False(GameData.insertScore(30));
		Assert.True(GameData.insertScore(150));
		Assert.Equal(new[] { 150, 100, 90, 80, 70, 65, 65, 60, 50, 40 }, GameData.scores);
	}

	[Fact]
	public void replaceScoreMovesTheRunsOwnEntry()
	{
		fresh();
		table(100, 90, 80, 80, 70, 60, 50, 40, 30, 20);
		GameData.carsScore[2] = 2;
		GameData.carsScore[3] = 1;
		GameData.currentCar = 2;
		Assert.True(GameData.replaceScore(95, 80));
		Assert.Equal(new[] { 100, 95, 90, 80, 70, 60, 50, 40, 30, 20 }, GameData.scores);
		Assert.Equal(new[] { 0, 2, 0, 1 }, new[] { GameData.carsScore[0], GameData.carsScore[1], GameData.carsScore[2], GameData.carsScore[3] });

		// An old score below the table: like insertScore, the bottom drops out.
		Assert.True(GameData.replaceScore(55, 5));
		Assert.Equal(new[] { 100, 95, 90, 80, 70, 60, 55, 50, 40, 30 }, GameData.scores);
		Assert.False(GameData.replaceScore(30, 5));
		// An old score that is not the car's own entry replaces nothing.
		Assert.False(GameData.replaceScore(97, 85));
		Assert.Equal(new[] { 100, 95, 90, 80, 70, 60, 55, 50, 40, 30 }, GameData.scores);

		// A run that tied the bottom was turned away by insertScore; going on, it is inserted as a new score.
		table(100, 90, 80, 70, 60, 50, 40, 30, 20, 10);
		Assert.False(GameData.insertScore(10));
		Assert.True(GameData.replaceScore(50, 10));
		Assert.Equal(new[] { 100, 90, 80, 70, 60, 50, 50, 40, 30, 20 }, GameData.scores);
	}

	[Fact]
	public void optionsAndFlagsPersistAndClearDataKeepsTheOptions()
	{
		fresh();
		Assert.True(GameData.isMusicing && GameData.isSounding && GameData.isControlNovice && GameData.isRightHand);
		Assert.True(GameData.isFirstStartGame && GameData.isFirstShowFog);
		GameData.saveMusic(false);
		GameData.saveSound(false);
		GameData.saveControl(false);
		GameData.saveHand(false);
		GameData.saveData();
		GameData.setFirstInGameToFalse();
		GameData.setFirsShowFogToFalse();
		reopen();
		Assert.False(GameData.isMusicing || GameData.isSounding || GameData.isControlNovice || GameData.isRightHand);
		Assert.False(GameData.isFirstStartGame || GameData.isFirstShowFog);

		GameData.insertScore(300);
		GameData.saveAllData();
		GameData.clearData();
		reopen();
		Assert.False(GameData.isMusicing || GameData.isSounding || GameData.isControlNovice || GameData.isRightHand);
		Assert.True(GameData.isFirstStartGame);
		Assert.Equal(0, GameData.getTopScore());

		GameData.resetOptions();
		reopen();
		Assert.True(GameData.isMusicing && GameData.isSounding && GameData.isControlNovice && GameData.isRightHand);
	}

	[Fact]
	public void readGoldAmountsTakesTheLargestSource()
	{
		fresh();
		PlayerPrefs1.SetInt(GameData.GOLD_AMOUNTS_NAME, 80);
		activity.Call("internalSaveGoldAmounts", 50);
		Assert.Equal(80, GameData.readGoldAmounts());
		Assert.Equal(80, activity.Call<int>("internalGetGoldAmounts"));
		activity.Call("internalSaveGoldAmounts", 100);
		Assert.Equal(100, GameData.readGoldAmounts());
		Assert.Equal(100, activity.Call<int>("internalGetGoldAmounts"));
	}

	[Fact]
	public void namesWithSeparatorsComeBackUnchanged()
	{
		fresh();
		string name = "a : b ; c:;";
		PlayerPrefs1.SetInt(name, -7);
		PlayerPrefs1.SetInt(GameData.GOLD_AMOUNTS_NAME, 42);
		PlayerPrefs1.Flush();
		reopen();
		Assert.Equal(-7, PlayerPrefs1.GetInt(name, 0));
		// GameData's own reader of the file (the one it reads from the phone's folder) parses it too.
		MethodInfo read = typeof(GameData).GetMethod("getGoldAmountsFromFile", BindingFlags.NonPublic | BindingFlags.Static);
		Assert.Equal(42, read.Invoke(null, new object[] { Application.persistentDataPath + "/PlayerPrefs1.txt" }));
	}
}
