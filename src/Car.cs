using UnityEngine;

/// <summary>
/// The player's car: its speed model (written to CarController.carSpeed), tilt steering, blood,
/// and its own collisions with traffic, the road block and the road side, found by bounds overlap
/// as Gold and Magnet find theirs. CarController drives it each frame by the game state.
/// </summary>
public class Car : MonoBehaviour
{
	/// <summary>
	/// Base (cruise) speed at level 1, in road units per second.
	/// </summary>
	public float			baseSpeed = 30.0f;
	/// <summary>
	/// Top speed at level 1, reached while a touch is held.
	/// </summary>
	public float			topSpeed = 55.0f;
	/// <summary>
	/// Base and top speed rise by this much at each level.
	/// </summary>
	public float			speedStepPerLevel = 5.0f;
	/// <summary>
	/// Speed gained per second while speeding up.
	/// </summary>
	public float			acceleration = 10.0f;
	/// <summary>
	/// Blood at the start of a run; one per collision. Matches UIPlaying.propertyLife's textures.
	/// </summary>
	public int				maxBlood = 3;
	
	/// <summary>
	/// Tilt strength, set by CarController on Prepare from the control option.
	/// </summary>
	public static float		sensitivityFactor = 1.0f;
	
	/// <summary>
	/// This level's base and top speed (shiftUp raises them); blood left in this run.
	/// </summary>
	public float			currentBaseSpeed;
	public float			currentTopSpeed;
	public int				blood;
	
	// Speed lost per second when slowing down, braking, and stopping in a crash.
	const float				deceleration = 8.0f;
	const float				brakeDeceleration = 20.0f;
	const float				crashDeceleration = 60.0f;
	// The strips push the speed past top (x1.3) or under base (x0.5), faster than normal driving
	// pulls it back.
	const float				extremeTopFactor = 1.3f;
	const float				extremeBaseFactor = 0.5f;
	const float				extremeRate = 25.0f;
	// Sideways speed per unit of tilt.
	const float				steeringSpeed = 12.0f;
	// Three lanes 4.2 wide (Lane.cs) make a road 12.6 wide.
	const float				laneWidth = 4.2f;
	const float				roadHalfWidth = 6.3f;
	// Speeds stop rising past the last level UIPlaying shows.
	const int				maxLevel = 15;
	const float				godDuration = 3.0f;
	
	private float			godTimeLeft;
	private bool			isHiding;
	private Color			normalColor;
	private bool			isOnAccelerateRoad, wasOnAccelerateRoad;
	private bool			isOnDecelerateRoad, wasOnDecelerateRoad;
	
	void Awake()
	{
		currentBaseSpeed = baseSpeed;
		currentTopSpeed = topSpeed;
		blood = maxBlood;
	}
	
	void Update()
	{
		if (godTimeLeft > 0)
		{
			godTimeLeft -= Time.deltaTime;
		}
	}
	
	/// <summary>
	/// After every mover of the frame: strip enter/exit and the traffic and road block hits.
	/// </summary>
	void LateUpdate()
	{
		if (GameController.instance.carCtrl.currentCar != this)
		{
			return;
		}
		
		if (GameState.state == GameState.State.Play)
		{
			updateStrips();
		}
		
		if (GameState.state != GameState.State.Play && GameState.state != GameState.State.Tutorial)
		{
			return;
		}
		
		if (GameController.instance.aiCtrl.isCollide(this))
		{
			collide();
		}
		else if (isCollideRoadBlock())
		{
			if (collide())
			{
				EventManager.onCollideRoadBlock();
			}
		}
	}
	
	/// <summary>
	/// Accelerates towards the top speed (and eases back to it after an accelerate strip).
	/// </summary>
	public void speedUp()
	{
		float speed = CarController.carSpeed;
		setSpeed(moveTowards(speed, currentTopSpeed, (speed < currentTopSpeed ? acceleration : deceleration) * Time.deltaTime));
		
		EventManager.onSpeedUpUpdate(Time.deltaTime);
	}
	
