/*
 * Drives the main menu: the panel slides in, then its buttons are enabled. Any choice disables the
 * buttons and plays the slide backwards, after which the panel is deactivated and the chosen
 * screen is opened. Update reads the button click flags each frame and records the target in
 * nextShowUI, which the move-out coroutine uses when its wait ends. The More Games button carries
 * a red dot that stays visible until the player presses it; the pressed flag is kept in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class UIMainMenu : MonoBehaviour
{
    const float timeMoveIn = 1f;
    const float timeMoveOut = 1f;

    /// <summary>
    /// Targets kept in nextShowUI. 0 means none, so showNextUI opens nothing.
    /// </summary>
    const int showPlayUI = 1;
    const int showStoreUI = 2;
    const int showOptionsUI = 3;
    const int showScoresUI = 4;
    const int showAchievementUI = 5;

    public UIController uiCtrl;
    public MyButton btPlay;
    public MyButton btStore;
    public MyButton btOptions;
    public MyButton btScores;
    public MyButton btAchievements;
    public MyButton btMoreGames;

    int nextShowUI;

    public GUITexture moreGameRedDot;

    void Start()
    {
        AnimationClip clip = animation.clip;
        // The component's default clip is registered again as MianMenu_MoveOut; rewindAnimation
        // plays it backwards from its end so the panel slides out.
        animation.AddClip(clip, "MianMenu_MoveOut");
    }

    bool isFirst = false;

    void Update()
    {
        // No menu input is handled while the game state is Null.
        if (GameState.state == GameState.State.Null) return;

        if (btPlay.isClick)
        {
            btPlay.isClick = false;
            nextShowUI = showPlayUI;
            hide();
        }
        if (btStore.isClick)
        {
            btStore.isClick = false;
            nextShowUI = showStoreUI;
            hide();
        }
        if (btOptions.isClick)
        {
            btOptions.isClick = false;
            nextShowUI = showOptionsUI;
            hide();
        }
        if (btScores.isClick)
        {
            btScores.isClick = false;
            nextShowUI = showScoresUI;
            hide();
        }
        if (btAchievements.isClick)
        {
            btAchievements.isClick = false;
            nextShowUI = showAchievementUI;
            hide();
        }
        if (btMoreGames.isClick)
        {
            if (moreGameRedDot.enabled)
            {
                HasHitMoreGame = true;
                moreGameRedDot.enabled = false;
            }
            btMoreGames.isClick = false;
            if (!GameController.isDebugMode)
            {
                GameController.currentActivity.Call("internalMoreGames");
            }
        }

        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape first closes a small full-screen view and stops there; otherwise it quits the
            // application.
            if(GameController.isFullScreenSmallShowing())
            {
                GameController.hideFullScreenSmall();
                return;
            }
            if(!GameController.isDebugMode)
            {
                GameController.currentActivity.Call("internalQuitGame");
            }
            Application.Quit();
        }
    }

    /// <summary>
    /// Returns false when there is no current activity, which keeps the red dot hidden.
    /// </summary>
    public static bool IsConnectServer()
    {
        if (GameController.currentActivity != null)
        {
            return GameController.currentActivity.Call<bool>("IsConnectServer");
        }
        return false;
    }

    /// <summary>
    /// To determine whether current user has hit "More Games"
    /// </summary>
    /// <value>
    /// <c>true</c> if has hit more game; otherwise, <c>false</c>.
    /// </value>
    public static bool HasHitMoreGame
    {
        get
        {
            // Missing key reads as 0, so a fresh install counts as not pressed.
            return PlayerPrefs.GetInt("HasHitMoreGame", 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("HasHitMoreGame", 1);
        }
    }
    /// <summary>
    /// The dot is shown only when the server is reachable, More Games has not been pressed and this
    /// is not the first start of the game.
    /// </summary>
    private void CheckMoreGameDot()
    {
        if (IsConnectServer() && !HasHitMoreGame && !GameData.isFirstStartGame)
        {
            moreGameRedDot.enabled = true;
        }
        else
        {
            moreGameRedDot.enabled = false;
        }
    }

    public void show()
    {
        gameObject.SetActiveRecursively(true);
        setButtonsEnable(false);
        rewindAnimation(true);
        animation.Play("MianMenu_MoveIn");
        // The buttons stay disabled until the one-second move-in wait ends, which also refreshes
        // the red dot.
        waitMoveIn();
        nextShowUI = 0;
    }
    public void hide()
    {
        setButtonsEnable(false);
        rewindAnimation(false);
        animation.Play("MianMenu_MoveOut");
        waitMoveOut();
    }
    void waitMoveIn()
    {
        // Stopping by name before starting restarts the wait, so a repeated call never leaves two
        // timers running.
        StopCoroutine("waitFuncMoveIn");
        StartCoroutine("waitFuncMoveIn", timeMoveIn);
    }
    IEnumerator waitFuncMoveIn(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        setButtonsEnable(true);
        CheckMoreGameDot();
    }
    void waitMoveOut()
    {
        StopCoroutine("waitFuncMoveOut");
        StartCoroutine("waitFuncMoveOut", timeMoveOut);
    }
    IEnumerator waitFuncMoveOut(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        setButtonsEnable(true);
        gameObject.SetActiveRecursively(false);
        // Runs after the panel is deactivated, so the next screen opens only once the menu is
        // gone.
        showNextUI(nextShowUI);
    }
    void rewindAnimation(bool isIn)
    {
        if (isIn)
        {
            animation["MianMenu_MoveIn"].speed = 1;
        }
        else
        {
            // normalizedTime 1 with speed -1 starts the clip at its end and plays it in reverse.
            animation["MianMenu_MoveOut"].normalizedTime = 1;
            animation["MianMenu_MoveOut"].speed = -1;
        }
    }
    void showNextUI(int index)
    {
        switch (index)
        {
            case showPlayUI:
                // Play opens the store in play mode and Store opens it in select mode; the second
                // argument differs between the two.
                uiCtrl.uiStore.show(UIStore.EnterMode.EnterForPlay, false);
                break;
            case showStoreUI:
                uiCtrl.uiStore.show(UIStore.EnterMode.EnterForSelect, true);
                break;
            case showOptionsUI:
                uiCtrl.uiOptions.show();
                break;
            case showScoresUI:
                uiCtrl.uiScores.show();
                break;
            case showAchievementUI:
                uiCtrl.uiAchievements.show();
                break;
        }
    }
    void setButtonsEnable(bool enable)
    {
        if (enable)
        {
            btPlay.state = ButtonState.Normal;
            btStore.state = ButtonState.Normal;
            btOptions.state = ButtonState.Normal;
            btScores.state = ButtonState.Normal;
            btAchievements.state = ButtonState.Normal;
            btMoreGames.state = ButtonState.Normal;
        }
        else
        {
            btPlay.state = ButtonState.Disable;
            btStore.state = ButtonState.Disable;
            btOptions.state = ButtonState.Disable;
            btScores.state = ButtonState.Disable;
            btAchievements.state = ButtonState.Disable;
            btMoreGames.state = ButtonState.Disable;
        }
    }
}
