/*
 * Runs the player's car each frame according to the global game state. Awake spawns the car saved
 * in GameData. Update restores speed during Prepare, Tutorial and Recover, and while playing turns
 * touch and tilt input into speed and steering and applies the Hide prop to the car. The game
 * controller calls the state methods and enter hooks, which reset the flags Update reads.
 */
using UnityEngine;

public class CarController : MonoBehaviour
{
	public GameController			gameCtrl;
	public GameObject				audioEngineObject;
	
	public Car[]					carList;
	public Car						currentCar;
	public int						carIndex;

	public GameObject[]				carTemplateList;

	public static float				carSpeed;
	
	private bool					isSpeedUp;
	private bool					isBrike;
	/// <summary>
	/// Set by shiftUp and held until the car reports the shift done.
	/// </summary>
	private bool					isTimeToShift;
	/// <summary>
	/// Tracks whether hide() has been applied, so hide and appear each fire once per change of the
	/// Hide prop rather than every frame.
	/// </summary>
	private bool					hasHide;
	private bool					isTutorialRecoverOver;
	/// <summary>
	/// Makes the engine sound play once per Prepare; onPrepareEnter clears it.
	/// </summary>
	private bool					hasPlayCarEngine;
	
	// Accessible data.
	public static CarController instance;
	
	void Awake()
	{
		// Set the reference.
		instance = this;
		
		// The template is picked by the saved car index, so carTemplateList needs an entry for
		// every value GameData.currentCar can hold.
		carIndex = GameData.currentCar;
		
		GameObject car = (GameObject)Instantiate(carTemplateList[carIndex]);
		
		car.transform.parent = transform;
		
		currentCar = car.GetComponent<Car>();
	}

	// Update is called once per frame
	void Update ()
	{
		// Until a state is set the car does nothing.
		if (GameState.state == GameState.State.Null)
		{
			return;
		}
				
		// In the tutorial the car first regains speed; once recoverSpeed returns true the flag
		// stays true, and the play branch below takes over in the same frame.
		if (GameState.state == GameState.State.Tutorial && !isTutorialRecoverOver)
		{
			isTutorialRecoverOver = currentCar.recoverSpeed(2.0f);
		}
		
		if (GameState.state == GameState.State.Prepare)
		{
			if (!hasPlayCarEngine)
			{
				AudioController.playSound(AudioName.Car_SpeedNormal);
				hasPlayCarEngine = true;
			}
			
			// Called on every Prepare frame with the same argument as the tutorial recovery,
			// against 0.5 after a crash.
			currentCar.recoverSpeed(2.0f);
		}
		
		if (GameState.state == GameState.State.Play || (GameState.state == GameState.State.Tutorial && isTutorialRecoverOver))
		{
			if (gameCtrl.gameProp.isPropUsing(GameProp.Type.Hide))
			{
				if (!hasHide)
				{
					hasHide = true;
					
					currentCar.hide();
				}
			}
			else
			{
				if (hasHide)
				{
					currentCar.appear();
					
					hasHide = false;
				}
			}
			
			// Any touch on the screen means accelerate; with no touch the car slows down.
			if (Input.touchCount > 0)
			{
				isSpeedUp = true;
			}
			else
			{
				isSpeedUp = false;
			}
			
			// Device tilt steers the car.
			currentCar.steering(Input.acceleration);
			
			if (isTimeToShift)
			{
				// Retried each frame until the car's shiftUp returns true; each attempt tells the
				// UI whether it succeeded.
				isTimeToShift = !currentCar.shiftUp();
				
				gameCtrl.uiCtrl.uiPlaying.onShiftUp(!isTimeToShift);
			}
			
			if (isSpeedUp)
			{
				currentCar.speedUp();
			}
			else
			{
				currentCar.slowDown(isBrike);
			}
		}
		
		if (GameState.state == GameState.State.Crash)
		{
			// Called on every frame the state stays Crash, not just once.
			currentCar.crash();
		}
		
		if (GameState.state == GameState.State.Recover)
		{
			// Once this returns true the state moves to Play, or to Tutorial on the first start of
			// the game.
			bool isRecoverSpeedOver = currentCar.recoverSpeed(0.5f);
			
			// Recover over.
			if (isRecoverSpeedOver)
			{
				if (!GameData.isFirstStartGame)
				{
					gameCtrl.setState(GameState.State.Play);
				}
				else
				{
					gameCtrl.setState(GameState.State.Tutorial);
				}
			}
		}
	}
	
	public void selectCar(int index)
	{
		// index + 1 > Length refuses an index past the end: with 3 cars, index 3 is refused.
		// Reselecting the current car also does nothing.
		if (index + 1 > carList.Length || carIndex == index)
		{
			return;
		}

		carIndex = index;
		// Picks from carList, not the car spawned in Awake.
		currentCar = carList[carIndex];
		
		// Hide other cars.
		hideOther(carIndex);
	}
	
	/// <summary>
	/// Shifts up.
	/// </summary>
	public void shiftUp()
	{
		gameCtrl.uiCtrl.shiftUp();
		
		// The shift itself happens in Update while playing.
		isTimeToShift = true;
	}
	
	/// <summary>
	/// Hides the other cars.
	/// </summary>
	/// <param name='index'>
	/// Index.
	/// </param>
	void hideOther(int index)
	{
		for (int i = 0; i < carList.Length; i++)
		{
			// Only the car at index stays active; every other entry is deactivated along with its
			// children.
			carList[i].gameObject.SetActiveRecursively(i == index);
		}
	}
	
	public void reset()
	{
		currentCar.reset();
		
		// Cleared so the next use of the Hide prop hides the car again.
		hasHide = false;
	}
	
	///////////////////////////////////////////////////////////////////////////
	/// Game state.
	///////////////////////////////////////////////////////////////////////////
	
	public void init() {}
	public void play()
	{
		reset();
	}
	public void pause() {}
	public void resume() {}
	public void retry()
	{
		reset();
	}
	public void backToMenu() {}
	public void gameOver() {}
	
	///////////////////////////////////////////////////////////////////////////
	/// Game state event.
	///////////////////////////////////////////////////////////////////////////
	public void onUIEnter() {}
	public void onPrepareEnter()
	{
		hasPlayCarEngine = false;
		
		// Sets the sensitivity shared by all cars: 0.8 for novice control, 1.2 otherwise.
		if (GameData.isControlNovice)
		{
			Car.sensitivityFactor = 0.8f;
		}
		else{
			Car.sensitivityFactor = 1.2f;
		}
	}
	public void onPlayEnter()
	{
		// Play starts with no pending shift and no input carried over.
		isSpeedUp = false;
		isBrike = false;
		isTimeToShift = false;
	}
	public void onCrashEnter()
	{
		hasHide = false;
		
		// Props are reset on crash and again when recovery begins.
		gameCtrl.gameProp.reset();
	}
	public void onRecoverEnter()
	{
		gameCtrl.gameProp.reset();
		
		hasHide = false;
		
		currentCar.godTime();
		
		AudioController.playSound(AudioName.Car_SpeedNormal);
	}
	public void onOverEnter() {}
	public void onPauseEnter() {}
	
	public void onUIExit() {}
	public void onPrepareExit() {}
	public void onPlayExit() {}
	public void onCrashExit() {}
	public void onRecoverExit() {}
	public void onOverExit() {}
	public void onPauseExit() {}
}
