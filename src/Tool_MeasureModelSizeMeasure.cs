using UnityEngine;

public class Tool_MeasureModelSizeMeasure : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
		// The measured size is not used anywhere.
		Vector3 tempSize = renderer.bounds.size;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
