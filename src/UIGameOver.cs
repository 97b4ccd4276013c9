/*
 * Runs the game-over screen: show fills in the score, best, distance, coins and a count of store
 * entries the player can afford, then lays out the panel with or without the save-me option. Each
 * frame Update polls the button click flags and the Escape key, leaving for the main menu or store
 * scene, retrying, sharing, or opening save-me. A rating prompt may take over first; while it is
 * open the buttons are disabled and all input is ignored until RateBack restores them. The save-me
 * screen disables the buttons through onEnterSaveMe, and onExitSaveMe either resumes play or
 * leaves the game-over screen up.
 */
using UnityEngine;
using System;

public class UIGameOver : MonoBehaviour
{
    /// <summary>
    /// Y positions for the three main buttons and the affordable-count label, used by changeUI. The
    /// SaveMe pair is lower on screen, leaving room for the save-me button and window.
    /// </summary>
    const float btPosYSaveMe = 0.325f;
    const float btPosYUnSaveMe = 0.42f;
    const float numCanBuy_PosY_SaveMe = 0.402f;
    const float numCanBuy_PosY_UnSaveMe = 0.496f;

    public UIController uiCtrl;
    public MyButton btRetry;
    public MyButton btMainMenu;
    public MyButton btStore;
    public MyButton btFacebook;
    public MyButton btSaveMe;
    public GUIText numScore;
    public GUIText numBestScore;
    public GUIText numDistance;
    public GUIText numCoins;
    public GUIText numCanBuyItemsCount;
    public GameObject windowObjectSaveMe;
    public GameObject windowObjectUnSaveMe;
    /// <summary>
    /// Cleared by show so the feature view is requested once per game-over display, after any
    /// achievement hint has finished.
    /// </summary>
    bool isShowFeatureView;
    public GameObject newBestObject;

