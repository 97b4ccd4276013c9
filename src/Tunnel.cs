/*
 * The tunnel road piece. It attaches an entrance door to its first part and an exit door to its
 * last part. show with a door picks which entrance child is visible. The base show then lays out
 * the parts and attaches that entrance, and it hides the exit door. The first part switch detaches
 * the entrance. hide raises the exit-tunnel event, and then places the tunnel's own tunnelDoor as
 * the exit at the last part.
 */
using UnityEngine;

public class Tunnel : Road {
	
	const float tunnelFrontZpos = -14.1f;
	const float tunnelBackZpos = 14.1f;
	public GameObject tunneFrontlObjects;
	
	GameObject[] tunnelFrontList;
	GameObject currentTunnelFront;
	bool isShowTunnelFront = false;
	
	void Awake() {
		// Collects every child of tunneFrontlObjects so hideOther can enable only the chosen
		// entrance.
		tunnelFrontList = new GameObject[tunneFrontlObjects.transform.childCount];
		for(int i = 0 ; i < tunnelFrontList.Length; ++i) {
			tunnelFrontList[i] = tunneFrontlObjects.transform.GetChild(i).gameObject;
		}
	}
	
	public void show(Vector3 startPos,GameObject tunnelDoor) {
		
		// Must be set before show(startPos), because that override attaches currentTunnelFront to
		// the first part.
		currentTunnelFront = tunnelDoor;
		
		show(startPos);
		
		//choose current tunnel front
		hideOther(tunnelFrontList,currentTunnelFront);
	}
	
	public override void show (Vector3 startPos)
	{
		base.show (startPos);
		
		//show tunnel front
		showTunnelFront(roadParts[firstPartIndex].transform);
		hideTunnelBack();
	}
	
	public override void hide() {
		//call event manager
		EventManager.onExitTunnel();
		
		base.hide();
		// The last part is (firstPartIndex + count - 1) % count. With first 0 and 4 parts that is
		// part 3, and with first 2 it is part 1.
		showTunnelBack(roadParts[(firstPartIndex + roadParts.Length - 1) %roadParts.Length].transform);
	}
	
	protected override void switchPart() {
		base.switchPart();
		
		//remove current tunnel front from last part
		if(isShowTunnelFront) {
			// The flag ensures the entrance is detached once, on the first switch after show.
			hideTunnelFront();
		}
	}
	
	void showTunnelFront(Transform parent) {
		currentTunnelFront.SetActiveRecursively(true);
		currentTunnelFront.transform.parent = parent;
		currentTunnelFront.transform.localPosition = new Vector3(0.0f,0.0f,tunnelFrontZpos);
		isShowTunnelFront = true;
	}
	
	void hideTunnelFront() {
		// Reparents the door to the tunnel so it no longer travels with a recycled part.
		currentTunnelFront.transform.parent = transform;
		currentTunnelFront.SetActiveRecursively(false);
		isShowTunnelFront = false;
	}
	
	void showTunnelBack(Transform parent) {
		// Uses the tunnelDoor field declared on Road, placed at local z 14.1 on the given part.
		tunnelDoor.SetActiveRecursively(true);
		tunnelDoor.transform.parent = parent;
		tunnelDoor.transform.localPosition = new Vector3(0.0f,0.0f,tunnelBackZpos);
	}
	
	void hideTunnelBack() {
		tunnelDoor.transform.parent = transform;
		tunnelDoor.SetActiveRecursively(false);
	}
	
	void hideOther(GameObject[] objectList,GameObject oj) {
		for(int i = 0 ; i < objectList.Length; i++) {
			// Matches by reference, so only the exact door object passed in is activated.
			if(objectList[i] == oj) {
				objectList[i].SetActiveRecursively(true);
			} else {
				objectList[i].SetActiveRecursively(false);
			}
		}
	}
}
