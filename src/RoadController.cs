/*
 * Drives progress along the endless road. Each frame it adds to the static distance, switches into
 * and out of a tunnel when level distances are reached, and schedules gold, magnet, fog and road
 * extras. After a run of level distance the current road hands over to the tunnel. After 300 units
 * of tunnel the next road in a shuffled order takes over, and countLevel rises. reset must run,
 * through play or retry, before LateUpdate can switch roads, because it sets roadOrders,
 * currentRoad and the trigger distances.
 */
using UnityEngine;

public class RoadController : MonoBehaviour {
	
	/// <summary>
	/// Z limit behind the car. Road extras hide once their far end passes it.
	/// </summary>
	public const float bottom = -10.0f;
	public const float top = 42.0f;
	const float tunnelLength = 300.0f;
	//road interval control
	static public float roadExProbability = 0.5f;
	float goldProbability = 0.5f;
	float magnetProbability = 0.4f;
	static public float fogProbability = 0.25f;
	
	/// <summary>
	/// Length of the current level. It is used to place the gold and road extra triggers at one
	/// third and two thirds of a level.
	/// </summary>
	float oneLevelDistance = 1000.0f;
	/// <summary>
	/// Level lengths by level number. Levels past the fourth reuse the last entry, 2000.
	/// </summary>
	float[] oneLevelDistanceList = new float[] {1000f,1500f, 1500f,2000.0f};
	static public int countLevel = 1;
	/// <summary>
	/// Distance trigger for the next gold roll. hasShowGold makes it fire once.
	/// </summary>
	float showGoldDistance;
	bool hasShowGold;
	
	bool hasShowRoadEx;
	float showRoadExDistance;
	
	/// <summary>
	/// Countdown in seconds to the next fog roll.
	/// </summary>
	float showFogTimeFlag;
	
	const float roadExShowDistance = 200.0f;
	
	
	public GameController gameCtrl;
	public RoadEx[] roadexList;
	public Fog fog;
	public Magnet magnet;
	public GoldCreater goldCreater;
	
	static public float distance = 0.0f;//record the distance player has passed
	
	//road
	public GameObject[] roadObjects;
	int currentRoadIndex = 0;
	Road currentRoad;
	int[] roadOrders;
	
	//tunnel
	public GameObject tunnelObject;
	/// <summary>
	/// Distance covered inside the tunnel. Leaving happens once it exceeds tunnelLength.
	/// </summary>
	float tunnelMoveFlag = 0.0f;
	
	//public
	static public bool isInTunnel = false;
	
	static public RoadController instance;
	
	void Awake() {
		instance = this;
	}

	// Update is called once per frame
	void LateUpdate () {
		
		if(GameState.state == GameState.State.UI) {
			return;
		}
		
		//获取已行驶的距离
		if(GameState.state != GameState.State.Tutorial && 
		   GameState.state != GameState.State.Crash &&
		   GameState.state != GameState.State.Recover) {
			// Uses Time.deltaTime and the car speed, and stops during tutorial, crash and recover.
			distance += CarController.carSpeed * Time.deltaTime;
		}
		
		//现实隧道走向
		if(!isInTunnel) {
			// Example: level 2 ends at 1000 + 1500 + 1*300 = 2800.
			if(distance > getSwitchDistance(countLevel)) {
				switchRoad(true);
				isInTunnel = true;
			} 
		} else {
			// Measures the tunnel by travelled distance rather than time.
			tunnelMoveFlag += CarController.carSpeed * Time.deltaTime;
			if(tunnelMoveFlag  > tunnelLength) {
				tunnelMoveFlag = 0.0f;
				isInTunnel = false;
				switchRoad(false);
			}
		}
		
		//雾就算到第三大关开始这个道具
		//需求2.2-7-20:在游戏过程中随机概率出现
		if(GameState.state == GameState.State.Play && countLevel >= 3) {
			// The fog timer starts at 10 seconds after reset, then rolls fogProbability every 30
			// seconds. It only counts down while playing at level 3 or higher.
			if(showFogTimeFlag < 0.0f) {
				showFogTimeFlag = 30.0f;
				if(MathUtil.isProbabilityTrue(fogProbability)) {
					fog.show();
				}
			} else {
				showFogTimeFlag -= Time.deltaTime;
			}
		}
		
		//gold and magnet
		if(!hasShowGold && distance > showGoldDistance) {
			hasShowGold = true;
			
			//in tunnel always can show gold
			if(MathUtil.isProbabilityTrue(goldProbability) || isInTunnel) {
				//create gold
				int colIndex = Random.Range (0,GoldCreater.goldTypeCount);
				goldCreater.createGold(colIndex,new Vector3(0.0f,0.0f,125.0f));
				//if is in tunnel, create second gold
				if(isInTunnel) {
					int colIndex2 = Random.Range (0,GoldCreater.goldTypeCount);
					goldCreater.createGold(colIndex2,new Vector3(0.0f,0.0f,225.0f));
				}
				
				//show magnet
				if(MathUtil.isProbabilityTrue(magnetProbability)) {
					magnet.show(95.0f);
				}
			}
		}
		
		//road ex
		if(!hasShowRoadEx && distance > showRoadExDistance) {
			hasShowRoadEx = true;
			
			if(MathUtil.isProbabilityTrue(roadExProbability)) {
				int index = Random.Range(0, roadexList.Length);
				//check can create block
				if(index == (int)RoadEx.RoadEx_Type.RoadBlock && !gameCtrl.aiCtrl.isCanCreateBlock()) {
					index = Random.Range (0,2);
					roadexList[index].show(new Vector3(0.0f,0.0f,roadExShowDistance));
				} else {
					roadexList[index].show(new Vector3(0.0f,0.0f,roadExShowDistance));
				}
			}
		}
	}
	
