using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds every screen and shows or hides them as the game state changes (GameController.setState
/// calls its on&lt;State&gt;Enter / on&lt;State&gt;Exit handlers). Also shows the hint of each newly
/// obtained achievement, one after another.
/// </summary>
public class UIController : MonoBehaviour
{
	public static UIController instance;
	
	public GameController gameCtrl;
	
	/// <summary>
	/// The screens.
	/// </summary>
	public UIRate rate;
	public UIMainMenu uiMainMenu;
	public UIStore uiStore;
	public UIOptions uiOptions;
	public UIScores uiScores;
	public UIAchievements uiAchievements;
	public UIPlaying uiPlaying;
	public UIPause uiPause;
	public UIGameOver uiGameOver;
	public UISaveMe uiSaveMe;
	public UIReadyGo uiReadyGo;
	
	/// <summary>
	/// The hint shown when an achievement is obtained (its animation plays if it has one), and the
	/// text on it that takes the achievement's name.
	/// </summary>
	public GameObject achievementHint;
	public GUIText achievementHintName;
	/// <summary>
	/// Seconds each achievement hint shows.
	/// </summary>
	public float achievementHintTime = 3.0f;
	
	/// <summary>
	/// True once a life was used in save-me this run (Car.rebirth sets it); the game-over screen then
	/// offers no save-me.
	/// </summary>
	public bool hasUseLife;
	
	Queue<int> achievementHintQueue = new Queue<int>();
	float achievementHintTimeLeft;
	
	void Awake()
	{
		instance = this;
	}
	
	void Update()
	{
		if (achievementHintTimeLeft > 0)
		{
			achievementHintTimeLeft -= Time.deltaTime;
			if (achievementHintTimeLeft <= 0) achievementHint.SetActiveRecursively(false);
		}
		else if (achievementHintQueue.Count > 0)
		{
			achievementHintName.text = AchievementsSystem.achievementsContents[achievementHintQueue.Dequeue()].name;
			achievementHint.SetActiveRecursively(true);
			if (achievementHint.animation) achievementHint.animation.Play();
			achievementHintTimeLeft = achievementHintTime;
		}
	}
	
	/// <summary>
	/// Queues the hint of a newly obtained achievement; each shows for achievementHintTime.
	/// </summary>
	public void showAchievementHint(int index)
	{
		achievementHintQueue.Enqueue(index);
	}
	
	public bool isAchievementsHinting()
	{
		return achievementHintTimeLeft > 0 || achievementHintQueue.Count > 0;
	}
	
	public void RateBack()
	{
		uiGameOver.RateBack();
	}
	
	public void shiftUp()
	{
		uiPlaying.showShiftUp();
	}
	
	/// <summary>
	/// The game-over screen's save-me (state SaveMe): the window over it, to use or buy a life. Left
	/// without a life it gives the game-over screen its buttons back (UIGameOver.onExitSaveMe); a life
	/// used goes on through Car.rebirth (Recover).
	/// </summary>
	public void saveMe()
	{
		gameCtrl.setState(GameState.State.SaveMe);
		uiSaveMe.show();
	}
	
	///////////////////////////////////////////////////////////////////////////
	/// Game state.
	///////////////////////////////////////////////////////////////////////////
	
	public void play()
	{
		hasUseLife = false;
		uiPlaying.show();
		uiPlaying.onResetRecord();
	}
	public void pause() {}
	public void resume() {}
	public void retry()
	{
		play();
	}
	
	///////////////////////////////////////////////////////////////////////////
	/// Game state event.
	///////////////////////////////////////////////////////////////////////////
	public void onUIEnter() {}
	public void onPrepareEnter()
	{
		// The countdown's end (UIReadyGo.hide) sets Play.
		uiReadyGo.show();
	}
	public void onPlayEnter() {}
	public void onCrashEnter() {}
	public void onRecoverEnter() {}
	public void onOverEnter()
	{
		uiPlaying.hideButtons();
		uiGameOver.show();
		AudioController.playSound(AudioName.GameOver);
	}
	public void onPauseEnter()
	{
		uiPause.show();
	}
	
	public void onUIExit() {}
	public void onPrepareExit() {}
	public void onPlayExit() {}
	public void onCrashExit() {}
	public void onRecoverExit() {}
	public void onOverExit()
	{
		// Save-me opens over it; a life used there has already closed it (UIGameOver.onExitSaveMe).
		if (GameState.state != GameState.State.SaveMe && uiGameOver.gameObject.active) hideGameOver();
	}
	public void onPauseExit()
	{
		uiPause.hide();
	}
	
	void hideGameOver()
	{
		uiGameOver.hide();
		AudioController.stopSound(AudioName.GameOver);
	}
}
