/*
 * Runs the in-game pause overlay: each frame it checks its buttons and passes resume and retry to
 * the game controller, returns to the main menu scene, or toggles sound effects. show and hide
 * also show or hide a feature view through the current activity, unless debug or ad-free mode is
 * set.
 */
using UnityEngine;

public class UIPause : MonoBehaviour {
	
	public UIController uiCtrl;
	
	public MyButton btResume;
	public MyButton btRetry;
	public MyButton btMainMenu;
	public MyButton btSound;
	
	public Texture textureSoundOn;
	public Texture textureSoundOff;
	
	void Update () {
		// Escape resumes and returns at once, clearing any pending Resume click so resume is not
		// called again on the next frame. Other pending clicks wait for a later frame.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			uiCtrl.gameCtrl.resume();
			if (btResume.isClick) btResume.isClick = false;
			return;
		}
		if (btResume.isClick) {
			btResume.isClick = false;
			uiCtrl.gameCtrl.resume();
		}
		if (btRetry.isClick) {
			btRetry.isClick = false;
			uiCtrl.gameCtrl.retry();
		}
		if (btMainMenu.isClick) {
			btMainMenu.isClick = false;
			// hide is not called on this path, so the feature view is hidden here. enterMode is
			// then set before scene index 2 loads, and unused assets and garbage are freed
			// afterwards.
			if (!GameController.isDebugMode && !GameController.isAdFree) GameController.currentActivity.Call("internalHideFeatureView");
			GameController.enterMode = GameController.EnterMode.UI_MainMenu;
			Application.LoadLevel(2);
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
		if (btSound.isClick) {
			btSound.isClick = false;
			// The flag is read back after saving, so the branch follows the new value, as on the
			// options screen.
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
	}
	
	public void show () {
		gameObject.SetActiveRecursively(true);
		if (GameData.isSounding) btSound.changeMainTexture(textureSoundOn);
		else btSound.changeMainTexture(textureSoundOff);
		if (!GameController.isDebugMode && !GameController.isAdFree) GameController.currentActivity.Call("internalShowFeatureView");
	}
	
	public void hide () {
		gameObject.SetActiveRecursively(false);
		if (!GameController.isDebugMode && !GameController.isAdFree) GameController.currentActivity.Call("internalHideFeatureView");
	}
}
