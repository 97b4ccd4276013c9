using UnityEngine;

public class CarStoreRotate : MonoBehaviour {

	public MyButton btCarStoreVirtual;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		
		
		// Rotates about the local up axis at 1 unit per second.
		transform.RotateAroundLocal(Vector3.up,Time.deltaTime*1);
		
	
	}
}
