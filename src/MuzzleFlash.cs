using UnityEngine;

public class MuzzleFlash : MonoBehaviour
{
    private Vector3 originScale;
	// Use this for initialization
	void Start ()
    {
        originScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Flickers each frame with a random 0.5–1.5× scale and a 0–89° whole-degree roll. It holds
        // still while paused.
        if (GameState.state != GameState.State.Pause)
        {
            transform.localScale = originScale * Random.Range(0.5f, 1.5f);
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, Random.Range(0, 90));
        }
	}
}
