/*
 * Base for temporary road extras, which are accelerate, decelerate or block. A static
 * currentRoadEx allows at most one to be shown at a time. show and hide return false when they
 * change nothing, so subclasses can stop their own work.
 */
using UnityEngine;

public class RoadEx : MonoBehaviour {
	
	public enum RoadEx_Type{Accelerate,Decelerate,RoadBlock};
	
	static public RoadEx currentRoadEx = null;
	public RoadEx_Type roadex_Type;
	public CarController carCtrl;
	public float length;
	public int laneType;
	
	protected bool isShow = false;
	
	public virtual bool show (Vector3 startPos) {
		if(isShow) {
			return false;
		}
		// Refuses while another road extra is current. It is released only when that one hides.
		if(currentRoadEx != null) {
			return false;
		}
		gameObject.SetActiveRecursively(true);
		isShow = true;
		
		//set oneself is current road ex
		currentRoadEx = this;
		
		return true;
	}
	
	public virtual bool hide() {
		if(!isShow) {
			return false;
		}
		gameObject.SetActiveRecursively(false);
		// Lifts any AI lane limit that a subclass set in show.
		AiCreator.limitLane = -1;
		isShow = false;
		
		//set current road ex null
		currentRoadEx = null;
		
		return true;
	}
	
	protected bool isCarIn() {
		float zPos = carCtrl.currentCar.transform.position.z;
		float xPos = carCtrl.currentCar.transform.position.x;
		
		// The car counts as inside when its z lies within half the length of the centre. A centre
		// of 20 and length of 40 covers 0 to 40, and the lane must also match.
		bool isInZRange = (zPos >= transform.position.z - 0.5f * length)
			&& (zPos <= transform.position.z + 0.5f * length);
		
		return isInZRange && Lane.isInLane(laneType,xPos);
	}
}
