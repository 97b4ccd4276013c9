/*
 * Plays the car through the built scene. Each test starts a run, feeds hold, release and tilt
 * through Commands, waits with until or Commands.wait, and reads speed, lane, blood, game state,
 * the speed readout and achievement progress. crashesAndRecovers checks the Crash, Recover, Play
 * sequence that a hit is expected to cause.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Run;

/// <summary>
/// The player's car and the traffic (issue 6), through the scene the example builds.
/// </summary>
public class CarTests
{
	static Car car { get { return GameController.instance.carCtrl.currentCar; } }

	/// <summary>
	/// A run from the main menu through the store to Play (tutorial already seen); traffic off unless asked.
	/// </summary>
	static void startRun(bool traffic = false)
	{
		start();
		Host.Log = s => { };
		GameController.instance.aiCtrl.enabled = traffic;
		toPlay();
	}

	static string progress(ACHIVMENT_TYPE type)
	{
		return AchievementsSystem.getAchievementProgress(type);
	}

	static GameObject traffic()
	{
		// Gives the first active object whose name starts with traffic, or null if there is none.
		return Host.Objects.Find(o => o.name.StartsWith("traffic") && o.activeInHierarchy);
	}

	static void crashesAndRecovers(int bloodLeft)
	{
		// Each phase has its own limit: 2 seconds to crash, 2 to begin recovering and 4 to be back
		// in Play, and the blood is read at the crash.
		Assert.True(until(() => GameState.state == GameState.State.Crash, 2));
		Assert.Equal(bloodLeft, car.blood);
		Assert.True(until(() => GameState.state == GameState.State.Recover, 2));
		Assert.True(until(() => GameState.state == GameState.State.Play, 4));
		Assert.Equal(car.currentBaseSpeed, CarController.carSpeed);
	}

	[Fact]
	public void holdingSpeedsUpToTopAndLettingGoSlowsToBase()
	{
		startRun();
		Assert.Equal(car.currentBaseSpeed, CarController.carSpeed);
		Assert.Equal("60", GameController.instance.uiCtrl.uiPlaying.numSpeed.text);
		Commands.hold();
		Commands.wait(1);
		// After one second of holding, the speed must lie at least 1 inside both limits, so it is
		// still climbing.
		Assert.InRange(CarController.carSpeed, car.currentBaseSpeed + 1, car.currentTopSpeed - 1);
		Commands.wait(4);
		Assert.Equal(car.currentTopSpeed, CarController.carSpeed);
		Assert.Equal("110", GameController.instance.uiCtrl.uiPlaying.numSpeed.text);
		Commands.release();
		Commands.wait(5);
		Assert.Equal(car.currentBaseSpeed, CarController.carSpeed);
		Assert.Equal("60", GameController.instance.uiCtrl.uiPlaying.numSpeed.text);
	}

	[Fact]
	public void tiltingMovesAcrossTheLanesAndTheSideTakesOneBlood()
	{
		startRun();
		Assert.Equal(Lane.Middle, Lane.inLane(car.transform.position.x));
		Commands.tilt(0.5f);
		Assert.True(until(() => Lane.inLane(car.transform.position.x) == Lane.Right, 2));
		Commands.tilt(-0.5f);
		Assert.True(until(() => Lane.inLane(car.transform.position.x) == Lane.Left, 3));
		Assert.Equal(3, car.blood);

		// Pushed on into the edge: it stays on the road, and the side takes a blood.
		Commands.tilt(-1);
		crashesAndRecovers(2);
		// Immune for a while, it is still kept on the road.
		Commands.wait(0.5f);
		// -6.3 is taken as the road's left edge, and the car's centre must stay at least half its
		// rendered width inside it, with 0.01 of slack.
		Assert.True(car.transform.position.x >= -6.3f + 0.5f * car.renderer.bounds.size.x - 0.01f);
		Commands.tilt(0);
		Assert.InRange(car.transform.position.x, -6.3f + 1, 0);
		Assert.StartsWith(" (1/", progress(ACHIVMENT_TYPE.WallRider));
	}

	[Fact]
	public void aLevelSwitchShiftsUpAndTheReadoutFollows()
	{
		startRun();
		float baseSpeed = car.currentBaseSpeed, topSpeed = car.currentTopSpeed;
		// A distance of 1000 puts the car in a tunnel on the next frame, and holding is then
		// expected to reach level 2.
		RoadController.distance = 1000;
		Host.Frame(Commands.step);
		Assert.True(RoadController.isInTunnel);
		if (RoadEx.currentRoadEx != null) RoadEx.currentRoadEx.hide();
		Commands.hold();
		Assert.True(until(() => RoadController.countLevel == 2, 10));
		Commands.wait(2);
		Assert.Equal(baseSpeed + car.speedStepPerLevel, car.currentBaseSpeed);
		Assert.Equal(topSpeed + car.speedStepPerLevel, car.currentTopSpeed);
		Assert.Equal(car.currentTopSpeed, CarController.carSpeed);
		// One step per level moves the readouts from 110 and 60 to 130 and 80.
		Assert.Equal("130", GameController.instance.uiCtrl.uiPlaying.numSpeed.text);
		Commands.release();
		Commands.wait(5);
		Assert.Equal(car.currentBaseSpeed, CarController.carSpeed);
		Assert.Equal("80", GameController.instance.uiCtrl.uiPlaying.numSpeed.text);
	}

	[Fact]
	public void hittingTrafficTakesOneBloodCrashesAndRecovers()
	{
		startRun(true);
		Assert.True(until(() => traffic() != null, 5));
		// Placed 3 ahead of the car in its own lane, the traffic is hit at once.
		traffic().transform.position = car.transform.position + new Vector3(0, 0, 3);
		crashesAndRecovers(2);
	}

	[Fact]
	public void theRoadBlockTakesOneBlood()
	{
		startRun();
		RoadEx block = GameController.instance.roadCtrl.roadexList[(int)RoadEx.RoadEx_Type.RoadBlock];
		Assert.True(block.show(new Vector3(0, 0, 30)));
		Commands.tilt(block.laneType == Lane.Left ? -0.5f : 0.5f);
		// The wait also ends when the state leaves Play, since the car can hit the block before
		// its centre counts as being in that lane.
		Assert.True(until(() => Lane.inLane(car.transform.position.x) == block.laneType || GameState.state != GameState.State.Play, 2));
		Commands.tilt(0);
		crashesAndRecovers(2);
		Assert.StartsWith(" (1/", progress(ACHIVMENT_TYPE.RoadblockRam));
	}

	[Fact]
	public void withNoBloodLeftTheRunEnds()
	{
		startRun();
		// Three hits on the right side take the blood from 3 to 2, 1 and 0; after the last hit no
		// recovery is awaited, and the run must end.
		for (int blood = 2; blood >= 0; blood--)
		{
			Commands.tilt(1);
			Assert.True(until(() => GameState.state == GameState.State.Crash, 2));
			Commands.tilt(0);
			Assert.Equal(blood, car.blood);
			if (blood > 0)
			{
				Assert.True(until(() => GameState.state == GameState.State.Play, 4));
				// Out of the god time that follows a crash.
				Commands.wait(2);
			}
		}
		Assert.True(until(() => GameState.state == GameState.State.Over, 2));
	}

	[Fact]
	public void hiddenTheCarPassesThroughTrafficAndPassingIsCounted()
	{
		startRun(true);
		Assert.True(until(() => traffic() != null, 5));
		Commands.press("btHide");
		Assert.True(GameController.instance.gameProp.isPropUsing(GameProp.Type.Hide));
		GameObject other = traffic();
		other.transform.position = car.transform.position + new Vector3(0, 0, 1);
		Assert.StartsWith(" (0/", progress(ACHIVMENT_TYPE.Overtaker));
		Commands.wait(1);
		Assert.Equal(GameState.State.Play, GameState.state);
		Assert.Equal(3, car.blood);
		// Being more than 4 behind the car shows that it was passed, which counts one toward
		// Overtaker.
		Assert.True(other.transform.position.z < car.transform.position.z - 4);
		Assert.StartsWith(" (1/", progress(ACHIVMENT_TYPE.Overtaker));
	}
}
