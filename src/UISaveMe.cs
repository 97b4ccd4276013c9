/*
 * Shows the rescue screen after a crash. If the player holds a Life prop it offers the Yeah
 * window, otherwise the Buy window, which can lead to a more-coins window through a hint dialog.
 * Each exit path sets isGameOver and then calls hide. hide plays the move-out animation, and after
 * 0.5s waitFuncMoveOut either ends the game or revives the car. Coroutines are started and stopped
 * by their string names.
 */
using UnityEngine;
using System.Collections;

public class UISaveMe : MonoBehaviour {
	public UIController uiCtrl;
	public UIMoreCoins uiMoreCoins;

	public GameObject windowYeahObject;
	public GameObject windowBuyObject;
	public GameObject windowMoreCoinsObject;
	public GameObject dialogHintBuy;
	
	public MyButton btYeah;
	public MyButton btExit_Yeah;
	public MyButton btBuy;
	public MyButton btExit_Buy;
	public MyButton btExit_MoreCoins;
	public MyButton btYes;
	public MyButton btNo;
	
	public GameObject countDownHintObject;
	public GUIText countDownNum;
	public GUIText buyWindowDescribe;
	public GUIText yeahWindowDescribe;
	
	float countDownFlag = 0;

	const float timeToHide = 5;
	const float timeMoveIn = 0.5f;
	const float timeMoveOut = 0.5f;
	
	bool isGameOver = false;
	bool isUserOperated = false;
	
	const int windowNone = -1;
	const int windowYeahFlag = 0;
	const int windowBuyFlag = 1;
	const int windowMoreCoinsFlag = 2;
	/// <summary>
	/// Holds a window flag. showWindow skips a switch if the flag is unchanged, and show resets it
	/// to windowNone so the first switch always runs.
	/// </summary>
	int currentWindow = windowNone;
	
	void updateBuyWindowDescribe(int countCoins){
		buyWindowDescribe.text = "You have " + countCoins.ToString() + " coin(s)";	
	}	
	void updateYeahWindowDescribe(int countLife){
		yeahWindowDescribe.text = "You have " + countLife.ToString() + " item(s)";	
	}
	
	public void hideMoreCoinsWindow(){
		showWindow(windowBuyFlag);
	}
	
	public void updateCoins(){
		updateBuyWindowDescribe(GameData.goldAmounts);
	}
	
	void Update(){
		
		// Escape (not while the window moves out) steps back one level: from more coins back to buy
		// (unless that panel is frozen), from the buy hint back to the window, and otherwise it ends
		// the run.
		if(Input.GetKeyDown(KeyCode.Escape) && !(animation && animation.IsPlaying("SaveMe_MoveOut"))){
			// Within this class, isUserOperated is read only by waitAutoFuncHide, to skip ending
			// the game automatically.
			isUserOperated = true;
			if(currentWindow == windowMoreCoinsFlag){
				if(!UIMoreCoins.isFreeze){
					showWindow(windowBuyFlag);
				}
			}else{
				//判断是否为点购买按钮后出来的购买提示窗口
				if(dialogHintBuy.active){
					dialogHintBuy.SetActiveRecursively(false);
					setButtonsEnable(true);
				}else{
					isGameOver = true;
					hide();
				}
			}
		}
		
		// Yeah按钮
		if(btYeah.isClick){
			btYeah.isClick = false;
			isUserOperated = true;
			isGameOver = false;
			GameController.instance.gameProp.useProp(GameProp.Type.Life);
			hide();
		}
		// 金币购买按钮
		if(btBuy.isClick){
			btBuy.isClick = false;
			isUserOperated = true;
			// 判断金币数量是否足够如果足够直接进入复活界面
			if(GameData.goldAmounts >= UIStore.itmesPrice[(int)UIStore.StoreItems.ItemLife]){
				isGameOver = false;
				GameController.instance.gameProp.buyProp(GameProp.Type.Life,1);// 买了
				GameData.saveGoldAmounts(GameData.goldAmounts - UIStore.itmesPrice[(int)UIStore.StoreItems.ItemLife]);
				// 自动使用一个救助道具复活
				GameController.instance.gameProp.useProp(GameProp.Type.Life);
				hide();
			}else{
				// 显示提示界面
				dialogHintBuy.SetActiveRecursively(true);
				// 显示购买提示面板，设置各个按钮不可点击
				setButtonsEnable(false);
			}
			countDownHintObject.SetActiveRecursively(false);
		}
		// Yeah界面退出按钮
		if(btExit_Yeah.isClick){
			btExit_Yeah.isClick = false;
			isUserOperated = true;
			isGameOver = true;
			hide();
		}
		if(btExit_Buy.isClick){
			btExit_Buy.isClick = false;
			isUserOperated = true;
			isGameOver = true;
			hide();
		}
		if(btExit_MoreCoins.isClick){
			btExit_MoreCoins.isClick = false;
			isUserOperated = true;
			showWindow(windowBuyFlag);
		}
		// Yes switches to the more-coins window, which keeps the Buy window visible underneath and
		// disables its buttons.
		if(btYes.isClick){
			btYes.isClick = false;
			// 移除购买提示界面
			dialogHintBuy.SetActiveRecursively(false);
			// 调入更多金币购买界面
			showWindow(windowMoreCoinsFlag);
		}
		if(btNo.isClick){
			btNo.isClick = false;
			// 移除购买提示界面
			dialogHintBuy.SetActiveRecursively(false);
			// 恢复各个按钮可点击状态
			setButtonsEnable(true);
		}
	}
	
