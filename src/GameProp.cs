using UnityEngine;

public class GameProp : MonoBehaviour {

	/// <summary>
	/// Must equal the number of Type members, because each Type value casts straight to an index in
	/// both arrays.
	/// </summary>
	public const int propAmounts = 4;
	public static GameProp instance;

	//道具数量
	private int[] propsInPack = new int[propAmounts];
	//道具持续使用时间
	private float[] propsInUsing = new float[propAmounts];
	//磁铁磁化时间
	private float durationMagnet = 15;
	//车车隐身时间
	private float durationHide = 10;

	public enum Type{
		DriveFog, Hide, Life, Magnet
	}

	void Awake(){
		instance = this;
	}

	void Update () {
		for (int i=0;i<propsInUsing.Length; ++i) {
			// A small threshold absorbs float leftovers. The timer snaps to exactly 0 once it
			// falls under it, so remainTime never goes negative for long.
			if(propsInUsing[i] > 0.001f){
				propsInUsing[i] -= Time.deltaTime;
			}else{
				propsInUsing[i] = 0;
			}
		}
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void init(){
		//初始状态
		if(!GameData.achivements[(int)ACHIVMENT_TYPE.FirstGame]){
			for(int i=0;i<propsInPack.Length;++i){
				// Every item but Magnet starts with 2.
				if(i != (int)Type.Magnet){
					propsInPack[i] = 2;
				}
			}
		}else{//不是初始状态
			for(int i=0;i<propsInPack.Length;++i){
				// Stock is copied per index from GameData.ownedItems, which needs at least
				// propAmounts entries.
				propsInPack[i] = GameData.ownedItems[i];
			}
		}
	}

	/// <summary>
	/// 仓库拥有的道具
	/// </summary>
	/// <returns>The props in pack.</returns>
	public int[] getPropsInPack(){
		return propsInPack;
	}

	/// <summary>
	/// Resets the valid.
	/// </summary>
	public void reset(){
		for(int i=0;i<propsInUsing.Length;++i){
			propsInUsing[i] = 0;
		}
	}

	/// <summary>
	/// 重置类型.
	/// </summary>
	public void resetType(Type type){
		propsInUsing[(int)type] = 0;
	}

	/// <summary>
	/// 购买 金币过后
	/// </summary>
	public void buyProp(Type type,int count){
		propsInPack[(int)type] += count;
	}

	/// <summary>
	/// 拥有道具
	/// </summary>
	/// <returns><c>true</c> if has prop the specified type; otherwise, <c>false</c>.</returns>
	public bool hasProp(Type type){
		// Any non-zero count counts as owned.
		return propsInPack[(int)type] != 0;
	}

	/// <summary>
	/// 已拥有道具的数量
	/// </summary>
	/// <returns>The prop amounts.</returns>
	/// <param name="type">Type.</param>
	public int getPropAmounts(Type type){
		return propsInPack[(int)type];
	}

	/// <summary>
	/// 使用道具
	/// </summary>
	/// <returns><c>true</c>, if prop was used, <c>false</c> otherwise.</returns>
	/// <param name="type">Type.</param>
	public bool useProp(Type type){
		// A use with no stock changes nothing and starts no timer.
		if(propsInPack[(int)type] < 1){
			return false;
		}
		propsInPack[(int)type]--;
		// Only Magnet and Hide are timed. DriveFog and Life take effect at once and leave their
		// timer at 0.
		switch(type){
		case Type.Magnet:
			// Using again while active restarts the full duration rather than adding to the time
			// left.
			propsInUsing[(int)type] = durationMagnet;
			break;
		case Type.Hide:
			propsInUsing[(int)type] = durationHide;
			break;
		default:
			break;
		}
		if(type == Type.DriveFog || type == Type.Hide){
			EventManager.onUseItem(type);
		}
		if(type == Type.Life){
			EventManager.onRecoverLife();
		}
		if(type == Type.DriveFog){
			AudioController.playSound(AudioName.UseDriveFog);
		}else if(type == Type.Hide){
			AudioController.playSound(AudioName.UseHide);
		}
		return true;
	}

	/// <summary>
	/// 正在使用道具
	/// </summary>
	/// <returns><c>true</c> if this instance is prop using the specified prop; otherwise, <c>false</c>.</returns>
	/// <param name="type">Type.</param>
	public bool isPropUsing(Type type){
		// Uses the same threshold as Update, so an item counts as active exactly while its timer
		// is still ticking down.
		return propsInUsing[(int)type] > 0.001f;
	}

	/// <summary>
	/// Remains the time.
	/// </summary>
	/// <returns>The time.</returns>
	/// <param name="type">Type.</param>
	public float remainTime(Type type){
		return propsInUsing[(int)type];
	}

	/// <summary>
	/// 道具持续时间.
	/// </summary>
	/// <returns>The total time.</returns>
	public float getDurationTime(Type type){
		switch(type){
		case Type.Hide:
			return durationHide;
		case Type.Magnet:
			return durationMagnet;
		default:
			// Untimed items report 0, which matches their timer that never starts.
			return 0;
		}
	}
}
