using UnityEngine;

/// <summary>
/// The achievements, one for each kind of event EventManager forwards. Index 0 is the first game.
/// </summary>
public enum ACHIVMENT_TYPE
{
	FirstGame,		// onGameOver
	NewWheels,		// onGameStart
	Survivor,		// onRecoverEnter
	TunnelRat,		// onExitTunnel
	GhostDriver,	// onUseItem
	SecondChance,	// onRecoverLife
	Magnetic,		// onGoldMagnet
	Overtaker,		// onPassCar
	WallRider,		// onCollideSide
	RoadblockRam,	// onCollideRoadBlock
	VanishingAct,	// onHideEnter
	Phantom,		// onHideExit
	EasyRider,		// onSlowDownUpdate
	FullThrottle,	// onSpeedUpUpdate
	Booster,		// onEnterAccelerateRoad
	StickyTyres,	// onEnterDecelerateRoad
	HighScorer,		// onScoreUpdate
	LongHaul,		// onDistanceUpdate
	Regular,		// onPlayTimeUpdate
	TestDriver,		// onSwitchCar
	Collector,		// onBuyCar
	CoinGrabber,	// onGetGoldUpdate
	PiggyBank,		// onSaveGoldUpdate
	BigSpender,		// onUseGold
}

/// <summary>
/// Counts the game's events and obtains an achievement once its count reaches the target: it is
/// stored in GameData, its bonus is paid into the gold and UIController shows its hint. Totals kept
/// over all games come from GameData (statistics, gold, car locks); the other counts are per run.
/// </summary>
public class AchievementsSystem
{
	public class AchievementContent
	{
		public string name;
		public string describe;
		public int bonus;
		public int target;

		public AchievementContent(string name, string describe, int bonus, int target)
		{
			this.name = name;
			this.describe = describe;
			this.bonus = bonus;
			this.target = target;
		}
	}

	/// <summary>
	/// Indexed by ACHIVMENT_TYPE.
	/// </summary>
	public static AchievementContent[] achievementsContents = new AchievementContent[] {
		new AchievementContent("Rookie", "Finish your first race", 100, 1),
		new AchievementContent("New Wheels", "Start a race in a car other than the first", 200, 1),
		new AchievementContent("Survivor", "Recover from 2 crashes in one race", 150, 2),
		new AchievementContent("Tunnel Rat", "Drive through 3 tunnels in one race", 300, 3),
		new AchievementContent("Ghost Driver", "Use Hide 10 times in all", 300, 10),
		new AchievementContent("Second Chance", "Use a Life to go on after a crash", 100, 1),
		new AchievementContent("Magnetic", "Pull 30 coins with the magnet in one race", 200, 30),
		new AchievementContent("Overtaker", "Pass 50 cars in one race", 300, 50),
		new AchievementContent("Wall Rider", "Scrape the side of the road", 50, 1),
		new AchievementContent("Roadblock Ram", "Crash into a road block", 50, 1),
		new AchievementContent("Vanishing Act", "Go hidden 3 times in one race", 200, 3),
		new AchievementContent("Phantom", "Pass 5 cars during one Hide", 300, 5),
		new AchievementContent("Easy Rider", "Ease off the gas 20 times in one race", 100, 20),
		new AchievementContent("Full Throttle", "Hold the gas for 60 seconds in one race", 200, 60),
		new AchievementContent("Booster", "Drive onto 3 boost strips in one race", 200, 3),
		new AchievementContent("Sticky Tyres", "Drive onto 3 slow strips in one race", 100, 3),
		new AchievementContent("High Scorer", "Score 10000 in one race", 500, 10000),
		new AchievementContent("Long Haul", "Drive 50000 in all", 500, 50000),
		new AchievementContent("Regular", "Play for 30 minutes in all", 500, 30),
		new AchievementContent("Test Driver", "Switch to another car", 50, 1),
		new AchievementContent("Collector", "Own 3 cars", 1000, 3),
		new AchievementContent("Coin Grabber", "Collect 200 coins in one race", 300, 200),
		new AchievementContent("Piggy Bank", "Save up 5000 coins", 500, 5000),
		new AchievementContent("Big Spender", "Spend 5000 coins in all", 500, 5000),
	};

	// Per-run counts, cleared when a run starts.
	static float[] counts = new float[GameData.ACHIVEMENT_TYPE_COUNT];
	static bool isSpeedingUp = false;
	static bool isHiding = false;
	static int countPassInHide = 0;

	/// <summary>
	/// The progress shown after a pending achievement's name, such as " (12/50)".
	/// </summary>
	public static string getAchievementProgress(ACHIVMENT_TYPE type)
	{
		int target = achievementsContents[(int)type].target;
		return " (" + (int)Mathf.Min(getCount(type), target) + "/" + target + ")";
	}

	static float getCount(ACHIVMENT_TYPE type)
	{
		// Statistics slots: 0 distance, 1 play time (seconds), 2 Hide uses, 4 gold spent.
		switch (type)
		{
		case ACHIVMENT_TYPE.GhostDriver:
			return GameData.statistics[2];
		case ACHIVMENT_TYPE.LongHaul:
			return GameData.statistics[0];
		case ACHIVMENT_TYPE.Regular:
			return GameData.statistics[1] / 60;
		case ACHIVMENT_TYPE.BigSpender:
			return GameData.statistics[4];
		case ACHIVMENT_TYPE.PiggyBank:
			return GameData.goldAmounts;
		case ACHIVMENT_TYPE.CoinGrabber:
			return UIPlaying.countCoins;
		case ACHIVMENT_TYPE.Collector:
			return countOwnedCars();
		default:
			return counts[(int)type];
		}
	}

