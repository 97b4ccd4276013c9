using UnityEngine;


public class FPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	
	private float accum = 0;   // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval

	void Start()
	{
		if( !guiText )
		{
			Debug.Log("UtilityFramesPerSecond needs a GUIText component!");
			this.enabled = false;
			return;
		}
		timeleft = updateInterval;  
	}

	void Update()
	{
		timeleft -= MySmoothDeltaTime.deltaTime;
		// Adds instant FPS scaled by timeScale, so a slowed game reports fewer frames per second;
		// the average is taken when the interval ends.
		accum += Time.timeScale/MySmoothDeltaTime.deltaTime;
		++frames;

		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS",fps);
			guiText.text = format;

			// Below 20 FPS shows red, 20 to 30 yellow, and 30 or more green.
			if(fps < 20)
				guiText.material.color = Color.red;
			else if(fps < 30)
				guiText.material.color = Color.yellow;
			else
				guiText.material.color = Color.green;
			   
			// Resets the interval; leftover negative time is dropped rather than carried over.
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
