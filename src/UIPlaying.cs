/*
 * Runs the in-game HUD each frame. It turns the car's raw speed into a displayed speed, builds the
 * score from the distance covered since the last frame times a speed-based multiplier, and shows
 * coins, distance milestones, a lane warning and a "new best" cue. It also handles the pause,
 * DriveFog and Hide buttons and the Hide and Magnet timer bars. The running totals are static
 * fields that onResetRecord clears before a run, and show refreshes the prop counts and button
 * states whenever the HUD appears.
 */
using UnityEngine;

public class UIPlaying : MonoBehaviour {
	
	public UIController uiCtrl;

	//界面元素：暂停、使用摩擦力减速、隐藏汽车　Tornado
	public MyButton btPause;
	public MyButton btDriveFog;
	public MyButton btHide;
	public GUIText numDriveFogCount;
	public GUIText numHideCount;

	//界面元素：分数、金币、速度数值
	public GUIText numScore;
	public GUIText numCoins;
	public GUIText numSpeed;

	//界面元素：救助中的Yeah按钮中itemLife的数量
	public GUIText numItemLifeCount;
	public PropertyTextures propertyLife;

	//界面元素：随速度增加的分数倍率UI
	public ProgressBar multiplierProgressBar;
	public GUITexture multiplierNum;
	public GUITexture multiplierProgressBarFrame;
	public Texture[] texturesMultiplierNum;
	public Texture2D[] texturesMultiplierProgressBar;
	public Texture[] texturesMultiplierProgressBarFrame;
	/// <summary>
	/// Starts at 1 while the first computed index is 0, so the first Update always loads the
	/// index-0 textures without playing the bump animation.
	/// </summary>
	private int preMultiplierIndex = 1;
	/// <summary>
	/// Once the car's absolute x position goes past this, the warning object is shown during Play
	/// or Crash.
	/// </summary>
	public const int warningLinePos = 5;
	private int[] scoreMultiplier = new int[]{1, 2, 3, 4, 5};
	
	//界面元素：隐藏道具时间条
	public ProgressBar hideProgressBar;
	public Texture textureHideOn;
	public Texture textureHideOff;
	/// <summary>
	/// Records whether the Hide button was last set to its "not in use" look, so Update changes
	/// textures and button state only when the Hide prop starts or stops. Starting at false makes
	/// the first idle frame hide the bar.
	/// </summary>
	public bool hasExitUseHide = false; 

	//界面元素：磁铁道具作用中时的显示效果
	public GameObject magnetObject;
	public ProgressBar magnetProgressBar;
	/// <summary>
	/// Works like hasExitUseHide, but for the magnet effect. Starting at false makes the first
	/// frame with no magnet deactivate magnetObject.
	/// </summary>
	public bool hasExitUseMagnet = false;

	//界面元素：汽车速度UI变化效果
	public GameObject shiftUpObject;

	//界面元素：每每前进1000/2000/5000 distance米的时候显示提示
	public GameObject distanceHintObject;
	public GUIText distanceHintNum;
	/// <summary>
	/// The milestones cycle through 1, 2 and 5 times currentDistanceHintOrder, which grows tenfold
	/// after each cycle: 1000, 2000, 5000, 10000, 20000, 50000 and so on.
	/// </summary>
	int[] distanceHintFlags = new int[]{1, 2, 5};
	int distanceHintFlagIndex = 0;
	int currentDistanceHintOrder = 1000;
	int currentDistanceHint = 1000;

	//逻辑成员：管理道具
	GameProp gameProp;

	//界面逻辑：按钮是否显示
	bool isButtonShow = false;

	/// <summary>
	/// These static run totals are shared with other code through the class name, and onResetRecord
	/// zeroes them.
	/// </summary>
	public static int countCoins = 0;
	public static int countCoins_PreSave = 0;
	public static float countTime = 0f;
	public static float preDistance = 0;
	public static float score = 0;
	public static float showSpeedf = 0;

	//每级的速度界限(现示速度)
	int[] showBaseSpeedList = new int[15];
	int[] showTopSpeedList = new int[15];
	float currentShowBaseSpeed;
	float currentShowTopSpeed;
	
	//双倍分数道具
	public GUITexture doubleGUI;
	/// <summary>
	/// The per-frame score gain is multiplied by this value: 2 while on an accelerate road,
	/// otherwise 1.
	/// </summary>
	int accelerateRoadDouble = 1;

	public GameObject warningObject;
	