	float getSwitchDistance(int level) {
		// Level n adds n - 1 tunnels of 300 plus the first n level lengths. Level 1 gives 1000,
		// and level 5 gives 1200 + 1000 + 1500 + 1500 + 2000 + 2000 = 9200.
		float switchDistance = (level - 1) * tunnelLength;
		for(int i = 0; i < level; i++) {
			switchDistance += oneLevelDistanceList[i < oneLevelDistanceList.Length ? i : oneLevelDistanceList.Length - 1];
		}
		return switchDistance;
	} 
	
	void switchRoad(bool isEnterTunnel) {
		if(isEnterTunnel) {
			//record last part position
			Vector3 lastPartPos = currentRoad.getLastAndNextPartPos();
			
			//hide current road
			Road lastRoad = currentRoad;
			currentRoad.hide();
			
			currentRoad = tunnelObject.GetComponent<Road>();
			currentRoad.transform.parent = this.transform;
			((Tunnel)currentRoad).show(lastPartPos,lastRoad.tunnelDoor);
			
			showGoldDistance = getSwitchDistance(countLevel);
			hasShowGold = false;
			
			gameCtrl.aiCtrl.onTunnelEnter();
		} else {
			//record last part pos
			Vector3 lastPartPos = currentRoad.getLastAndNextPartPos();
			
			//hide last road 
			currentRoad.hide();
			
			//set new road
			currentRoadIndex = (currentRoadIndex + 1) % roadObjects.Length;
			// Advances through the shuffled roadOrders and wraps to the start after the last road.
			currentRoad = roadObjects[roadOrders[currentRoadIndex]].GetComponent<Road>();
			currentRoad.transform.parent = this.transform;
			currentRoad.show(lastPartPos);
			
			// Picks the length of the level being entered, clamped to the last entry. On leaving
			// the first tunnel, countLevel is 1, giving 1500. Gold then triggers at 1000 + 500 +
			// 300 = 1800, and a road extra at 1000 + 1000 + 300 = 2300.
			oneLevelDistance = oneLevelDistanceList[(countLevel + 1 > oneLevelDistanceList.Length ? oneLevelDistanceList.Length : countLevel + 1) - 1];
			showGoldDistance = getSwitchDistance(countLevel) + oneLevelDistance / 3.0f + tunnelLength;
			hasShowGold = false;
			
			showRoadExDistance = getSwitchDistance(countLevel) + oneLevelDistance * 2.0f/ 3.0f + tunnelLength;
			hasShowRoadEx = false;
			
			// Incremented after the triggers are computed, because they are based on the old
			// level's switch distance.
			countLevel ++;
			
			gameCtrl.carCtrl.shiftUp();
			gameCtrl.aiCtrl.onSwitchRoad();
		}
	}
	
	void hideOther(int index) {
		for(int i = 0; i < roadObjects.Length;i++) {
			if (i == index) {
				roadObjects[i].SetActiveRecursively(true);
			} else {
				roadObjects[i].SetActiveRecursively(false);
			}
		}
	}
	
	public void reset() {
		distance = 0.0f;
		countLevel = 1;
		
		//road
		oneLevelDistance = oneLevelDistanceList[0];
		currentRoadIndex = 0;
		// Sets the road order for this run from MathUtil.getRandomNums over all road indices.
		roadOrders = MathUtil.getRandomNums(0,roadObjects.Length,roadObjects.Length);
		hideOther(roadOrders[currentRoadIndex]);
		currentRoad = roadObjects[roadOrders[currentRoadIndex]].GetComponent<Road>();
		currentRoad.transform.parent = this.transform;
		currentRoad.show(Vector3.zero);
		
		//roadex
		for(int i = 0 ; i < roadexList.Length;i++) {
			roadexList[i].hide();
		}
		
		// On level 1 this places gold at 333.3 and the road extra at 666.7.
		showGoldDistance = oneLevelDistance / 3.0f;
		showRoadExDistance = oneLevelDistance * 2.0f/ 3.0f;
		showFogTimeFlag = 10.0f;
		
		hasShowGold = false;
		hasShowRoadEx = false;
		
		fog.forceHide();
		magnet.hide();
		
		goldCreater.destroyAllGolds();
		
		tunnelMoveFlag = 0.0f;
		isInTunnel = false;
		tunnelObject.SetActiveRecursively(false);
	}
	
	public void init() {}
	
	public void play() {
		reset();
	}
	
	public void pause() {}
	
	public void resume() {}
	
	public void retry() {
		reset();
	}
	
	public void backToMenu() {}
	
	public void gameOver() {}
	
	public void onUIEnter () {}

	public void onPrepareEnter () {}
	
	public void onPlayEnter () {}
	
	public void onCrashEnter () {}
	
	public void onRecoverEnter () {}

	public void onOverEnter () {}
	
	public void onPauseEnter () {}
	
	public void onUIExit () {}

	public void onPrepareExit() {}
	
	public void onPlayExit () {}
	
	public void onCrashExit () {}
	
	public void onRecoverExit () {}

	public void onOverExit () {}
	
	public void onPauseExit () {}
}