	/// <summary>
	/// Slows towards the base speed (and rises back to it after a decelerate strip).
	/// </summary>
	public void slowDown(bool isBrake)
	{
		float speed = CarController.carSpeed;
		float rate = speed < currentBaseSpeed ? acceleration : (isBrake ? brakeDeceleration : deceleration);
		setSpeed(moveTowards(speed, currentBaseSpeed, rate * Time.deltaTime));
		
		EventManager.onSlowDownUpdate();
	}
	
	/// <summary>
	/// Brings the speed to base at rate times the base speed per second; true once there.
	/// </summary>
	public bool recoverSpeed(float rate)
	{
		setSpeed(moveTowards(CarController.carSpeed, currentBaseSpeed, rate * currentBaseSpeed * Time.deltaTime));
		
		return CarController.carSpeed == currentBaseSpeed;
	}
	
	/// <summary>
	/// Raises base and top speed to the new level's within a second (as UIPlaying raises its
	/// readout); true once both are there.
	/// </summary>
	public bool shiftUp()
	{
		float targetBase = getBaseSpeed(RoadController.countLevel);
		float targetTop = targetBase + topSpeed - baseSpeed;
		float step = (targetBase - getBaseSpeed(RoadController.countLevel - 1)) * Time.deltaTime;
		
		currentBaseSpeed = moveTowards(currentBaseSpeed, targetBase, step);
		currentTopSpeed = moveTowards(currentTopSpeed, targetTop, step);
		
		return currentBaseSpeed == targetBase && currentTopSpeed == targetTop;
	}
	
	/// <summary>
	/// Called every frame the car is on an accelerate strip.
	/// </summary>
	public void extremeSpeedUp()
	{
		isOnAccelerateRoad = true;
		
		float speed = CarController.carSpeed + extremeRate * Time.deltaTime;
		setSpeed(Mathf.Min(speed, Mathf.Max(CarController.carSpeed, currentTopSpeed * extremeTopFactor)));
	}
	
	/// <summary>
	/// Called every frame the car is on a decelerate strip.
	/// </summary>
	public void extremeSlowDown()
	{
		isOnDecelerateRoad = true;
		
		float speed = CarController.carSpeed - extremeRate * Time.deltaTime;
		setSpeed(Mathf.Max(speed, Mathf.Min(CarController.carSpeed, currentBaseSpeed * extremeBaseFactor)));
	}
	
	/// <summary>
	/// Moves the car across the road by the tilt; pushing past the road's edge hits the side.
	/// </summary>
	public void steering(Vector3 acceleration)
	{
		float edge = roadHalfWidth - 0.5f * renderer.bounds.size.x;
		Vector3 pos = transform.position;
		float x = pos.x + acceleration.x * sensitivityFactor * steeringSpeed * Time.deltaTime;
		
		transform.position = new Vector3(Mathf.Clamp(x, -edge, edge), pos.y, pos.z);
		
		if (Mathf.Abs(x) > edge && collide())
		{
			EventManager.onCollideSide();
		}
	}
	
	/// <summary>
	/// Called each frame in Crash: stops the car and moves it back into the nearest lane; once
	/// stopped, Recover while blood is left, else the run is over.
	/// </summary>
	public void crash()
	{
		setSpeed(moveTowards(CarController.carSpeed, 0.0f, crashDeceleration * Time.deltaTime));
		
		Vector3 pos = transform.position;
		float laneX = Lane.convertToXpos(Lane.inLane(pos.x));
		transform.position = new Vector3(moveTowards(pos.x, laneX, steeringSpeed * Time.deltaTime), pos.y, pos.z);
		
		if (CarController.carSpeed > 0)
		{
			return;
		}
		
		if (blood > 0)
		{
			GameController.instance.setState(GameState.State.Recover);
		}
		else
		{
			GameController.instance.gameOver();
		}
	}
	
	/// <summary>
	/// A few seconds in which nothing hits the car.
	/// </summary>
	public void godTime()
	{
		godTimeLeft = godDuration;
	}
	
	/// <summary>
	/// The Hide prop: the car turns see-through and passes through everything.
	/// </summary>
	public void hide()
	{
		isHiding = true;
		normalColor = renderer.material.color;
		renderer.material.color = new Color(normalColor.r, normalColor.g, normalColor.b, 0.3f);
		
		EventManager.onHideEnter();
	}
	
	public void appear()
	{
		showSolid();
		
		EventManager.onHideExit();
	}
	
