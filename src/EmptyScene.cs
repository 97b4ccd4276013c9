/*
 * A transit scene: it frees unused assets, forces garbage collection, then loads scene 1 if
 * GameController.currentLevel is 0, otherwise scene 0.
 */
using UnityEngine;

public class EmptyScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		if (GameController.currentLevel == 0)
		{
			Application.LoadLevel(1);
		}
		else{
			Application.LoadLevel(0);
		}
	}
}
