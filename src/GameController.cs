using UnityEngine;

/// <summary>
/// The game's start and flow. It loads the saved data, opens the screen enterMode names, and moves
/// the game through its states: every change calls the old state's exit handler and the new state's
/// enter handler on each controller (on&lt;State&gt;Exit / on&lt;State&gt;Enter).
/// </summary>
public class GameController : MonoBehaviour
{
	/// <summary>
	/// The screen a freshly loaded game scene opens.
	/// </summary>
	public enum EnterMode
	{
		UI_MainMenu,
		UI_Store_Play,
	}

	public static GameController instance;
	
	/// <summary>
	/// Debug mode runs without the Android activity; gold is then kept in PlayerPrefs1.
	/// </summary>
	public static bool isDebugMode = false;
	public static bool isAdFree = false;
	/// <summary>
	/// False: the movers update in Update (nothing calls Road.updatePos2).
	/// </summary>
	public static bool isUseFixedUpdate = false;
	/// <summary>
	/// The game level last loaded (0 or 1); EmptyScene loads the other one.
	/// </summary>
	public static int currentLevel;
	public static EnterMode enterMode = EnterMode.UI_MainMenu;
	/// <summary>
	/// Game overs since the last small full-screen ad (UIGameOver counts them).
	/// </summary>
	public static int gameOverCount = 0;
	public static AndroidJavaObject currentActivity;
	
	/// <summary>
	/// The controllers the states are handed to, and the props of the run.
	/// </summary>
	public UIController uiCtrl;
	public CarController carCtrl;
	public RoadController roadCtrl;
	public AiController aiCtrl;
	public GameProp gameProp;
	/// <summary>
	/// The first-start tutorial, played where the first run would go into Play.
	/// </summary>
	public Tutorial tutorial;
	
	// The score this run put in the table (-1: none yet); a run continued after save-me replaces it.
	int recordedScore = -1;
	// The frame the pause last began or ended: the Back key that did it is not read again that frame
	// by the other screen (UIPlaying pauses on it, UIPause resumes on it).
	int pauseChangeFrame = -1;
	
	void Awake()
	{
		instance = this;
		currentLevel = Application.loadedLevel;
		// A menu reached from the pause screen comes with the time still stopped.
		Time.timeScale = 1;
		// A fresh scene: no state handler of the scene left behind is called.
		GameState.state = GameState.State.Null;
		
		if (!isDebugMode)
		{
			currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		}
		
		GlobalDefine.init();
		GameData.init();
	}
	
	void Start()
	{
		carCtrl.init();
		roadCtrl.init();
		aiCtrl.init();
		
		setState(GameState.State.UI);
		
		if (enterMode == EnterMode.UI_Store_Play)
		{
			uiCtrl.uiStore.show(UIStore.EnterMode.EnterForPlay, false);
		}
		else
		{
			uiCtrl.uiMainMenu.show();
		}
	}
	
	void Update()
	{
		MySmoothDeltaTime.insertDeltaTime(Time.deltaTime);
	}
	
	///////////////////////////////////////////////////////////////////////////
	/// Full-screen ad (activity calls).
	///////////////////////////////////////////////////////////////////////////
	
	public static void showFullScreenSmall()
	{
		if (!isDebugMode && !isAdFree) currentActivity.Call("internalShowFullScreenSmall");
	}
	
	public static void hideFullScreenSmall()
	{
		if (!isDebugMode && !isAdFree) currentActivity.Call("internalHideFullScreenSmall");
	}
	
	public static bool isFullScreenSmallShowing()
	{
		if (isDebugMode || isAdFree) return false;
		return currentActivity.Call<bool>("internalIsFullScreenSmallShowing");
	}
	
	///////////////////////////////////////////////////////////////////////////
	/// Game state.
	///////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Starts a run from the store: the props, the controllers, then the countdown (Prepare).
	/// </summary>
	public void play()
	{
		gameProp.init();
		carCtrl.play();
		roadCtrl.play();
		aiCtrl.play();
		uiCtrl.play();
		tutorial.reset();
		recordedScore = -1;
		EventManager.onGameStart();
		setState(GameState.State.Prepare);
	}
	
	public void pause()
	{
		if (GameState.state == GameState.State.Pause || Time.frameCount == pauseChangeFrame) return;
		pauseChangeFrame = Time.frameCount;
		Time.timeScale = 0;
		carCtrl.pause();
		roadCtrl.pause();
		aiCtrl.pause();
		uiCtrl.pause();
		setState(GameState.State.Pause);
	}
	
	/// <summary>
	/// Back to the state before the pause, as it was: only the pause is left, no state is entered
	/// again (a countdown or a shift up goes on where it stood).
	/// </summary>
	public void resume()
	{
		if (GameState.state != GameState.State.Pause || Time.frameCount == pauseChangeFrame) return;
		pauseChangeFrame = Time.frameCount;
		Time.timeScale = 1;
		carCtrl.resume();
		roadCtrl.resume();
		aiCtrl.resume();
		uiCtrl.resume();
		GameState.State state = GameState.preState;
		GameState.preState = GameState.state;
		GameState.state = state;
		onStateExit(GameState.State.Pause);
	}
	
	/// <summary>
	/// A new run from the pause or game-over screen.
	/// </summary>
	public void retry()
	{
		Time.timeScale = 1;
		gameProp.init();
		carCtrl.retry();
		roadCtrl.retry();
		aiCtrl.retry();
		uiCtrl.retry();
		tutorial.reset();
		recordedScore = -1;
		EventManager.onGameStart();
		setState(GameState.State.Prepare);
	}
	