	/// <summary>
	/// The more-coins case leaves the Buy window active. The other two cases re-enable the buttons
	/// and tell uiMoreCoins to hide.
	/// </summary>
	public void showWindow(int newWindow){
		if(newWindow == currentWindow) return;
		currentWindow = newWindow;
		switch(newWindow){
		case windowYeahFlag:
			windowYeahObject.SetActiveRecursively(true);
			windowBuyObject.SetActiveRecursively(false);
			windowMoreCoinsObject.SetActiveRecursively(false);
			setButtonsEnable(true);
			uiMoreCoins.onHide();
			updateYeahWindowDescribe(GameProp.instance.getPropAmounts(GameProp.Type.Life));
			break;
		case windowBuyFlag:
			windowYeahObject.SetActiveRecursively(false);
			windowBuyObject.SetActiveRecursively(true);
			windowMoreCoinsObject.SetActiveRecursively(false);
			setButtonsEnable(true);
			uiMoreCoins.onHide();
			updateBuyWindowDescribe(GameData.goldAmounts);
			break;
		case windowMoreCoinsFlag:
			windowYeahObject.SetActiveRecursively(false);
			windowBuyObject.SetActiveRecursively(true);
			windowMoreCoinsObject.SetActiveRecursively(true);
			setButtonsEnable(false);
			uiMoreCoins.onShow();
			break;
		}
	}
	
	// 设置是否可以点击各个交互界面按钮
	private void setButtonsEnable(bool enable){
		if(!enable){
			btYeah.setState(ButtonState.Disable);
			btExit_Yeah.setState(ButtonState.Disable);
			btBuy.setState(ButtonState.Disable);
			btExit_Buy.setState(ButtonState.Disable);			
		}else{
			btYeah.setState(ButtonState.Normal);
			btExit_Yeah.setState(ButtonState.Normal);
			btBuy.setState(ButtonState.Normal);
			btExit_Buy.setState(ButtonState.Normal);
		}
	}
	
	public void show(){
		gameObject.SetActiveRecursively(true);
		
		//每次取出都初始化为最大计时数
		countDownHintObject.SetActiveRecursively(false);
		countDownFlag = 5;
		isUserOperated = false;

		// 首先隐藏窗口
		currentWindow= windowNone;
		// 判断是否拥有救助道具，如果有显示可以救助的面板，反之显示购买救助道具的面板
		if(GameController.instance.gameProp.hasProp(GameProp.Type.Life)){
			showWindow(windowYeahFlag);
		}else{
			showWindow(windowBuyFlag);	// 没有救助道具显示购买救助道具的窗口
		}
		
		// 重新加载提示购买图片
		dialogHintBuy.SetActiveRecursively(false);
		// 使用动画调出窗口
		if(animation){
			// 屏蔽各个交互按钮
			btYeah.state = ButtonState.Disable;
			btExit_Yeah.state = ButtonState.Disable;
			animation.Play("SaveMe_MoveIn");
			waitMoveIn();
		}
		
		uiCtrl.uiGameOver.onEnterSaveMe();
	}
	
	public void hide(){
		StopCoroutine("waitFuncHide");
		// 使用动画移出窗口
		if(animation){
			btYeah.state = ButtonState.Disable;
			btExit_Yeah.state = ButtonState.Disable;
			animation.Play("SaveMe_MoveOut");
			waitMoveOut();			
		}else{
			gameObject.SetActiveRecursively(false);
			uiCtrl.uiGameOver.onExitSaveMe(isGameOver);	
		}
	}
	
	private void waitAutoHide(){
		StopCoroutine("waitAutoFuncHide");
		StartCoroutine("waitAutoFuncHide", timeToHide);
	}
	/// <summary>
	/// After waitTime, this ends the run only if the player did nothing during the wait.
	/// </summary>
	private IEnumerator waitAutoFuncHide(float waitTime){
		yield return new WaitForSeconds(waitTime);
		if(!isUserOperated){
			isGameOver = true;
			hide();
		}
	}
	
	private void waitMoveIn(){
		StopCoroutine("waitFuncMoveIn");
		StartCoroutine("waitFuncMoveIn", timeMoveIn);
	}
	private IEnumerator waitFuncMoveIn(float waitTime){
		yield return new WaitForSeconds(waitTime);
		btYeah.state = ButtonState.Normal;
		btExit_Yeah.state = ButtonState.Normal;
	}
	
	private void waitMoveOut(){
		StopCoroutine("waitFuncMoveOut");
		StartCoroutine("waitFuncMoveOut", timeMoveOut);
	}
	/// <summary>
	/// isGameOver has already been set by the caller of hide, so it decides between gameOver and
	/// rebirth here.
	/// </summary>
	private IEnumerator waitFuncMoveOut(float waitTime){
		yield return new WaitForSeconds(waitTime);
		btYeah.state = ButtonState.Normal;
		btExit_Yeah.state = ButtonState.Normal;
		gameObject.SetActiveRecursively(false);
		uiCtrl.uiPlaying.showButtons();
		if(isGameOver){
			GameController.instance.gameOver();
		}else{
			GameController.instance.carCtrl.currentCar.rebirth();
		}
	}
}
