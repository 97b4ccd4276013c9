using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Run;

/// <summary>
/// The store and the coin packs through the scene: buying, selecting a car, Play through the store,
/// save-me's buy, and a coin pack the billing refuses.
/// </summary>
public class StoreTests
{
	/// <summary>
	/// A fresh device reading a copy of the saved file.
	/// </summary>
	static void startOnCopy(string path)
	{
		string copy = Directory.CreateTempSubdirectory().FullName;
		File.Copy(Path.Combine(path, "PlayerPrefs1.txt"), Path.Combine(copy, "PlayerPrefs1.txt"));
		Scenes.start(copy);
	}

	/// <summary>
	/// A main-menu button, then the menu's move-out before the next screen opens.
	/// </summary>
	static void pressOnMenu(string name)
	{
		Commands.press(name);
		Commands.wait(1.1f);
	}

	static string text(string name) { return Host.Find(name).guiText.text; }

	[Fact]
	public void buyingTakesThePriceAndKeepsAfterReload()
	{
		string path = start();
		GameData.saveGoldAmounts(3000);
		pressOnMenu("btStore");
		Assert.True(showing("btItems0"));
		Assert.False(showing("btPlay"));
		Assert.Equal("3000", text("numGold"));
		Commands.press("btNext");
		Assert.True(showing("carLock"));
		Assert.Equal("2000", text("numCarPrice"));
		Commands.press("btCar");
		Assert.Equal(1000, GameData.goldAmounts);
		Assert.False(GameData.carLocks[1]);
		Assert.False(showing("carLock"));
		// The items last: the file holds them only if buying an item saves.
		Commands.press("btItems1");
		Commands.press("btItems0");
		Assert.Equal(1000 - 500 - 300, GameData.goldAmounts);
		Assert.Equal("1", text("numItemsCount1"));
		Assert.Equal("200", text("numGold"));

		// Too little gold buys nothing.
		Commands.press("btItems2");
		Commands.press("btNext");
		Commands.press("btCar");
		Assert.Equal(200, GameData.goldAmounts);
		Assert.Equal(new int[] { 1, 1, 0, 0 }, GameData.ownedItems);
		Assert.True(GameData.carLocks[2]);

		// The scene reloads on the same device; then a fresh device reads the saved file.
		Host.LoadLevel(0);
		Host.Frame(Commands.step);
		Assert.Equal(200, GameData.goldAmounts);
		startOnCopy(path);
		Assert.Equal(new int[] { 1, 1, 0, 0 }, GameData.ownedItems);
		Assert.False(GameData.carLocks[1]);
		Assert.True(GameData.carLocks[2]);
	}

	[Fact]
	public void selectedCarIsTheOneTheNextRunDrives()
	{
		string path = start();
		GameData.unlockCar(3);
		GameData.saveAllData();
		Commands.press("btStore");
		for (int i = 0; i < 3; i++) Commands.press("btNext");
		Commands.press("btCar");
		Assert.Equal(3, GameData.currentCar);
		Assert.Equal(ButtonState.Disable, Host.Find("btCar").GetComponent<MyButton>().state);
		Commands.press("btBack");
		Assert.True(showing("UIMainMenu"));

		Commands.press("btPlay");
		Commands.press("btPlay");
		Assert.Equal(GameState.State.Prepare, GameState.state);
		CarController carCtrl = GameController.instance.carCtrl;
		Assert.Same(carCtrl.carList[3], carCtrl.currentCar);
		Assert.True(carCtrl.currentCar.gameObject.activeInHierarchy);

		startOnCopy(path);
		Assert.Equal(3, GameController.instance.carCtrl.carIndex);
		Assert.StartsWith("car3", GameController.instance.carCtrl.currentCar.name);
	}

	[Fact]
	public void playOnTheMainMenuGoesThroughTheStoreToARun()
	{
		start();
		pressOnMenu("btPlay");
		Assert.True(showing("UIStore"));
		Assert.False(showing("UIMainMenu"));
		Assert.False(showing("btItems0"));
		Commands.press("btBack");
		Assert.True(showing("UIMainMenu"));
		Assert.False(showing("UIStore"));
		Commands.press("btPlay");
		Commands.press("btPlay");
		Assert.False(showing("UIStore"));
		Assert.Equal(GameState.State.Prepare, GameState.state);
		Commands.wait(3.5f);
		Assert.Equal(GameState.State.Tutorial, GameState.state);
	}

	/// <summary>
	/// A run without lives, crashed out, then the game over's save-me: the buy window.
	/// </summary>
	static void toSaveMe()
	{
		gameOverWithoutLives();
		Commands.press("btSaveMe");
		Assert.Equal(GameState.State.SaveMe, GameState.state);
		Assert.True(showing("UISaveMe"));
		Assert.True(showing("btBuy"));
	}

	static void assertRunGoesOn()
	{
		Assert.False(showing("UISaveMe"));
		Assert.False(showing("UIGameOver"));
		Commands.wait(4);
		Assert.Equal(GameState.State.Play, GameState.state);
	}

	[Fact]
	public void saveMeBuysALifeAtItsPriceAndTheRunGoesOn()
	{
		toSaveMe();
		GameData.saveGoldAmounts(1500);
		bool[] had = (bool[])GameData.achivements.Clone();
		Commands.press("btBuy");
		Assert.Equal(1500 - UIStore.itmesPrice[(int)UIStore.StoreItems.ItemLife] + newBonuses(had), GameData.goldAmounts);
		Assert.Equal(0, GameProp.instance.getPropAmounts(GameProp.Type.Life));
		assertRunGoesOn();
	}

	[Fact]
	public void coinPackIsRefusedAsUnpaidAndThePanelUnfreezes()
	{
		toSaveMe();
		GameData.saveGoldAmounts(0);
		Commands.press("btBuy");
		Commands.press("btYes");
		Assert.True(showing("btPacks1"));

		string asked = null;
		bool frozenWhileAsked = false;
		Action<string> log = Host.Log;
		Host.Log = line => { if (line.Contains("internalPurchase")) { asked = line; frozenWhileAsked = UIMoreCoins.isFreeze; } };
		Commands.press("btPacks1");
		Host.Log = log;
		Assert.Equal("activity: internalPurchase(windowMoreCoinsObject, 1)", asked);
		Assert.True(frozenWhileAsked);
		Assert.False(UIMoreCoins.isFreeze);
		Assert.Equal(0, GameData.goldAmounts);
		Assert.Equal(ButtonState.Normal, Host.Find("btPacks1").GetComponent<MyButton>().state);
		Assert.Equal(ButtonState.Normal, Host.Find("btExit_MoreCoins").GetComponent<MyButton>().state);

		// Only a paid answer gives the pack's coins; they then buy the life.
		Host.Find("windowMoreCoinsObject").SendMessage("onPurchaseResult", "1");
		Assert.Equal(UIMoreCoins.packCoins[1], GameData.goldAmounts);
		Assert.Equal("You have " + UIMoreCoins.packCoins[1] + " coin(s)", text("buyWindowDescribe"));
		Commands.press("btExit_MoreCoins");
		Commands.press("btBuy");
		assertRunGoesOn();
	}
}