	/// <summary>
	/// Ends the run: its score in the table, the coins collected into the gold, the props left into
	/// the owned items, all saved; then the game-over screen (state Over).
	/// </summary>
	public void gameOver()
	{
		int score = (int)UIPlaying.score;
		// A run continued after save-me keeps one entry: its new score replaces the recorded one.
		if (recordedScore < 0)
		{
			GameData.insertScore(score);
		}
		else
		{
			GameData.replaceScore(score, recordedScore);
		}
		recordedScore = score;
		
		// Only the coins collected since the last save, so a continued run never adds them twice.
		GameData.saveGoldAmounts(GameData.goldAmounts + UIPlaying.countCoins - UIPlaying.countCoins_PreSave);
		UIPlaying.countCoins_PreSave = UIPlaying.countCoins;
		EventManager.onSaveGoldUpdate();
		
		GameData.saveOwnedItems((int[])gameProp.getPropsInPack().Clone());
		
		carCtrl.gameOver();
		roadCtrl.gameOver();
		aiCtrl.gameOver();
		tutorial.reset();
		
		EventManager.onGameOver();
		GameData.saveAllData();
		setState(GameState.State.Over);
	}
	
	/// <summary>
	/// Sets the state: keeps the old one in GameState.preState, calls its exit handlers, then the new
	/// one's enter handlers. On a first start the run goes into Tutorial where it would go into Play;
	/// the tutorial sets Play itself when it ends.
	/// </summary>
	public void setState(GameState.State state)
	{
		if (state == GameState.State.Play && GameData.isFirstStartGame)
		{
			state = GameState.State.Tutorial;
		}
		GameState.preState = GameState.state;
		GameState.state = state;
		onStateExit(GameState.preState);
		onStateEnter(state);
	}
	
	///////////////////////////////////////////////////////////////////////////
	/// Game state event.
	///////////////////////////////////////////////////////////////////////////
	
	void onStateEnter(GameState.State state)
	{
		switch (state)
		{
		case GameState.State.UI:
			carCtrl.onUIEnter(); roadCtrl.onUIEnter(); aiCtrl.onUIEnter(); uiCtrl.onUIEnter();
			break;
		case GameState.State.Prepare:
			carCtrl.onPrepareEnter(); roadCtrl.onPrepareEnter(); aiCtrl.onPrepareEnter(); uiCtrl.onPrepareEnter();
			break;
		case GameState.State.Play:
		case GameState.State.Tutorial:
			// The tutorial is a run with hints: the controllers take it as Play.
			carCtrl.onPlayEnter(); roadCtrl.onPlayEnter(); aiCtrl.onPlayEnter(); uiCtrl.onPlayEnter();
			if (state == GameState.State.Tutorial) tutorial.show();
			break;
		case GameState.State.Crash:
			carCtrl.onCrashEnter(); roadCtrl.onCrashEnter(); aiCtrl.onCrashEnter(); uiCtrl.onCrashEnter();
			break;
		case GameState.State.Recover:
			carCtrl.onRecoverEnter(); roadCtrl.onRecoverEnter(); aiCtrl.onRecoverEnter(); uiCtrl.onRecoverEnter();
			EventManager.onRecoverEnter();
			break;
		case GameState.State.Over:
			carCtrl.onOverEnter(); roadCtrl.onOverEnter(); aiCtrl.onOverEnter(); uiCtrl.onOverEnter();
			break;
		case GameState.State.Pause:
			carCtrl.onPauseEnter(); roadCtrl.onPauseEnter(); aiCtrl.onPauseEnter(); uiCtrl.onPauseEnter();
			// The run may be left from here (Retry, Main Menu, the app closed): what it used stays used.
			GameData.saveOwnedItems((int[])gameProp.getPropsInPack().Clone());
			PreviewLabs.PlayerPrefs1.Flush();
			break;
		}
	}
	
	void onStateExit(GameState.State state)
	{
		switch (state)
		{
		case GameState.State.UI:
			carCtrl.onUIExit(); roadCtrl.onUIExit(); aiCtrl.onUIExit(); uiCtrl.onUIExit();
			break;
		case GameState.State.Prepare:
			carCtrl.onPrepareExit(); roadCtrl.onPrepareExit(); aiCtrl.onPrepareExit(); uiCtrl.onPrepareExit();
			break;
		case GameState.State.Play:
		case GameState.State.Tutorial:
			carCtrl.onPlayExit(); roadCtrl.onPlayExit(); aiCtrl.onPlayExit(); uiCtrl.onPlayExit();
			if (state == GameState.State.Tutorial) tutorial.hide();
			break;
		case GameState.State.Crash:
			carCtrl.onCrashExit(); roadCtrl.onCrashExit(); aiCtrl.onCrashExit(); uiCtrl.onCrashExit();
			break;
		case GameState.State.Recover:
			carCtrl.onRecoverExit(); roadCtrl.onRecoverExit(); aiCtrl.onRecoverExit(); uiCtrl.onRecoverExit();
			break;
		case GameState.State.Over:
		case GameState.State.SaveMe:
			// Save-me is a window over the game-over screen: the run is left when either is.
			carCtrl.onOverExit(); roadCtrl.onOverExit(); aiCtrl.onOverExit(); uiCtrl.onOverExit();
			break;
		case GameState.State.Pause:
			carCtrl.onPauseExit(); roadCtrl.onPauseExit(); aiCtrl.onPauseExit(); uiCtrl.onPauseExit();
			break;
		}
	}
}