	/// <summary>
	/// A new run: middle lane, standing, level 1 speeds, full blood.
	/// </summary>
	public void reset()
	{
		Vector3 pos = transform.position;
		transform.position = new Vector3(0.0f, pos.y, pos.z);
		
		setSpeed(0.0f);
		currentBaseSpeed = baseSpeed;
		currentTopSpeed = topSpeed;
		blood = maxBlood;
		godTimeLeft = 0;
		showSolid();
		isOnAccelerateRoad = wasOnAccelerateRoad = false;
		isOnDecelerateRoad = wasOnDecelerateRoad = false;
	}
	
	/// <summary>
	/// A life used after game over: blood back and the run goes on through Recover.
	/// </summary>
	public void rebirth()
	{
		GameController gameCtrl = GameController.instance;
		
		blood = maxBlood;
		gameCtrl.uiCtrl.hasUseLife = true;
		gameCtrl.uiCtrl.uiPlaying.onUpdateBlood();
		gameCtrl.uiCtrl.uiPlaying.onUpdateItemLifeCount();
		gameCtrl.setState(GameState.State.Recover);
	}
	
	/// <summary>
	/// Overlap of this car's bounds with a box of the given size at the given position (x and z,
	/// as Gold tests its coins).
	/// </summary>
	public bool isOverlap(Vector3 position, Vector3 size)
	{
		Vector3 carPos = transform.position;
		Vector3 carSize = renderer.bounds.size;
		
		return Mathf.Abs(carPos.x - position.x) < (carSize.x + size.x) / 2
			&& Mathf.Abs(carPos.z - position.z) < (carSize.z + size.z) / 2;
	}
	
	/// <summary>
	/// Takes one blood and crashes, unless in god time or hidden; true if it did.
	/// </summary>
	bool collide()
	{
		if (godTimeLeft > 0 || isHiding)
		{
			return false;
		}
		
		blood--;
		GameController.instance.uiCtrl.uiPlaying.onUpdateBlood();
		GameController.instance.setState(GameState.State.Crash);
		
		return true;
	}
	
	/// <summary>
	/// The road block closes its lane for its whole length.
	/// </summary>
	bool isCollideRoadBlock()
	{
		RoadEx roadEx = RoadEx.currentRoadEx;
		
		if (roadEx == null || roadEx.roadex_Type != RoadEx.RoadEx_Type.RoadBlock)
		{
			return false;
		}
		
		return isOverlap(new Vector3(Lane.convertToXpos(roadEx.laneType), 0.0f, roadEx.transform.position.z), new Vector3(laneWidth, 0.0f, roadEx.length));
	}
	
	/// <summary>
	/// Raises the strip events on entering one and the double-score hint's end on leaving.
	/// </summary>
	void updateStrips()
	{
		UIPlaying uiPlaying = GameController.instance.uiCtrl.uiPlaying;
		
		if (isOnAccelerateRoad && !wasOnAccelerateRoad)
		{
			EventManager.onEnterAccelerateRoad();
			uiPlaying.onAccelerateRoadEnter();
		}
		else if (!isOnAccelerateRoad && wasOnAccelerateRoad)
		{
			uiPlaying.onAccelerateRoadExit();
		}
		
		if (isOnDecelerateRoad && !wasOnDecelerateRoad)
		{
			EventManager.onEnterDecelerateRoad();
		}
		
		wasOnAccelerateRoad = isOnAccelerateRoad;
		wasOnDecelerateRoad = isOnDecelerateRoad;
		isOnAccelerateRoad = isOnDecelerateRoad = false;
	}
	
	void showSolid()
	{
		if (isHiding)
		{
			isHiding = false;
			renderer.material.color = normalColor;
		}
	}
	
	float getBaseSpeed(int level)
	{
		return baseSpeed + speedStepPerLevel * (Mathf.Clamp(level, 1, maxLevel) - 1);
	}
	
	void setSpeed(float speed)
	{
		CarController.carSpeed = speed;
	}
	
	static float moveTowards(float current, float target, float maxDelta)
	{
		if (Mathf.Abs(target - current) <= maxDelta)
		{
			return target;
		}
		
		return current + Mathf.Sign(target - current) * maxDelta;
	}
}
