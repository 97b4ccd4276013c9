using UnityEngine;

/// <summary>
/// The first-start tutorial. On a first start (GameData.isFirstStartGame) the run goes into state
/// Tutorial where it would go into Play (GameController.setState). Its hints show in turn, each
/// passed by doing what it asks: hold a touch to speed up, then tilt to steer. At its end it clears
/// the first-start flag and sets Play. A crash on the way comes back to the hint it left.
/// </summary>
public class Tutorial : MonoBehaviour
{
	/// <summary>
	/// Non-null while the tutorial runs, from its start to its end.
	/// </summary>
	public static Tutorial instance;
	
	public GameController gameCtrl;
	/// <summary>
	/// The hints in turn: speed up by holding a touch, then steer by tilting.
	/// </summary>
	public GameObject hintSpeedUp;
	public GameObject hintSteer;
	/// <summary>
	/// Seconds a hint's action must be done to pass it.
	/// </summary>
	public float passTime = 0.5f;
	/// <summary>
	/// The sideways tilt (Input.acceleration.x) that counts as steering.
	/// </summary>
	public float tiltThreshold = 0.2f;
	
	int step;
	float doneTime;
	
	void Update()
	{
		if (instance != this || GameState.state != GameState.State.Tutorial) return;
		
		bool isDoing = (step == 0) ? Input.touchCount > 0 : Mathf.Abs(Input.acceleration.x) > tiltThreshold;
		if (isDoing) doneTime += Time.deltaTime;
		if (doneTime < passTime) return;
		
		// Hint passed.
		hint(step).SetActiveRecursively(false);
		doneTime = 0;
		step++;
		if (step == 1)
		{
			hintSteer.SetActiveRecursively(true);
			return;
		}
		
		// Tutorial over.
		instance = null;
		GameData.setFirstInGameToFalse();
		gameCtrl.setState(GameState.State.Play);
	}
	
	GameObject hint(int index)
	{
		return index == 0 ? hintSpeedUp : hintSteer;
	}
	
	/// <summary>
	/// On entering state Tutorial: starts the tutorial, or shows again the hint a crash left.
	/// </summary>
	public void show()
	{
		if (instance == null)
		{
			instance = this;
			step = 0;
			doneTime = 0;
		}
		hint(step).SetActiveRecursively(true);
	}
	
	/// <summary>
	/// On leaving state Tutorial: hides the hints.
	/// </summary>
	public void hide()
	{
		hintSpeedUp.SetActiveRecursively(false);
		hintSteer.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// A new run or the run's end: the tutorial stops, to start over on the next first-start run.
	/// </summary>
	public void reset()
	{
		instance = null;
		hide();
	}
}