    /// <summary>
    /// True while the rating prompt is open. Update returns at its top while it is set, so no
    /// button or Escape input is handled.
    /// </summary>
    bool isShowRate;
    void Update()
    {
        if(isShowRate) return;
        // The prompt is opened only when it has not been shown before and no small full-screen
        // view is on top.
        if(!isShowRate && !UIRate.HasShowRate && !GameController.isFullScreenSmallShowing())
        {
            setButtonsEnable(false);
            isShowRate = true;
            UIController.instance.rate.Show();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape first closes a small full-screen view; only when none is open, and the
            // save-me UI is inactive, does it leave for the main menu scene.
            if(GameController.isFullScreenSmallShowing())
            {
                GameController.hideFullScreenSmall();
            }
            else if(!uiCtrl.uiSaveMe.gameObject.active)
            {
                if (!GameController.isDebugMode && !GameController.isAdFree)
                {
                    GameController.currentActivity.Call("internalHideFeatureView");
                }
                GameController.enterMode = GameController.EnterMode.UI_MainMenu;
                // Scene 2 is loaded for both the main menu and the store. enterMode, set just
                // before, chooses which one it opens on.
                Application.LoadLevel(2);
                Resources.UnloadUnusedAssets();
                GC.Collect();
            }
        }
        if (!isShowFeatureView && !uiCtrl.isAchievementsHinting())
        {
            isShowFeatureView = true;
            if (!GameController.isDebugMode && !GameController.isAdFree)
            {
                GameController.currentActivity.Call("internalShowFeatureView");
            }
        }
        if (btRetry.isClick)
        {
            btRetry.isClick = false;
            uiCtrl.gameCtrl.retry();
        }
        if (btMainMenu.isClick)
        {
            btMainMenu.isClick = false;
            if (!GameController.isDebugMode && !GameController.isAdFree)
            {
                GameController.currentActivity.Call("internalHideFeatureView");
            }
            GameController.enterMode = GameController.EnterMode.UI_MainMenu;
            Application.LoadLevel(2);
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
        if (btStore.isClick)
        {
            btStore.isClick = false;
            if (!GameController.isDebugMode && !GameController.isAdFree)
            {
                GameController.currentActivity.Call("internalHideFeatureView");
            }
            GameController.enterMode = GameController.EnterMode.UI_Store_Play;
            Application.LoadLevel(2);
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
        if (btFacebook.isClick)
        {
            btFacebook.isClick = false;
            if (!GameController.isDebugMode)
            {
                // Shares the truncated score, e.g. 1234.9 is sent as 1234.
                GameController.currentActivity.Call("internalShareFacebook", "infinite", (int)UIPlaying.score);
            }
        }
        if (btSaveMe.isClick)
        {
            btSaveMe.isClick = false;
            uiCtrl.saveMe();
        }
    }
    /// <summary>
    /// Called when the rating prompt closes. It clears the flag so Update handles input again and
    /// re-enables the buttons.
    /// </summary>
    public void RateBack() 
    {
        isShowRate = false;
        setButtonsEnable(true);
    }
    public void show()
    {
        // A small full-screen view is shown on every second game over: the count goes 1, then 2,
        // which resets it to 0 and shows the view.
        GameController.gameOverCount++;
        if (GameController.gameOverCount >= 2) {
            GameController.gameOverCount = 0;
            GameController.showFullScreenSmall ();
        }

        gameObject.SetActiveRecursively(true);
        numScore.text = ((int)UIPlaying.score).ToString();
        numBestScore.text = GameData.getTopScore().ToString();
        numDistance.text = ((int)RoadController.distance).ToString();
        numCoins.text = UIPlaying.countCoins.ToString();

        if(uiCtrl.uiPlaying.isNewBest) {
            newBestObject.animation.Play();
        }
        else {
            newBestObject.SetActiveRecursively(false);
        }

        // Counts store entries the current gold covers. Every item is counted; cars start from
        // index 1 and count only where carLocks is true. With 500 gold and item prices {200, 600},
        // one item is counted.
        int countCanBuy = 0;
        for(int i = 0; i < UIStore.itmesPrice.Length; i ++) {
            if(GameData.goldAmounts >= UIStore.itmesPrice[i]) countCanBuy ++;
        }
        for(int i = 1; i < UIStore.carsPrice.Length; i ++) {
            if(GameData.goldAmounts >= UIStore.carsPrice[i] && GameData.carLocks[i]) countCanBuy ++;
        }
        numCanBuyItemsCount.text = countCanBuy.ToString();

        isShowFeatureView = false;
        // The save-me layout is used only while the extra life has not been used this run.
        changeUI(!uiCtrl.hasUseLife);
    }
    public void hide()
    {
        gameObject.SetActiveRecursively(false);
        newBestObject.animation.Stop();
        if (!GameController.isDebugMode && !GameController.isAdFree)
        {
            GameController.currentActivity.Call("internalHideFeatureView");
        }
    }
    public void onEnterSaveMe()
    {
        setButtonsEnable(false);
    }
    /// <summary>
    /// isGameOver false means the player was saved. The screen is hidden, the car is revived, the
    /// play buttons return and the game-over sound stops; otherwise only the buttons are
    /// re-enabled.
    /// </summary>
    public void onExitSaveMe(bool isGameOver)
    {
        setButtonsEnable(true);
        if (!isGameOver)
        {
            //resume
            hide();
            GameController.instance.carCtrl.currentCar.rebirth();
            uiCtrl.uiPlaying.showButtons();
            AudioController.stopSound(AudioName.GameOver);
        }
    }
    void setButtonsEnable(bool enable)
    {
        if (!enable)
        {
            btRetry.setState(ButtonState.Disable);
            btMainMenu.setState(ButtonState.Disable);
            btStore.setState(ButtonState.Disable);
            btFacebook.setState(ButtonState.Disable);
            btSaveMe.setState(ButtonState.Disable);
        }
        else
        {
            btRetry.setState(ButtonState.Normal);
            btMainMenu.setState(ButtonState.Normal);
            btStore.setState(ButtonState.Normal);
            btFacebook.setState(ButtonState.Normal);
            btSaveMe.setState(ButtonState.Normal);
        }
    }
    /// <summary>
    /// Hides whichever window does not apply and moves Retry, Main Menu, Store and the count label
    /// to that layout's y position; x and z stay unchanged.
    /// </summary>
    void changeUI(bool isSaveMe)
    {
        if (!isSaveMe)
        {
            btSaveMe.gameObject.SetActiveRecursively(false);
            windowObjectSaveMe.SetActiveRecursively(false);
            Vector3 pos = btRetry.transform.position;
            btRetry.transform.position = new Vector3(pos.x, btPosYUnSaveMe, pos.z);
            pos = btMainMenu.transform.position;
            btMainMenu.transform.position = new Vector3(pos.x, btPosYUnSaveMe, pos.z);
            pos = btStore.transform.position;
            btStore.transform.position = new Vector3(pos.x, btPosYUnSaveMe, pos.z);

            pos = numCanBuyItemsCount.transform.position;
            numCanBuyItemsCount.transform.position = new Vector3(pos.x, numCanBuy_PosY_UnSaveMe, pos.z);
        }
        else
        {
            windowObjectUnSaveMe.SetActiveRecursively(false);
            Vector3 pos = btRetry.transform.position;
            btRetry.transform.position = new Vector3(pos.x, btPosYSaveMe, pos.z);
            pos = btMainMenu.transform.position;
            btMainMenu.transform.position = new Vector3(pos.x, btPosYSaveMe, pos.z);
            pos = btStore.transform.position;
            btStore.transform.position = new Vector3(pos.x, btPosYSaveMe, pos.z);

            pos = numCanBuyItemsCount.transform.position;
            numCanBuyItemsCount.transform.position = new Vector3(pos.x, numCanBuy_PosY_SaveMe, pos.z);
        }
    }
}
