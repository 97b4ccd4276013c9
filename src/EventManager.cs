using UnityEngine;

/// <summary>
/// Fans game events out to achievements and, for some, statistics; each method only forwards its
/// arguments.
/// </summary>
public class EventManager
{
	// Game start.
	public static void onGameStart()
	{
		AchievementsSystem.onGameStart();
	}
	
	// Game over.
	public static void onGameOver()
	{
		AchievementsSystem.onGameOver();
	}
	
	// Recover enter.
	public static void onRecoverEnter()
	{
		AchievementsSystem.onRecoverEnter();
	}
	
	// Exit tunnel.
	public static void onExitTunnel()
	{
		AchievementsSystem.onExitTunnel();
	}
	
	// Use prop.
	public static void onUseItem(GameProp.Type itemType)
	{
		// Statistics are updated before achievements for item use.
		StatisticsSystem.onUseItem(itemType);
		
		AchievementsSystem.onUseItem(itemType);
	}
	
	// Recover life.
	public static void onRecoverLife()
	{
		AchievementsSystem.onRecoverLife();
	}
	
	// Gold magnet.
	public static void onGoldMagnet()
	{
		AchievementsSystem.onGoldMagnet();
	}
	
	// Pass car.
	public static void onPassCar()
	{
		AchievementsSystem.onPassCar();
	}
	
	// Collide side.
	public static void onCollideSide()
	{
		AchievementsSystem.onCollideSide();
	}
	
	// Collide road block.
	public static void onCollideRoadBlock()
	{
		AchievementsSystem.onCollideRoadBlock();
	}
	
	// Hide enter.
	public static void onHideEnter()
	{
		AchievementsSystem.onHideEnter();
	}
	
	// Hide exit.
	public static void onHideExit()
	{
		AchievementsSystem.onHideExit();
	}
	
	// Slow down update.
	public static void onSlowDownUpdate()
	{
		AchievementsSystem.onSlowDownUpdate();
	}
	
	// Speed up uptate.
	public static void onSpeedUpUpdate(float deltaTime)
	{
		AchievementsSystem.onSpeedUpUpdate(deltaTime);
	}
	
	// Enter accelerate road.
	public static void onEnterAccelerateRoad()
	{
		AchievementsSystem.onEnterAccelerateRoad();
	}
	
	// Enter Decelerate road.
	public static void onEnterDecelerateRoad()
	{
		AchievementsSystem.onEnterDecelerateRoad();
	}
	
	// Score update.
	public static void onScoreUpdate(float currentScore)
	{
		AchievementsSystem.onScoreUpdate(currentScore);
	}
	
	// Distance update.
	public static void onDistanceUpdate(float deltaDistance)
	{
		// deltaDistance is the distance since the last call, not a running total.
		StatisticsSystem.onDistanceUpdate(deltaDistance);
		
		AchievementsSystem.onDistanceUpdate(deltaDistance);
	}
	
	// Play time update.
	public static void onPlayTimeUpdate(float deltaTime)
	{
		// deltaTime is the play time since the last call; both systems sum it themselves.
		StatisticsSystem.onPlayTimeUpdate(deltaTime);
		
		AchievementsSystem.onPlayTimeUpdate(deltaTime);
	}
	
	// Switch car.
	public static void onSwitchCar()
	{
		AchievementsSystem.onSwitchCar();
	}
	
	// Buy car.
	public static void onBuyCar(int carType)
	{
		AchievementsSystem.onBuyCar(carType);
	}
	
	// Get gold update.
	public static void onGetGoldUpdate()
	{
		AchievementsSystem.onGetGoldUpdate();
	}
	
	// Save gold update.
	public static void onSaveGoldUpdate()
	{
		AchievementsSystem.onSaveGoldUpdate();
	}
	
	// Use gold.
	public static void onUseGold(int count)
	{
		// Statistics record gold spending before achievements see it.
		StatisticsSystem.onUseGold(count);
		
		AchievementsSystem.onUseGold(count);
	}
}
