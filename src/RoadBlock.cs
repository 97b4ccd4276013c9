/*
 * A road extra that blocks one outer lane for a random length while the road scrolls under it.
 * Start builds pools of side boxes. show picks a side and a length, lays out the block and its
 * collider, limits AI traffic to two lanes, and spawns a warning object. hide lifts those limits.
 * Every frame, Update moves the block toward negative z and hides it once its far end passes
 * RoadController.bottom. Only one side's block, boxes and collider are used per showing, chosen by
 * blockIndex.
 */
using UnityEngine;

public class RoadBlock : RoadEx {
	/// <summary>
	/// Fixed depth of the front piece. It is added to the side length to give the total length.
	/// </summary>
	const float frontLenth = 13.0f;
	const float oneSideBoxLength = 3.5f;
	/// <summary>
	/// Side box counts run from 5 to 20 inclusive. The pools are sized for the maximum.
	/// </summary>
	const int maxSideBoxCount = 20;
	const int minSideBoxCount = 5;
	
	//public
	public GameObject[] blockList;
	/// <summary>
	/// blockList, blockFrontList, blockSidesList, sideColliderList and boxTemlateList are indexed
	/// by side: 0 is left and 1 is right.
	/// </summary>
	public GameObject[] blockFrontList;
	public GameObject[] blockSidesList;
	public GameObject[] boxTemlateList;
	public GameObject[] sideColliderList;
	
	//private
	int blockIndex;
	float sidesLenth;
	
	
	/// <summary>
	/// X offsets per side. They place the chosen block at -2.3 for left or 2.3 for right.
	/// </summary>
	float[] blockOffsets_X = new float[]{-2.3f,2.3f};
	int sideBoxCount = 10;
	GameObject[] sideBoxes_L;
	GameObject[] sideBoxes_R;
	
	//public
	public GameObject warningObject_L;
	public GameObject warningObject_R;
	/// <summary>
	/// Warning instance created in show and destroyed in hide.
	/// </summary>
	GameObject warningObjectHandle;
	public AiController aiCtrl;
	
	void Start () {
		//create left side boxes
		sideBoxes_L = new GameObject[maxSideBoxCount];
		// Box i sits at local z = 3.5 * (i + 1), so the boxes run from 3.5 to 70 behind the left
		// side parent.
		for(int i = 0 ; i < maxSideBoxCount;i ++) {
			GameObject box = Instantiate(boxTemlateList[0]) as GameObject;
			box.transform.parent = blockSidesList[0].transform;
			box.transform.localPosition = new Vector3(0.0f,0.0f,oneSideBoxLength * (i+1));
			box.SetActiveRecursively(false);
			sideBoxes_L[i] = box;
		}
		
		//create right side boxes
		sideBoxes_R = new GameObject[maxSideBoxCount];
		for(int i = 0 ; i < maxSideBoxCount;i ++) {
			GameObject box = Instantiate(boxTemlateList[1]) as GameObject;
			box.transform.parent = blockSidesList[1].transform;
			box.transform.localPosition = new Vector3(0.0f,0.0f,oneSideBoxLength * (i+1));
			box.SetActiveRecursively(false);
			sideBoxes_R[i] = box;
		}
		
		// Leaves the road extra inactive until show turns it on.
		gameObject.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(GameState.state == GameState.State.UI) {
			return;
		}
		
		// With fixed update enabled the block is not moved here, and it does not move while
		// paused.
		if (!GameController.isUseFixedUpdate && GameState.state != GameState.State.Pause) {
			transform.position += new Vector3(0.0f, 0.0f, -CarController.carSpeed * MySmoothDeltaTime.deltaTime);
		}
		
		// Hides once the block's far end has passed 10 units behind the origin.
		if(transform.position.z + 0.5f * length < RoadController.bottom && isShow) {
			hide ();
		}
		
	}
	
