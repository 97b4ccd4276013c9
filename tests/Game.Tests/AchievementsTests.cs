using System.IO;
using UnityEngine;
using Xunit;
using static Run;

/// <summary>
/// Achievements and statistics through the scene: the first game, an event's target, the list, the totals.
/// </summary>
public class AchievementsTests
{
	/// <summary>
	/// Waits for the hint of that achievement to show; false if it does not within the time.
	/// </summary>
	static bool hintShows(string name, float seconds)
	{
		for (float t = 0; t < seconds; t += 0.1f)
		{
			GameObject hint = Host.Find("achievementHint");
			if (hint != null && Host.Find("achievementHintName").guiText.text == name) return UIController.instance.isAchievementsHinting();
			Commands.wait(0.1f);
		}
		return false;
	}

	[Fact]
	public void firstGameEarnsAchievementZeroThenOwnedItemsReplaceTheStarterStock()
	{
		string path = start();
		toPlay();
		GameProp props = GameController.instance.gameProp;
		Assert.False(GameData.achivements[0]);
		Assert.Equal(new[] { 2, 2, 2, 0 }, props.getPropsInPack());
		Commands.press("btHide");
		Assert.Equal(1, props.getPropAmounts(GameProp.Type.Hide));
		int gold = GameData.goldAmounts;
		bool[] had = (bool[])GameData.achivements.Clone();
		crashOut();
		Assert.True(GameData.achivements[0]);
		Assert.Equal(gold + UIPlaying.countCoins + newBonuses(had), GameData.goldAmounts);
		Assert.True(hintShows("Rookie", 12));

		// The next run takes the items left, not the starter stock; so does a fresh start.
		Commands.press("no");
		Commands.press("btRetry");
		Assert.Equal(GameState.State.Prepare, GameState.state);
		Assert.Equal(1, props.getPropAmounts(GameProp.Type.Hide));
		Assert.Equal(GameData.ownedItems, props.getPropsInPack());
		Scenes.start(path);
		Assert.True(GameData.achivements[0]);
		GameController.instance.gameProp.init();
		Assert.Equal(1, GameController.instance.gameProp.getPropAmounts(GameProp.Type.Hide));
	}

	[Fact]
	public void anEventReachingItsTargetObtainsItsAchievementOnce()
	{
		start();
		toPlay();
		int index = (int)ACHIVMENT_TYPE.Overtaker;
		int target = AchievementsSystem.achievementsContents[index].target;
		for (int i = 1; i < target; i++) EventManager.onPassCar();
		Assert.False(GameData.achivements[index]);
		Assert.Equal(" (" + (target - 1) + "/" + target + ")", AchievementsSystem.getAchievementProgress(ACHIVMENT_TYPE.Overtaker));
		int gold = GameData.goldAmounts;
		EventManager.onPassCar();
		Assert.True(GameData.achivements[index]);
		Assert.Equal(gold + AchievementsSystem.achievementsContents[index].bonus, GameData.goldAmounts);
		Assert.True(hintShows("Overtaker", 1));

		// Once only: more passes, in this run or the next, pay nothing and show no hint.
		Commands.wait(4);
		Assert.False(UIController.instance.isAchievementsHinting());
		gold = GameData.goldAmounts;
		for (int i = 0; i < target; i++) EventManager.onPassCar();
		EventManager.onGameStart();
		for (int i = 0; i < target; i++) EventManager.onPassCar();
		Assert.Equal(gold, GameData.goldAmounts);
		Assert.False(UIController.instance.isAchievementsHinting());

		// A total kept in the statistics: the tenth Hide, used by the button.
		GameData.statistics[2] = 9;
		Commands.press("btHide");
		Assert.True(GameData.achivements[(int)ACHIVMENT_TYPE.GhostDriver]);
	}

	[Fact]
	public void theScreenListsEveryAchievementAndTheListScrollsAndSpringsBack()
	{
		start();
		GameData.obtainAchievement(0);
		GameData.statistics[0] = 1234;
		Commands.press("btAchievements");
		Commands.wait(1.5f);
		UIAchievements screen = UIController.instance.uiAchievements;
		Assert.Equal(AchievementsSystem.achievementsContents.Length, screen.listItems.Length);
		Assert.Equal("Rookie", screen.listItems[0].name.text);
		Assert.NotSame(UIAchievementsItem.matGrayName, screen.listItems[0].name.material);
		UIAchievementsItem far = screen.listItems[(int)ACHIVMENT_TYPE.LongHaul];
		Assert.Equal("Long Haul (1234/50000)", far.name.text);
		Assert.Equal(Color.gray, far.name.material.color);
		Assert.Equal(Color.gray, far.describe.material.color);

		// Dragged down past the top, it springs back; up, it scrolls; far up, it stops at the bottom end.
		Transform list = screen.uiList.transform;
		float top = list.position.y;
		Commands.drag(-150);
		Assert.Equal(top, list.position.y, 3);
		Commands.drag(200);
		Assert.True(list.position.y > top + 0.1f);
		Commands.drag(5000);
		float height = 60 + screen.spaceOfItem;
		float end = top + ((screen.listItems.Length - 1) * height + 60 - Screen.height) / Screen.height;
		Assert.Equal(end, list.position.y, 3);
		Assert.True(screen.listItems[screen.listItems.Length - 1].background.enabled);
		Assert.False(screen.listItems[0].background.enabled);
	}

	[Fact]
	public void statisticsAddUpAndPersist()
	{
		string path = start();
		GameData.saveGoldAmounts(1000);
		Commands.press("btStore");
		Commands.press("btItems1");
		Assert.Equal(UIStore.itmesPrice[1], GameData.statistics[4]);
		Commands.press("btBack");
		toPlay();
		Commands.hold();
		Commands.wait(3);
		Commands.release();
		Commands.press("btHide");
		crashOut();
		Assert.Equal(RoadController.distance, GameData.statistics[0], 1);
		Assert.Equal(UIPlaying.countTime, GameData.statistics[1], 1);
		Assert.True(GameData.statistics[1] > 3);
		Assert.Equal(1, GameData.statistics[2]);
		float[] totals = (float[])GameData.statistics.Clone();
		Scenes.start(path);
		for (int i = 0; i < totals.Length; i++) Assert.Equal((int)totals[i], GameData.statistics[i]);
	}
}
