/*
 * Drives one pooled coin. Each frame it scrolls toward the car along negative z, spins, and goes
 * back to the pool when it passes the road bottom or overlaps the car. While the Magnet prop is
 * active and the coin is in range, it follows a homing path toward the car until the overlap test
 * collects it. Collecting a coin raises its counter, fires an event and plays a sound.
 */
using UnityEngine;

public class Gold : MonoBehaviour {
	/// <summary>
	/// 金币边长.
	/// </summary>
	private const float goldLength = 1.2f;
	/// <summary>
	/// 玩家phy到金币的理论最大长度
	/// </summary>
	private const float distanceToCarForCollision = 10f;
	/// <summary>
	/// 使用磁铁靠近金币的距离
	/// </summary>
	private const float distanceForGoldMagnet = 30f;
	/// <summary>
	/// The rotate speed.
	/// </summary>
	private const float rotateSpeed = 4f;
	/// <summary>
	/// The gold magnet time.
	/// </summary>
	private const float goldMagnetTime = 0.5f;
	/// <summary>
	/// Square of the homing time, used as the denominator of the accelerating x term.
	/// </summary>
	private const float goldMagnetTimeSqure = goldMagnetTime*goldMagnetTime;
	/// <summary>
	/// 玩家车车
	/// </summary>
	private Car car;
	/// <summary>
	/// 金币生成器
	/// </summary>
	private GoldCreater goldCreater;
	/// <summary>
	/// 游戏动作控制
	/// </summary>
	private GameController gameCtrl;
	/// <summary>
	/// 玩家车车Z轴的宽度
	/// </summary>
	private float carZLength;
	/// <summary>
	/// 玩家车车X轴的宽度
	/// </summary>
	private float carXLength;

	////////////////////////////////////////////////////////////////////////
	//	磁铁状态下金币向车车靠近的时候使用的变量
	////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// 使用了磁铁状态
	/// </summary>
	private bool usingGoldMagnet;
	/// <summary>
	/// 刚进入磁铁状态.获取车车坐标差
	/// </summary>
	private bool hasAnimEnter;
	/// <summary>
	/// 玩家坐标与金币的X轴坐标差
	/// </summary>
	private float deltaX;
	/// <summary>
	/// 玩家坐标与金币的Z轴坐标差
	/// </summary>
	private float deltaZ;
	/// <summary>
	/// 计时器
	/// </summary>
	private float countTime;

	//【！！！！！！！！！！！！！！！！！！！！！！！！！！！！！！！！！！！！！】
	//为保证release下
	//初始化的 init 参数时机在 monobehaver.awake 之后
	//成立
	//【！！！！！！！！！！！！！！！！！！！！！！！！！！！！！！！！！！！！！】
	private bool isInit = false;

