using UnityEngine;

/*
 * define the position x in road (matching the lane setting in RoadSettingTool)
 * can revise this script
 */
public class Lane {
	
	public const int Left   = 0;
	public const int Middle = 1;
	public const int Right  = 2;
	
	/*
	 * convert lane type to actual x position 
	 */
	static public float convertToXpos(int type) {
		// The middle lane and unknown types map to x = 0.
		float xPos = 0.0f;
		switch(type) {
		case Left:
			xPos = -4.2f;
			break;
		case Right:
			xPos = 4.2f;
			break;
		default:
			
			break;
		}
		
		return xPos;
	}
	
	/*
	 * check the pos is in the lane
	 */
	static public bool isInLane(int type,float pos) {
		
		int posLaneType = 0;
		
		// Lane bounds: x <= -2.1 is Left, x >= 2.1 is Right, and anything between is Middle.
		if(pos <= -2.1f) {
			posLaneType = Left;
		} else if(pos > -2.1f && pos < 2.1f){
			posLaneType = Middle;
		} else {
			posLaneType = Right;
		}
		
		return posLaneType == type;
	}
	
	static public int inLane(float pos) {
		int posLaneType = 0;
		
		if(pos <= -2.1f) {
			posLaneType = Left;
		} else if(pos > -2.1f && pos < 2.1f){
			posLaneType = Middle;
		} else {
			posLaneType = Right;
		}
		
		return posLaneType;
	}
}