	static int countOwnedCars()
	{
		int count = 0;
		for (int i = 0; i < GameData.CAR_COUNT; i++)
		{
			if (!GameData.carLocks[i]) count++;
		}
		return count;
	}

	static void check(ACHIVMENT_TYPE type)
	{
		check(type, getCount(type));
	}

	static void check(ACHIVMENT_TYPE type, float count)
	{
		int index = (int)type;
		if (GameData.achivements[index] || count < achievementsContents[index].target)
		{
			return;
		}
		GameData.obtainAchievement(index);
		GameData.saveGoldAmounts(GameData.goldAmounts + achievementsContents[index].bonus);
		GameData.saveData();
		UIController.instance.showAchievementHint(index);
	}

	static void add(ACHIVMENT_TYPE type, float amount)
	{
		counts[(int)type] += amount;
		check(type);
	}

	public static void onGameStart()
	{
		counts = new float[GameData.ACHIVEMENT_TYPE_COUNT];
		isSpeedingUp = false;
		isHiding = false;
		countPassInHide = 0;
		add(ACHIVMENT_TYPE.NewWheels, GameData.currentCar != 0 ? 1 : 0);
	}

	public static void onGameOver()
	{
		// The first game over earns achievement 0; GameProp.init gives the starter stock until then.
		add(ACHIVMENT_TYPE.FirstGame, 1);
	}

	public static void onRecoverEnter()
	{
		add(ACHIVMENT_TYPE.Survivor, 1);
	}

	public static void onExitTunnel()
	{
		add(ACHIVMENT_TYPE.TunnelRat, 1);
	}

	public static void onUseItem(GameProp.Type itemType)
	{
		// StatisticsSystem has already counted the use.
		check(ACHIVMENT_TYPE.GhostDriver);
	}

	public static void onRecoverLife()
	{
		add(ACHIVMENT_TYPE.SecondChance, 1);
	}

	public static void onGoldMagnet()
	{
		add(ACHIVMENT_TYPE.Magnetic, 1);
	}

	public static void onPassCar()
	{
		if (isHiding) countPassInHide++;
		add(ACHIVMENT_TYPE.Overtaker, 1);
	}

	public static void onCollideSide()
	{
		add(ACHIVMENT_TYPE.WallRider, 1);
	}

	public static void onCollideRoadBlock()
	{
		add(ACHIVMENT_TYPE.RoadblockRam, 1);
	}

	public static void onHideEnter()
	{
		isHiding = true;
		countPassInHide = 0;
		add(ACHIVMENT_TYPE.VanishingAct, 1);
	}

	public static void onHideExit()
	{
		// Counted when the car appears again; the progress keeps the run's best Hide.
		isHiding = false;
		int index = (int)ACHIVMENT_TYPE.Phantom;
		counts[index] = Mathf.Max(counts[index], countPassInHide);
		check(ACHIVMENT_TYPE.Phantom);
	}

	public static void onSlowDownUpdate()
	{
		// One ease-off for each slow down that follows a speed up.
		if (isSpeedingUp)
		{
			isSpeedingUp = false;
			add(ACHIVMENT_TYPE.EasyRider, 1);
		}
	}

	public static void onSpeedUpUpdate(float deltaTime)
	{
		isSpeedingUp = true;
		add(ACHIVMENT_TYPE.FullThrottle, deltaTime);
	}

	public static void onEnterAccelerateRoad()
	{
		add(ACHIVMENT_TYPE.Booster, 1);
	}

	public static void onEnterDecelerateRoad()
	{
		add(ACHIVMENT_TYPE.StickyTyres, 1);
	}

	public static void onScoreUpdate(float currentScore)
	{
		counts[(int)ACHIVMENT_TYPE.HighScorer] = currentScore;
		check(ACHIVMENT_TYPE.HighScorer);
	}

	public static void onDistanceUpdate(float deltaDistance)
	{
		// StatisticsSystem has already added the distance.
		check(ACHIVMENT_TYPE.LongHaul);
	}

	public static void onPlayTimeUpdate(float deltaTime)
	{
		check(ACHIVMENT_TYPE.Regular);
	}

	public static void onSwitchCar()
	{
		add(ACHIVMENT_TYPE.TestDriver, 1);
	}

	public static void onBuyCar(int carType)
	{
		// The bought car counts as owned even if it is not unlocked yet.
		check(ACHIVMENT_TYPE.Collector, countOwnedCars() + (GameData.carLocks[carType] ? 1 : 0));
	}

	public static void onGetGoldUpdate()
	{
		check(ACHIVMENT_TYPE.CoinGrabber);
	}

	public static void onSaveGoldUpdate()
	{
		check(ACHIVMENT_TYPE.PiggyBank);
	}

	public static void onUseGold(int count)
	{
		check(ACHIVMENT_TYPE.BigSpender);
	}
}