	public void reset(){
		// Runs init first, so the car and controller references exist even if a recycled coin is
		// reset before its Start has run.
		init ();
		usingGoldMagnet = false;
		hasAnimEnter = false;
		deltaX = 0;
		deltaZ = 0;
		countTime = 0;
		transform.rotation = Quaternion.identity;
	}
	void init(){
		if(isInit){return ;}
		goldCreater = GoldCreater.instance;
		car = goldCreater.carCtrl.currentCar;
		gameCtrl = goldCreater.carCtrl.gameCtrl;
		// Car size is read from the renderer bounds only on the first init, because the isInit
		// guard skips later calls.
		carZLength = car.renderer.bounds.size.z;
		carXLength = car.renderer.bounds.size.x;
		isInit = true;
	}
	void Start(){
		init ();
	}
	void Update () {
		if(GameState.state == GameState.State.UI ||
		   GameState.state == GameState.State.Pause){return;}
		//不在磁铁效果下
		if(!usingGoldMagnet){
			// Coins move toward negative z at the car speed, so the road appears to scroll past
			// the car.
			transform.position += new Vector3(0,0,-CarController.carSpeed) * MySmoothDeltaTime.deltaTime;
			//销毁
			if(transform.position.z < RoadController.bottom){
				destory(false);
			}
			//检查碰撞
			if(transform.position.z < distanceToCarForCollision && isCarCollsion()){
				destory(true);
			}
			//触发开启磁铁状态
			if(gameCtrl.gameProp.isPropUsing(GameProp.Type.Magnet)){
				// Homing begins only within 30 units of z. Once set, the flag stays true until
				// reset.
				if(transform.position.z < distanceForGoldMagnet){
					usingGoldMagnet = true;
				}
			}
		}else{
			goldMagnetTrack();
			//检查碰撞
			if(isCarCollsion()){
				destory(true);
			}
		}
		//旋转
		if(transform.position.z < RoadController.top){
			transform.RotateAroundLocal(Vector3.up,MySmoothDeltaTime.deltaTime*rotateSpeed);
		}
	}
	/// <summary>
	/// 道具效果下的行动轨迹
	/// </summary>
	void goldMagnet(){
		//获取数据
		if(!hasAnimEnter){
			hasAnimEnter = true;
			deltaX = car.transform.position.x-transform.position.x;
			deltaZ = car.transform.position.z-transform.position.z;
			countTime = 0;
		}
		countTime += MySmoothDeltaTime.deltaTime;
		float x = transform.position.x;
		float z = transform.position.z;
		z += MySmoothDeltaTime.deltaTime * (deltaZ/goldMagnetTime);
		// Speed grows linearly with time, so x covers deltaX times (t/T) squared and reaches the
		// full offset at T = 0.5 s.
		x += MySmoothDeltaTime.deltaTime * (2*countTime*deltaX/goldMagnetTimeSqure);
		transform.position = new Vector3(x,transform.position.y,z);
		if(countTime > goldMagnetTime){
			destory(true);
		}
	}
	/// <summary>
	/// 正在靠近玩家阶段
	/// </summary>
	void goldMagnetTrack(){
		//获取static参数
		if(!hasAnimEnter){
			hasAnimEnter = true;
			deltaX = car.transform.position.x - transform.position.x;
			deltaZ = car.transform.position.z - transform.position.z;
			countTime = 0;
			//event manager
			EventManager.onGoldMagnet();
		}
		float currentX = car.transform.position.x - transform.position.x;
		float currentZ = car.transform.position.z - transform.position.z;
		float x = transform.position.x;
		float z = transform.position.z;
		countTime += MySmoothDeltaTime.deltaTime;

		// Acceleration uses the current x offset, doubled, so the coin keeps steering toward a car
		// that moves sideways.
		x += MySmoothDeltaTime.deltaTime * (2*countTime*currentX/goldMagnetTimeSqure) * 2;
		// z moves at a fixed speed, the first z gap divided by 0.5 s, in the direction of the
		// current gap.
		z += MySmoothDeltaTime.deltaTime
			* (currentZ/Mathf.Abs(currentZ))
			* Mathf.Abs(deltaZ/goldMagnetTime);
		transform.position = new Vector3(x,transform.position.y,z);
	}
	/// <summary>
	/// 判断是否与玩家车车相撞
	/// </summary>
	/// <returns><c>true</c> if is car collsion specified car; otherwise, <c>false</c>.</returns>
	bool isCarCollsion(){
		Vector3 carPos = car.transform.position;
		Vector3 prePos = transform.position;
		// Box overlap test. With a 1.2-wide coin and a 2-wide car, x overlaps when the centres
		// differ by less than 1.6.
		bool xConsonance = Mathf.Abs(carPos.x -	prePos.x) < (goldLength+carXLength)/2;
		bool zConsonance = Mathf.Abs(carPos.z - prePos.z)  < (goldLength+carZLength)/2;
		return xConsonance && zConsonance;
	}
	/// <summary>
	/// 回收金币.
	/// </summary>
	/// <param name="isGet">是否被玩家获取.</param>
	public void destory(bool isGet){
		// The coin goes back to the pool before any reward, whether it was missed or collected.
		goldCreater.putBackGold(this);
		//event
		if(isGet){
			UIPlaying.countCoins++;
			EventManager.onGetGoldUpdate();
			//audio
			AudioController.playSound(AudioName.GetGold);
		}
	}
}
