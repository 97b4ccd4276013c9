/*
 * Fades a fog texture in, holds it for a set time and fades it out, as a small state machine
 * driven from Update. show starts the fade-in and, on the player's first fog, spawns a hint
 * animation chosen by handedness. hide starts the fade-out; reaching the hidden state destroys the
 * hint and deactivates the object. forceHide skips the fade.
 */
using UnityEngine;

public class Fog : MonoBehaviour
{
	public GameObject		driveFogHintTemplate;
	public GameObject		driveFogHintTemplate_LeftHand;
	private GameObject		driveFogHint;
	
	private const float		maxAlpha = 128.0f;
	/// <summary>
	/// Alpha cap of 128 on a 0–255 scale, as a 0–1 value: about 0.502.
	/// </summary>
	private const float		maxAlphaNormalize = maxAlpha / 255.0f;
	
	private const float		appearTime = 2.0f;
	private const float		hideTime = 2.0f;
	
	/// <summary>
	/// Seconds the fog stays fully shown before it fades out on its own.
	/// </summary>
	private float			timeToLive = 15.0f;
	
	// Fog state.
	private const int 	State_Showing = 0;
	private const int 	State_Showed = 1;
	private const int 	State_Hiding = 2;
	private const int 	State_Hided = 3;
	
	// Fog state.
	private int			fogState = State_Hided;
	
	private float		timeFlag;

	// Use this for initialization
	void Start ()
	{
		// Starts fully transparent so the first show fades in from zero.
		gameObject.guiTexture.color = new Color(gameObject.guiTexture.color.r,
			gameObject.guiTexture.color.g,
			gameObject.guiTexture.color.b,
			0.0f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// In the UI state the fog freezes mid-fade and its countdown stops.
		if (GameState.state == GameState.State.UI)
		{
			return;
		}

		if (fogState == State_Showing)
		{
			bool isAlphaOver = alphaUp();
			
			if (isAlphaOver)
			{
				setState(State_Showed);
			}
		}
		else if (fogState == State_Hiding)
		{
			bool isAlphaOver = alphaDown();
			
			if (isAlphaOver)
			{
				setState(State_Hided);
				// Deactivating the object also stops Update until show is called again.
				gameObject.SetActiveRecursively(false);
			}
		}
		else if (fogState == State_Showed)
		{
			// Once the Show animation ends, Light is looped by restarting it whenever neither
			// animation is playing.
			if (driveFogHint && !driveFogHint.animation.IsPlaying("UseDriveFogHint_Show") &&
				!driveFogHint.animation.IsPlaying("UseDriveFogHint_Light"))
			{
				driveFogHint.animation.Play("UseDriveFogHint_Light");
			}
			
			if (timeFlag < 0)
			{
				// After about 15 seconds fully shown the fog fades out; false means no item ended
				// it, so the first-fog flag stays set.
				hide(false);
			}
			else
			{
				timeFlag -= Time.deltaTime;
			}
		}
	}
	
	// Shows or hides the drive fog hint.
	public void showHint(bool show)
	{
		if (driveFogHint)
		{
			if (show)
			{
				driveFogHint.SetActiveRecursively(true);
			}
			else
			{
				driveFogHint.SetActiveRecursively(false);
			}
		}
	}
	
	public void show()
	{
		gameObject.SetActiveRecursively(true);
		
		// The countdown starts now but only ticks in the Showed state, after the fade-in.
		timeFlag = timeToLive;
		
		setState(State_Showing);
		
		// Show drive fog hint.
		if (GameData.isFirstShowFog)
		{
			if (GameData.isRightHand)
			{
				driveFogHint = (GameObject)Instantiate(driveFogHintTemplate);
			}
			else{
				driveFogHint = (GameObject)Instantiate(driveFogHintTemplate_LeftHand);
			}
			
			driveFogHint.animation.Play("UseDriveFogHint_Show");
		}
	}
	
	public void forceHide()
	{
		// Unlike hide, this drops alpha to zero at once with no fade.
		gameObject.SetActiveRecursively(false);
		
		gameObject.guiTexture.color = new Color(gameObject.guiTexture.color.r,
			gameObject.guiTexture.color.g,
			gameObject.guiTexture.color.b,
			0.0f);				
		
		setState(State_Hided);
		
		if (driveFogHint)
		{
			Destroy(driveFogHint);
		}
	}
	
	public void hide(bool isUseItem)
	{
		setState(State_Hiding);
		
		if (GameData.isFirstShowFog && driveFogHint)
		{
			driveFogHint.animation.Play("UseDriveFogHint_Hide");
			
			if (isUseItem)
			{
				// Set data.
				GameData.setFirsShowFogToFalse();
			}
		}
	}
	
	bool alphaUp()
	{
		float alpha = gameObject.guiTexture.color.a;
		
		// The rate is half the cap per second, so 0 to about 0.502 takes 2 seconds; at 60 fps each
		// frame adds about 0.0042.
		alpha += Time.deltaTime * maxAlphaNormalize * 0.5f;
			
		// Overshoot is clamped to the cap, and true tells Update the fade is done.
		if (alpha > maxAlphaNormalize)
		{
			alpha = maxAlphaNormalize;
			
			gameObject.guiTexture.color = new Color(gameObject.guiTexture.color.r,
				gameObject.guiTexture.color.g,
				gameObject.guiTexture.color.b,
				alpha);
			
			return true;
		}
		else{
			gameObject.guiTexture.color = new Color(gameObject.guiTexture.color.r,
				gameObject.guiTexture.color.g,
				gameObject.guiTexture.color.b,
				alpha);
		}
		
		return false;
	}
	
	bool alphaDown()
	{
		float alpha = gameObject.guiTexture.color.a;
		
		// Same rate downward, so a full fade-out also takes 2 seconds.
		alpha -= Time.deltaTime * maxAlphaNormalize * 0.5f;
			
		if (alpha < 0)
		{
			alpha = 0;
			
			gameObject.guiTexture.color = new Color(gameObject.guiTexture.color.r,
				gameObject.guiTexture.color.g,
				gameObject.guiTexture.color.b,
				alpha);
			
			return true;
		}
		else{
			gameObject.guiTexture.color = new Color(gameObject.guiTexture.color.r,
				gameObject.guiTexture.color.g,
				gameObject.guiTexture.color.b,
				alpha);
		}

		return false;
	}
	
	void setState(int state)
	{
		fogState = state;
		
		// Any move to Hided, by fade or forceHide, destroys the hint.
		if (driveFogHint && state == State_Hided)
		{
			Destroy(driveFogHint);
		}
	}
}
