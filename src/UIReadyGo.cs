/*
 * Plays the countdown before a run. It swaps the number and frame textures for each count, plays
 * the start sound once per show, and hide switches the game into Play, which forceHide does not.
 */
using UnityEngine;

public class UIReadyGo : MonoBehaviour {
	
	public GameController gameCtrl;
	public GUITexture num;
	public GUITexture frame;
	public Texture[] texturesNum;
	public Texture[] texturesFrame;
	
	bool hasPlaySound = false;
	
	public void show(){
		animation.Stop();
		gameObject.SetActiveRecursively(true);
		animation.Play();
		hasPlaySound = false;
	}
	
	public void forceHide(){
		animation.Stop();
		gameObject.SetActiveRecursively(false);
	}
	
	public void hide(){
		gameObject.SetActiveRecursively(false);
		gameCtrl.setState(GameState.State.Play);
	}

	/// <summary>
	/// Ignores counts outside the texture range and plays the sound only on the first valid count.
	/// </summary>
	void onChangeImage(int count){
		if(count < 0 || count >= texturesNum.Length){
			return;	
		}
		
		num.texture = texturesNum[count];
		frame.texture = texturesFrame[count];
		
		if(!hasPlaySound){
			AudioController.playSound(AudioName.ReadyGo);	
			hasPlaySound = true;
		}
	}
}
