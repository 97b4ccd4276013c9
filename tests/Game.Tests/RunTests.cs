/*
 * Plays runs with the traffic turned off and places the road's features directly: coin patterns
 * through GoldCreater, the magnet pickup, the RoadEx strips and block, and the tunnel by jumping
 * RoadController.distance. Their effects are read back from static counters, the car's speed and
 * the HUD's readouts. play() has to come first, since it starts a fresh scene, silences the log
 * and reaches Play. toLane moves the car straight into a lane's x position, so that steering
 * timing plays no part in the checks.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A run's road (issue 11): coins, the magnet, the strips, the road block's warning, the tunnel and
/// the fog, the Hide bar, the distance hints and the readouts; traffic off.
/// </summary>
public class RunTests
{
	/// <summary>
	/// These are read through GameController.instance on each use, so they follow the scene that
	/// the latest play() started.
	/// </summary>
	static Car car { get { return GameController.instance.carCtrl.currentCar; } }
	static UIPlaying hud { get { return GameController.instance.uiCtrl.uiPlaying; } }
	static RoadController road { get { return GameController.instance.roadCtrl; } }

	static void play()
	{
		Run.start();
		// Log lines are dropped.
		Host.Log = s => { };
		// Turned off before the run starts, so no traffic spawns to block or crash the car.
		GameController.instance.aiCtrl.enabled = false;
		Run.toPlay();
	}

	static void toLane(float x)
	{
		// Only x changes: the car keeps its height and its place along the road.
		car.transform.position = new Vector3(x, 0, car.transform.position.z);
	}

	static Vector3[] coins()
	{
		Transform t = GoldCreater.instance.transform;
		// The coins are GoldCreater's children, listed in child order.
		return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).position).ToArray();
	}

	/// <summary>
	/// Rounded to one decimal, so the lane positions -4.2, 0 and 4.2 compare exactly and Distinct
	/// groups them.
	/// </summary>
	static float[] coinXs() { return coins().Select(p => (float)Math.Round(p.x, 1)).ToArray(); }

	[Fact]
	public void eachPatternLaysItsCoinsAndCollectedOnesCount()
	{
		play();
		GoldCreater creater = GoldCreater.instance;
		// Expected coin counts, indexed by pattern type.
		int[] counts = { 20, 45, 26, 26, 32, 32 };
		for (int type = 0; type < GoldCreater.goldTypeCount; type++)
		{
			creater.destroyAllGolds();
			creater.createGold(type, new Vector3(0, 0, 125));
			float[] xs = coinXs();
			Assert.Equal(counts[type], xs.Length);
			Assert.All(xs, x => Assert.InRange(x, -5.5f, 5.5f));
			// Rows are 3 apart from z 125, and the row count is the coin count divided by the
			// coins per row: 2 for types 4 and 5, 3 for type 1, 1 for the rest. For example, type
			// 1 gives 45 / 3 = 15 rows with the last at 125 + 3 * 14 = 167, and type 0 gives 20
			// rows with the last at 182.
			Assert.Equal(125 + 3 * (xs.Length / (type > 3 ? 2 : type == 1 ? 3 : 1) - 1), coins().Last().z, 3);
			if (type == GoldCreater.Type_OneLine) Assert.Contains(xs.Distinct().Single(), new[] { -4.2f, 0, 4.2f });
			if (type == GoldCreater.Type_ThreeLine) Assert.Equal(new[] { -4.2f, 0, 4.2f }, xs.Distinct());
			// The S swings right then left, the opposite S the other way; fish and ellipse are mirrored halves.
			if (type == GoldCreater.Type_S_Shape) Assert.True(xs[6] > 5 && xs[19] < -5);
			if (type == GoldCreater.Type_Opposite_S_Shape) Assert.True(xs[6] < -5 && xs[19] > 5);
			// The last 16 coins are the first 16 negated in the same order, which covers all 32
			// coins of types 4 and 5.
			if (type > 3) Assert.Equal(xs.Take(16).Select(x => -x), xs.Skip(16));
		}
		creater.destroyAllGolds();
		creater.createGold(GoldCreater.Type_OneLine, new Vector3(0, 0, 20));
		// Puts the car on the single lane of the line of coins.
		toLane(coinXs()[0]);
		Assert.True(Run.until(() => creater.transform.childCount == 0, 5));
		// One more short wait lets the counter and the HUD text catch up with the last pickup.
		Commands.wait(0.1f);
		Assert.Equal(20, UIPlaying.countCoins);
		Assert.Equal("20", hud.numCoins.text);
	}

	[Fact]
	public void theMagnetPickupPullsInTheCoinsOfEveryLane()
	{
		play();
		// Only the test's pickup and coins: none of the road's own.
		road.enabled = false;
		Magnet magnet = road.magnet;
		magnet.show(30);
		toLane(magnet.transform.position.x);
		// The pickup disappears when the car reaches it.
		Assert.True(Run.until(() => !Run.showing("Magnet"), 2));
		Commands.wait(0.1f);
		Assert.True(GameController.instance.gameProp.isPropUsing(GameProp.Type.Magnet));
		Assert.True(Run.showing("magnetObject"));
		GoldCreater.instance.createGold(GoldCreater.Type_ThreeLine, new Vector3(0, 0, 60));
		Commands.wait(4);
		// 45 is the full three-line pattern, so all three lanes were collected while the car
		// stayed in one.
		Assert.Equal(45, UIPlaying.countCoins);
		// It wears off 15 s after the pickup.
		Assert.True(Run.until(() => !Run.showing("magnetObject"), 11.5f));
	}

	[Fact]
	public void theStripsChangeTheSpeedAndTheFastOneDoublesTheScore()
	{
		play();
		Commands.hold();
		// Five seconds of holding reaches the top speed, as the readout test shows with 110.
		Commands.wait(5);
		RoadEx fast = road.roadexList[(int)RoadEx.RoadEx_Type.Accelerate];
		Assert.True(fast.show(new Vector3(0, 0, 10)));
		// While the strip is current, its lane is the limit lane; -1 afterwards means there is no
		// limit.
		Assert.Equal(fast.laneType, AiCreator.limitLane);
		toLane(Lane.convertToXpos(fast.laneType));
		Assert.True(Run.until(() => hud.doubleGUI.enabled, 2));
		// At the top speed the multiplier is 5: the score grows by the distance, doubled.
		float score = UIPlaying.score, distance = UIPlaying.preDistance;
		Commands.wait(0.1f);
		Assert.Equal(2 * (UIPlaying.preDistance - distance), UIPlaying.score - score, 1);
		// The fast strip pushes the speed above the car's top speed.
		Assert.True(CarController.carSpeed > car.currentTopSpeed);
		Assert.True(Run.until(() => RoadEx.currentRoadEx == null, 10));
		Assert.False(hud.doubleGUI.enabled);
		Assert.Equal(-1, AiCreator.limitLane);

		Commands.release();
		Commands.wait(8);
		// Any feature that is still current is hidden before the slow strip is shown.
		if (RoadEx.currentRoadEx != null) RoadEx.currentRoadEx.hide();
		RoadEx slow = road.roadexList[(int)RoadEx.RoadEx_Type.Decelerate];
		Assert.True(slow.show(new Vector3(0, 0, 10)));
		toLane(Lane.convertToXpos(slow.laneType));
		Assert.True(Run.until(() => CarController.carSpeed < car.currentBaseSpeed - 5, 3));
		Assert.False(hud.doubleGUI.enabled);
		// Below 60, the readout's value at the start of a run.
		Assert.True(int.Parse(hud.numSpeed.text) < 60);
	}

	[Fact]
	public void theRoadBlockShowsTheWarningOfItsSideUntilItHasPassed()
	{
		play();
		RoadEx block = road.roadexList[(int)RoadEx.RoadEx_Type.RoadBlock];
		Assert.True(block.show(new Vector3(0, 0, 60)));
		// The warning object is picked by the block's side.
		string warning = block.laneType == Lane.Left ? "warning_L(Clone)" : "warning_R(Clone)";
		Assert.True(Run.showing(warning));
		Assert.True(Host.Find(warning).animation.isPlaying);
		Assert.False(Run.showing(block.laneType == Lane.Left ? "warning_R(Clone)" : "warning_L(Clone)"));
		// While the block is current, the road counts as two lanes.
		Assert.True(AiCreator.isTwoLanes);
		Commands.hold();
		Assert.True(Run.until(() => RoadEx.currentRoadEx == null, 10));
		Commands.wait(0.1f);
		Assert.False(Run.showing(warning));
		Assert.False(AiCreator.isTwoLanes);
		Assert.Equal(GameState.State.Play, GameState.state);
	}

	/// <summary>
	/// Passes the tunnel after the current level: entered with its coins and the left road's door, left onto the next road.
	/// </summary>
	static void throughTunnel(float switchDistance)
	{
		int level = RoadController.countLevel;
		if (RoadEx.currentRoadEx != null) RoadEx.currentRoadEx.hide();
		GameObject[] roads = road.roadObjects.Where(r => r.activeInHierarchy).ToArray();
		// Jumps just past the switch point, so one short wait enters the tunnel.
		RoadController.distance = switchDistance + 1;
		Commands.wait(0.1f);
		Assert.True(RoadController.isInTunnel);
		Assert.True(road.tunnelObject.activeInHierarchy);
		Assert.True(roads.Single().GetComponent<Road>().tunnelDoor.activeInHierarchy);
		// The tunnel lays its own coins further ahead, beyond z 200.
		Assert.Contains(coins(), p => p.z > 200);
		Commands.hold();
		Assert.True(Run.until(() => !RoadController.isInTunnel, 10));
		Commands.wait(4);
		Commands.release();
		Assert.Equal(level + 1, RoadController.countLevel);
		Assert.False(road.tunnelObject.activeInHierarchy);
		// A different road object is now active than before the tunnel.
		Assert.NotSame(roads[0], road.roadObjects.Single(r => r.activeInHierarchy));
	}

	[Fact]
	public void tunnelsJoinTheLevelsAndFromLevelThreeFogComesAndDriveFogClearsIt()
	{
		float probability = RoadController.fogProbability;
		// Forces fog whenever it is allowed; the static is restored in finally because other tests
		// share it.
		RoadController.fogProbability = 1;
		try
		{
			play();
			Fog fog = road.fog;
			// Eleven seconds on level 1 without fog.
			Commands.wait(11);
			Assert.False(Run.showing("Fog"));
			throughTunnel(1000);
			// No fog before level 3.
			Commands.wait(11);
			Assert.False(Run.showing("Fog"));
			// Level 2 ends at 1000 + 1500 + one tunnel.
			throughTunnel(2800);
			Assert.True(Run.until(() => fog.guiTexture.color.a > 0.5f, 15));
			Assert.True(Run.showing("driveFogHint(Clone)"));
			Commands.press("btDriveFog");
			Assert.Equal("1", hud.numDriveFogCount.text);
			Assert.True(Run.until(() => !Run.showing("Fog"), 3));
			Assert.False(Run.showing("driveFogHint(Clone)"));
			Assert.False(GameData.isFirstShowFog);
		}
		finally { RoadController.fogProbability = probability; }
	}

	[Fact]
	public void theHideBarFillsWhileHiddenAndTheButtonComesBack()
	{
		play();
		Commands.press("btHide");
		Assert.Equal("1", hud.numHideCount.text);
		Assert.Equal(ButtonState.Disable, hud.btHide.state);
		Assert.True(Run.showing("hideProgressBar"));
		Commands.wait(5);
		// About half after 5 s: the bar fills over roughly 10 s and is gone by 10.5 s.
		Assert.InRange(hud.hideProgressBar.yProgress, 0.4f, 0.6f);
		Commands.wait(5.5f);
		Assert.False(Run.showing("hideProgressBar"));
		Assert.Equal(ButtonState.Normal, hud.btHide.state);
	}

	[Fact]
	public void theDistanceHintsAndTheSpeedAndMultiplierReadouts()
	{
		play();
		Assert.Equal("60", hud.numSpeed.text);
		Assert.Same(hud.texturesMultiplierNum[0], hud.multiplierNum.texture);
		Commands.hold();
		Commands.wait(5);
		Assert.Equal("110", hud.numSpeed.text);
		// The multiplier reaches its last texture and its bar is full at top speed.
		Assert.Same(hud.texturesMultiplierNum[4], hud.multiplierNum.texture);
		Assert.Equal(1, hud.multiplierProgressBar.xProgress);
		Commands.release();

		foreach (int thousands in new[] { 1, 2, 5 })
		{
			// Just under each thousand there is no hint; just past it, the hint shows that
			// thousand, and it is gone 2.5 s later.
			RoadController.distance = thousands * 1000 - 20;
			Commands.wait(0.1f);
			Assert.DoesNotContain("distanceHintNum", Commands.screen());
			RoadController.distance = thousands * 1000 + 1;
			Commands.wait(0.1f);
			Assert.Contains("distanceHintNum=" + thousands, Commands.screen());
			Commands.wait(2.5f);
			Assert.DoesNotContain("distanceHintNum", Commands.screen());
		}
	}
}