	//MultiFinger
	public Transform groupDriveFogTransform;
	public Transform groupHideTransform;
	public Transform pauseTransform;
	public Vector3 rightHandPos_DriveFog;
	public Vector3 rightHandPos_Hide;
	public Vector3 rightHandPos_PauseBt;
	public Vector2 rightHandPos_HideProgressBar;
	public Vector3 leftHandPos_DriveFog;
	public Vector3 leftHandPos_Hide;
	public Vector3 leftHandPos_PauseBt;
	public Vector2 leftHandPos_HideProgressBar;
	
	//New Best
	public GUITexture newBest;
	public bool isNewBest = false;
	/// <summary>
	/// Holds the saved best score, loaded in onResetRecord. A value of 0 means there is no earlier
	/// record, so the "new best" cue is suppressed.
	/// </summary>
	int topScore = 0;
	
	// Use this for initialization
	void Start () {
		gameProp = GameProp.instance;
		
		//初始化速度
		showBaseSpeedList[0] = 60;
		showTopSpeedList[0] = 110;
		
		// Levels 2 to 6 each add 20 and later levels add 10. This makes level 6 run from 160 to
		// 210 and level 15 from 250 to 300.
		for(int i=1; i<showBaseSpeedList.Length; i++){
			if(i < 6){
				showBaseSpeedList[i] = showBaseSpeedList[i-1] + 20;
				showTopSpeedList[i] = showTopSpeedList[i-1] + 20;
			}
			else{
				showBaseSpeedList[i] = showBaseSpeedList[i-1] + 10;
				showTopSpeedList[i] = showTopSpeedList[i-1] + 10;	
			}
		}
		
		resetShowSpeed();
	}
	
	/// <summary>
	/// Snaps the displayed range to the current road level, with no gradual easing.
	/// </summary>
	public void resetShowSpeed(){
		currentShowBaseSpeed = getValueByLevel(showBaseSpeedList, RoadController.countLevel);
		currentShowTopSpeed = getValueByLevel(showTopSpeedList, RoadController.countLevel);	
	}
	
	/// <summary>
	/// The focus flag is not checked. Any focus event while the game is in an active state goes
	/// through gameCtrl.pause.
	/// </summary>
	void OnApplicationFocus(bool focus){
		if(GameState.state == GameState.State.UI || Tutorial.instance != null) return;
		if(GameState.state != GameState.State.Pause && GameState.state != GameState.State.Over && GameState.state != GameState.State.SaveMe && GameState.state != GameState.State.Tutorial){
			uiCtrl.gameCtrl.pause();
		}
	}
	/// <summary>
	/// Pauses every controller directly and zeroes timeScale instead of calling gameCtrl.pause. If
	/// the game is already paused, it only pauses the sounds.
	/// </summary>
	void OnApplicationPause(bool pause){
		if(GameState.state == GameState.State.UI || Tutorial.instance != null) return;
		if(GameState.state == GameState.State.Pause){
			AudioController.pauseSounds();	
		}
		if(GameState.state != GameState.State.Pause 
			&& GameState.state != GameState.State.Over 
			&& GameState.state != GameState.State.SaveMe 
			&& GameState.state != GameState.State.Tutorial)
		{
			Time.timeScale = 0;
			uiCtrl.gameCtrl.carCtrl.pause();
			uiCtrl.gameCtrl.roadCtrl.pause();
			uiCtrl.gameCtrl.aiCtrl.pause();
			uiCtrl.gameCtrl.uiCtrl.pause();
			uiCtrl.gameCtrl.setState(GameState.State.Pause);
		}
	}
	