	public override bool show (Vector3 startPos) {
		if(!base.show (startPos)) {
			return false;
		}
		
		// blockIndex is 0 or 1. Right uses lane constant 2, so 1 is remapped for laneType, while
		// blockIndex keeps 1 to index the right side arrays.
		laneType = blockIndex = Random.Range(0,2);
		if (laneType == 1) {
			laneType =2;
		}
		AiCreator.limitLane = laneType;
		AiCreator.isTwoLanes = true;
		// For example, 10 boxes gives sides of 35, a total length of 48, and a centre at
		// startPos.z + 24, so the near end starts exactly at startPos.z.
		sideBoxCount = Random.Range(minSideBoxCount,maxSideBoxCount+1);
		sidesLenth = sideBoxCount * oneSideBoxLength;
		length = frontLenth + sidesLenth;
		transform.position = new Vector3(0.0f,0.0f,startPos.z + length * 0.5f);
		
		//correct block axis
		correctBlockAxis(frontLenth,sidesLenth,blockIndex);
		//correct side collider
		correctSideCollider(sideColliderList[blockIndex],sidesLenth);
		//hide other
		hideOther(blockIndex);
		//hide other side boxes
		if(blockIndex == 0) {
			// Only the chosen side's pool is trimmed here. The other side's boxes sit under an
			// inactive block.
			hideOtherBoxes(sideBoxes_L,sideBoxCount);
		} else {
			hideOtherBoxes(sideBoxes_R,sideBoxCount);
		}
		
		//show warning object
		if(laneType == Lane.Left) {
			warningObjectHandle = Instantiate(warningObject_L) as GameObject;
			warningObjectHandle.animation.Play();
		} else {
			warningObjectHandle = Instantiate(warningObject_R) as GameObject;
			warningObjectHandle.animation.Play();
		}
		
		// The AI controller is told after the lane limits are set.
		aiCtrl.onRoadBlockEnter();
		
		return true;
	}
	
	public override bool hide() {
		if(!base.hide()) {
			return false;
		}
		
		// The base hide has already reset AiCreator.limitLane to -1.
		AiCreator.isTwoLanes = false;
		
		aiCtrl.onRoadBlockExit();
		if(warningObjectHandle) {
			Destroy(warningObjectHandle);
		}
		
		return true;
	}
	
	void correctBlockAxis(float frontLength,float sidesLength,int index) {
		// With 35 of sides and 13 of front, delta is 11, so the block sits at local z = -11 to
		// line up with the extended total length.
		float delta = (sidesLenth - frontLenth) / 2.0f;
		blockList[index].transform.localPosition = new Vector3(blockOffsets_X[index],0.0f,-delta);
	}
	
	void correctSideCollider(GameObject sideCollider,float _sideLength) {
		//modify local position Z
		Vector3 localPos = sideCollider.transform.localPosition;
		Vector3 localScale = sideCollider.transform.localScale;
		// Centres the collider at half the side length and stretches its z scale to that length,
		// so it grows with the chosen box count.
		sideCollider.transform.localPosition = new Vector3(localPos.x,localPos.y,_sideLength/2.0f);
		sideCollider.transform.localScale = new Vector3(localScale.x,localScale.y,_sideLength);
	}
	
	void hideOther(int index) {
		// Activates only the block at index and deactivates every other entry.
		for(int i = 0; i < blockList.Length;i++) {
			if(index == i) {
				blockList[i].SetActiveRecursively(true);
			} else {
				blockList[i].SetActiveRecursively(false);
			}
		}
	}
	
	void hideOtherBoxes(GameObject[] boxes,int showCount) {
		for(int i = 0 ; i < boxes.Length; i++) {
			// Activates the first showCount boxes, nearest first, and deactivates the rest of the
			// pool.
			if(i < showCount) {
				boxes[i].SetActiveRecursively(true);
			} else {
				boxes[i].SetActiveRecursively(false);
			}
		}
	}
}
