/*
 * Runs the options screen: each frame it checks its buttons, changes the matching setting in
 * GameData, and repaints the button and label textures to match. Each handler clears the button's
 * isClick flag first, so one click is handled only once. Music and sound are on/off toggles that
 * also switch AudioController. The control and hand settings each work as a pair of radio buttons,
 * with one lit and the other dimmed. checkOptions repaints everything from GameData when the
 * screen opens and after a reset to defaults, and the data is saved on hide and on application
 * focus and pause changes.
 */
using UnityEngine;

public class UIOptions : MonoBehaviour {
	
	public UIController uiCtrl;
	
	public MyButton btBack;
	
	public MyButton btMusic;
	public MyButton btSound;
	
	public MyButton btControl_Novice;
	public MyButton btControl_Pro;
	
	public MyButton btHandLeft;
	public MyButton btHandRight;
	
	public MyButton btDefault;
	
	public Texture textureMusicOn;
	public Texture textureMusicOff;
	public Texture textureSoundOn;
	public Texture textureSoundOff;
	public Texture textureControlOn;
	public Texture textureControlOff;
	public Texture textureHandLeftOn;
	public Texture textureHandLeftOff;
	public Texture textureHandRightOn;
	public Texture textureHandRightOff;
	
	public GUITexture labelNovice;
	public GUITexture labelPro;
	
	public GUITexture labelLeftHand;
	public GUITexture labelRightHand;
	
	public Texture textureLabelNoviceOn;
	public Texture textureLabelNoviceOff;
	public Texture textureLabelProOn;
	public Texture textureLabelProOff;
	
	public Texture textureLabelLeftHandOn;
	public Texture textureLabelLeftHandOff;
	public Texture textureLabelRightHandOn;
	public Texture textureLabelRightHandOff;
	
	/// <summary>
	/// The focus flag is ignored, so data is saved both when focus is gained and when it is lost.
	/// </summary>
	void OnApplicationFocus (bool focus) {
		GameData.saveData();
	}
	
	void OnApplicationPause (bool pause) {
		GameData.saveData();
	}
	
	void Update () {
		if (btBack.isClick) {
			btBack.isClick = false;
			hide();
			uiCtrl.uiMainMenu.show();
		}
		if (btMusic.isClick) {
			btMusic.isClick = false;
			// The branch reads GameData.isMusicing after the save, so it depends on saveMusic
			// updating that flag. For example, with music on, saveMusic(false) is called, then the
			// off texture is shown and turnOffMusic runs.
			GameData.saveMusic(!GameData.isMusicing);
			if (GameData.isMusicing) {
				btMusic.changeMainTexture(textureMusicOn);
				AudioController.turnOnMusic();
			}
			else {
				btMusic.changeMainTexture(textureMusicOff);
				AudioController.turnOffMusic();
			}
		}
		if (btSound.isClick) {
			btSound.isClick = false;
			GameData.saveSound(!GameData.isSounding);
			if (GameData.isSounding) {
				btSound.changeMainTexture(textureSoundOn);
				AudioController.turnOnEffect();
			}
			else {
				btSound.changeMainTexture(textureSoundOff);
				AudioController.turnOffEffect();
			}
		}
		if (btControl_Novice.isClick) {
			btControl_Novice.isClick = false;
			// Novice is stored as true and Pro as false, which is how checkOptions reads
			// isControlNovice.
			GameData.saveControl(true);
			btControl_Novice.changeMainTexture(textureControlOn);
			btControl_Pro.changeMainTexture(textureControlOff);
			labelNovice.texture = textureLabelNoviceOn;
			labelPro.texture = textureLabelProOff;
		}
		if (btControl_Pro.isClick) {
			btControl_Pro.isClick = false;
			GameData.saveControl(false);
			btControl_Novice.changeMainTexture(textureControlOff);
			btControl_Pro.changeMainTexture(textureControlOn);
			labelNovice.texture = textureLabelNoviceOff;
			labelPro.texture = textureLabelProOn;
		}
		if (btHandLeft.isClick) {
			btHandLeft.isClick = false;
			// Left hand is stored as false and right as true, which is how checkOptions reads
			// isRightHand.
			GameData.saveHand(false);
			btHandLeft.changeMainTexture(textureHandLeftOn);
			btHandRight.changeMainTexture(textureHandRightOff);
			labelLeftHand.texture = textureLabelLeftHandOn;
			labelRightHand.texture = textureLabelRightHandOff;
		}
		if (btHandRight.isClick) {
			btHandRight.isClick = false;
			GameData.saveHand(true);
			btHandLeft.changeMainTexture(textureHandLeftOff);
			btHandRight.changeMainTexture(textureHandRightOn);
			labelLeftHand.texture = textureLabelLeftHandOff;
			labelRightHand.texture = textureLabelRightHandOn;
		}
		if (btDefault.isClick) {
			btDefault.isClick = false;
			GameData.resetOptions();
			// checkOptions only repaints textures and does not touch audio, so the reset music and
			// effect states are applied to AudioController here.
			checkOptions();
			if (GameData.isMusicing) AudioController.turnOnMusic();
			else AudioController.turnOffMusic();
			if (GameData.isSounding) AudioController.turnOnEffect();
			else AudioController.turnOffEffect();
		}
		// Escape does the same as Back but does not clear btBack's click flag.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			hide();
			uiCtrl.uiMainMenu.show();
		}
	}
	
	public void show () {
		gameObject.SetActiveRecursively(true);
		// Repaints from GameData every time the screen opens, so it shows the stored values rather
		// than whatever was last drawn.
		checkOptions();
	}
	
	void checkOptions() {
		if (GameData.isMusicing) btMusic.changeMainTexture(textureMusicOn);
		else btMusic.changeMainTexture(textureMusicOff);
		
		if (GameData.isSounding) btSound.changeMainTexture(textureSoundOn);
		else btSound.changeMainTexture(textureSoundOff);
		
		if (GameData.isControlNovice) {
			btControl_Novice.changeMainTexture(textureControlOn);
			btControl_Pro.changeMainTexture(textureControlOff);
			labelNovice.texture = textureLabelNoviceOn;
			labelPro.texture = textureLabelProOff;
		}
		else {
			btControl_Novice.changeMainTexture(textureControlOff);
			btControl_Pro.changeMainTexture(textureControlOn);
			labelNovice.texture = textureLabelNoviceOff;
			labelPro.texture = textureLabelProOn;
		}
		
		if (GameData.isRightHand) {
			btHandLeft.changeMainTexture(textureHandLeftOff);
			btHandRight.changeMainTexture(textureHandRightOn);
			labelLeftHand.texture = textureLabelLeftHandOff;
			labelRightHand.texture = textureLabelRightHandOn;
		}
		else {
			btHandLeft.changeMainTexture(textureHandLeftOn);
			btHandRight.changeMainTexture(textureHandRightOff);
			labelLeftHand.texture = textureLabelLeftHandOn;
			labelRightHand.texture = textureLabelRightHandOff;
		}
	}
	
	public void hide () {
		// Saves before deactivating, because Update no longer runs on an inactive object.
		GameData.saveData();
		gameObject.SetActiveRecursively(false);
	}
}