	/// <summary>
	/// The multiplier goes from 1 to 5 and maps to texture index 0 to 4, truncated. The bump
	/// animation plays only when the index rises. Textures are swapped only when the index changes.
	/// </summary>
	void updateMultiplierProgressBar(float multiplier){
		int multiplierIndex = (int)(multiplier-1);
		if(multiplierIndex != preMultiplierIndex && multiplierIndex > preMultiplierIndex){
			multiplierNum.animation.Play();
		}
		if(preMultiplierIndex != multiplierIndex){
			preMultiplierIndex = multiplierIndex;
			multiplierNum.texture = texturesMultiplierNum[multiplierIndex];
			multiplierProgressBarFrame.texture = texturesMultiplierProgressBarFrame[multiplierIndex];
			multiplierProgressBar.texture = texturesMultiplierProgressBar[multiplierIndex];
		}
		//设置分数倍率进度条的百分比
		if(Mathf.Abs(multiplier-5) < 0.001f){
			multiplierProgressBar.setXProgress(1);
		}else{
			multiplierProgressBar.setXProgress((multiplier-1)/4);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(GameState.state == GameState.State.UI) return;
		
		if(Input.GetKeyDown(KeyCode.Escape) 
			&& GameState.state != GameState.State.Pause
			&& GameState.state != GameState.State.Over
			&& GameState.state != GameState.State.SaveMe
			&& GameState.state != GameState.State.Tutorial
			&& Tutorial.instance == null)
		{
			uiCtrl.gameCtrl.pause();	
		}
		
		//如果可以显示按钮，并且接受用户的操作
		if(isButtonShow){
			if(gameProp.isPropUsing(GameProp.Type.Hide)){
				if(hasExitUseHide){
					btHide.setState(ButtonState.Disable);
					btHide.changeMainTexture(textureHideOff);
					hideProgressBar.gameObject.active = true;
					hasExitUseHide = false;
				}
				// The bar fills as Hide runs: 1 minus the remaining share. For example, 2s left of
				// 8s gives 0.75.
				hideProgressBar.setYProgress(1-gameProp.remainTime(GameProp.Type.Hide)/gameProp.getDurationTime(GameProp.Type.Hide));
			}else{
				if(!hasExitUseHide){
					hasExitUseHide = true;
					hideProgressBar.setYProgress(0);
					hideProgressBar.gameObject.active = false;
					btHide.changeMainTexture(textureHideOn);
					if(gameProp.hasProp(GameProp.Type.Hide)){
						btHide.setState(ButtonState.Normal);
					}
				}	
			}
		}
		//设置磁铁作用进度条
		if(gameProp.isPropUsing(GameProp.Type.Magnet)){
			if(hasExitUseMagnet){
				magnetObject.SetActiveRecursively(true);
				hasExitUseMagnet = false;
			}
			// The magnet bar drains, showing the remaining share directly.
			magnetProgressBar.setYProgress(gameProp.remainTime(GameProp.Type.Magnet)/gameProp.getDurationTime(GameProp.Type.Magnet));
		}else{
			if(!hasExitUseMagnet){
				hasExitUseMagnet = true;
				magnetProgressBar.setYProgress(0);
				magnetObject.SetActiveRecursively(false);
			}
		}
		
		if(btPause.isClick){
			btPause.isClick = false;
			if(GameState.state != GameState.State.Tutorial){
				uiCtrl.gameCtrl.pause();
			}
		}
		if(btDriveFog.isClick){
			btDriveFog.isClick = false;
			// A press counts only in Play state and only if useProp succeeds. The button is
			// disabled once the last DriveFog is used.
			if(GameState.state == GameState.State.Play && gameProp.useProp(GameProp.Type.DriveFog)){
				GameController.instance.roadCtrl.fog.hide(true);
				if(!gameProp.hasProp(GameProp.Type.DriveFog)){
					btDriveFog.setState(ButtonState.Disable);
				}
				numDriveFogCount.text = gameProp.getPropAmounts(GameProp.Type.DriveFog).ToString();
			}
		}
		if(btHide.isClick){
			btHide.isClick = false;
			if(GameState.state == GameState.State.Play && gameProp.useProp(GameProp.Type.Hide)){
				if(!gameProp.hasProp(GameProp.Type.Hide)){
					btHide.setState(ButtonState.Disable);
				}
				numHideCount.text = gameProp.getPropAmounts(GameProp.Type.Hide).ToString();
			}
		}
		
		//计算速度
		CarController carCtrl = GameController.instance.carCtrl;
		Car c = carCtrl.currentCar;
		
		// Above the car's base speed, the speed is placed linearly inside the displayed
		// base-to-top range. Below it, the speed is scaled from 0 up to the displayed base. For
		// example, with a car base of 20, a top of 40, a speed of 30 and level 1 (60 to 110), bl =
		// 0.5, so the display shows 85.
		float bl = 0;
		if(CarController.carSpeed >= c.currentBaseSpeed){
			bl = (CarController.carSpeed-c.currentBaseSpeed)/(c.currentTopSpeed-c.currentBaseSpeed);
			showSpeedf = (currentShowBaseSpeed + bl*(currentShowTopSpeed-currentShowBaseSpeed));
		}
		else{
			bl = CarController.carSpeed/c.currentBaseSpeed;
			showSpeedf = bl*(currentShowBaseSpeed);
		}
		numSpeed.text = Mathf.RoundToInt((showSpeedf>=0)?showSpeedf:0).ToString();
		
		//计算距离
		float dis = RoadController.distance - preDistance;
		preDistance = RoadController.distance;
		
		//计算分数
		float scoreMultiplierf = Mathf.Clamp((showSpeedf - currentShowBaseSpeed)/10 + 1, 1, 5);
		
		// 更新分数倍率进度条
		updateMultiplierProgressBar(scoreMultiplierf);
		
		//分数计算
		score += (dis * scoreMultiplierf / 5) * accelerateRoadDouble;
		
		numScore.text = ((int)((score>0)?score:0)).ToString();
		
		EventManager.onScoreUpdate(score);
		
		EventManager.onDistanceUpdate(dis);
		
		numCoins.text = countCoins.ToString();
		
		// Play time only builds up in Play state, but score and distance update in every non-UI
		// state.
		if(GameState.state == GameState.State.Play){
			countTime += Time.deltaTime;
			EventManager.onPlayTimeUpdate(Time.deltaTime);
		}
		
		// At most one milestone fires per frame. The label shows thousands: 5000 shows "5" and
		// 20000 shows "20".
		if(RoadController.distance >= currentDistanceHint){
			distanceHintNum.text = (currentDistanceHint / 1000).ToString();
			distanceHintObject.animation.Play();
			distanceHintFlagIndex++;
			if(distanceHintFlagIndex >= distanceHintFlags.Length){
				distanceHintFlagIndex = 0;
				currentDistanceHintOrder *= 10;
				currentDistanceHint = currentDistanceHintOrder * distanceHintFlags[distanceHintFlagIndex];
			}else{
				currentDistanceHint = currentDistanceHintOrder * distanceHintFlags[distanceHintFlagIndex];
			}
		}
		
		// Outside Play and Crash the warning is always hidden, whatever the car's position.
		if(GameState.state == GameState.State.Play || GameState.state == GameState.State.Crash){
			if(Mathf.Abs(carCtrl.currentCar.transform.position.x) > warningLinePos){
				warningObject.active = true;
			}else{
				warningObject.active = false;
			}
		}else{
			warningObject.active = false;	
		}
		
		// Fires once per run, the first frame the score passes a nonzero saved best. It is
		// re-armed by onResetRecord.
		if(!isNewBest && score > topScore && topScore != 0){
			newBest.animation.Play();
			isNewBest = true;
		}
	}
	
	/// <summary>
	/// If isOver is false, each call moves the displayed limits by deltaTime times the gap between
	/// this level and the previous one. Calling it every frame for one second therefore covers a
	/// full step, for example 60 to 80. If isOver is true, the values snap to the exact level
	/// values.
	/// </summary>
	public void onShiftUp(bool isOver){
		if(RoadController.countLevel > showBaseSpeedList.Length)
			return;
		//结束则立即赋值，没有逐渐显现效果
		if(isOver){
			currentShowBaseSpeed = getValueByLevel(showBaseSpeedList, RoadController.countLevel);
			currentShowTopSpeed = getValueByLevel(showTopSpeedList, RoadController.countLevel);	
		}else{
			currentShowBaseSpeed += Time.deltaTime * (getValueByLevel(showBaseSpeedList, RoadController.countLevel) - getValueByLevel(showBaseSpeedList, RoadController.countLevel-1));
			currentShowTopSpeed += Time.deltaTime * (getValueByLevel(showTopSpeedList, RoadController.countLevel) - getValueByLevel(showTopSpeedList, RoadController.countLevel-1));
		}		
	}
	
	/// <summary>
	/// Level is 1-based. Levels above the table length are clamped to the last entry, so level 20
	/// reads index 14.
	/// </summary>
	int getValueByLevel(int[] list, int level){
		level = level > list.Length ? list.Length : level;
		return list[level-1];
	}
	
	public void showShiftUp(){
		shiftUpObject.animation.Play();
	}
	
	/// <summary>
	/// Takes gameProp from gameCtrl. It then refreshes the prop counts and button states, because
	/// props may have been gained before the run started.
	/// </summary>
	public void show(){
		gameObject.SetActiveRecursively(true);
		//首先隐藏磁铁效果
		magnetObject.SetActiveRecursively(false);
		warningObject.active = false;
		// 获取游戏控制对象
		gameProp = uiCtrl.gameCtrl.gameProp;
		// 显示道具和时间切换为允许交互
		isButtonShow = true;
		
		//出发之前已经得到道具，因此如果重新开始游戏重新取得道具个数
		numDriveFogCount.text = gameProp.getPropAmounts(GameProp.Type.DriveFog).ToString();
		numHideCount.text = gameProp.getPropAmounts(GameProp.Type.Hide).ToString();
		// 检测各个道具，如果可使用则保持按钮显示，如果不能使用则设置按钮不可点击
		// 摩擦力道具
		if(gameProp.hasProp(GameProp.Type.DriveFog)){
			btDriveFog.setState(ButtonState.Normal);
		}else{
			btDriveFog.setState(ButtonState.Disable);
		}
		// 隐藏道具
		if(gameProp.hasProp(GameProp.Type.Hide)){
			btHide.setState(ButtonState.Normal);
		}else{
			btHide.setState(ButtonState.Disable);
		}
		
		//血条个数
		numItemLifeCount.text = gameProp.getPropAmounts(GameProp.Type.Life).ToString();
		propertyLife.setProperty(uiCtrl.gameCtrl.carCtrl.currentCar.blood);
	}
	
	public void hide(){
		gameObject.SetActiveRecursively(false);
		isButtonShow = false;
	}
	
	/// <summary>
	/// Also switches the Hide-button handling in Update back on, through isButtonShow.
	/// </summary>
	public void showButtons(){
		isButtonShow = true;
		btPause.gameObject.SetActiveRecursively(true);
		btDriveFog.transform.parent.gameObject.SetActiveRecursively(true);
		btHide.transform.parent.gameObject.SetActiveRecursively(true);
		GameController.instance.roadCtrl.fog.showHint(true);
	}
	
	public void hideButtons(){
		isButtonShow = false;
		btPause.gameObject.SetActiveRecursively(false);
		btDriveFog.transform.parent.gameObject.SetActiveRecursively(false);
		btHide.transform.parent.gameObject.SetActiveRecursively(false);
		GameController.instance.roadCtrl.fog.showHint(false);
	}
	
	public void onUpdateBlood(){
		propertyLife.setProperty(uiCtrl.gameCtrl.carCtrl.currentCar.blood);
	}
	
	public void onUpdateItemLifeCount(){
		numItemLifeCount.text = gameProp.getPropAmounts(GameProp.Type.Life).ToString();
	}
	
	/// <summary>
	/// Must run before a new run. It clears the static totals, milestone and multiplier state, and
	/// the "new best" flag, and it reloads the saved best score.
	/// </summary>
	public void onResetRecord(){
		countTime = 0;
		countCoins = 0;
		countCoins_PreSave = 0;
		score = 0;
		preDistance = 0;
		onUpdateBlood();
		resetShowSpeed();
		hasExitUseHide = false;
		hasExitUseMagnet = false;
		distanceHintFlagIndex = 0;
		currentDistanceHintOrder = 1000;
		currentDistanceHint = 1000;
		accelerateRoadDouble = 1;
		doubleGUI.enabled = false;
		isNewBest = false;
		topScore = GameData.getTopScore();
		
		// Moves the button groups and the Hide bar to the positions for the player's chosen hand.
		if(GameData.isRightHand){
			groupDriveFogTransform.position = rightHandPos_DriveFog;
			groupHideTransform.position = rightHandPos_Hide;
			pauseTransform.position = rightHandPos_PauseBt;
			hideProgressBar.setNewDrawPos(rightHandPos_HideProgressBar);
		}else{
			groupDriveFogTransform.position = leftHandPos_DriveFog;
			groupHideTransform.position = leftHandPos_Hide;
			pauseTransform.position = leftHandPos_PauseBt;
			hideProgressBar.setNewDrawPos(leftHandPos_HideProgressBar);
		}
		distanceHintObject.animation.Stop();
		shiftUpObject.animation.Stop();
		
		// Stopping an animation leaves its children in their last state, so each child GUITexture
		// and GUIText is turned off by hand.
		GameObject g = null;
		for(int i=0; i<distanceHintObject.transform.childCount; i++){
			g = distanceHintObject.transform.GetChild(i).gameObject;
			if(g.guiTexture){
				g.guiTexture.enabled = false;	
			}
			if(g.guiText){
				g.guiText.enabled = false;
			}
		}
		for(int i=0; i<shiftUpObject.transform.childCount; i++){
			g = shiftUpObject.transform.GetChild(i).gameObject;
			if(g.guiTexture){
				g.guiTexture.enabled = false;	
			}
			if(g.guiText){
				g.guiText.enabled = false;
			}
		}
		newBest.animation.Stop();
		newBest.enabled = false;
	}

	/// <summary>
	/// Doubles the score gain in Update and shows the double indicator until onAccelerateRoadExit.
	/// </summary>
	public void onAccelerateRoadEnter(){
		accelerateRoadDouble = 2;
		doubleGUI.enabled = true;
	}
	public void onAccelerateRoadExit(){
		accelerateRoadDouble = 1;
		doubleGUI.enabled = false;
	}
}
