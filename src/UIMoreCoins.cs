using UnityEngine;

/// <summary>
/// The coin-pack panel inside save-me. A pack is bought through the activity's billing, which
/// answers later with SendMessage("onPurchaseResult", "1" paid or "0" not) to this object by name,
/// so the object's name must be unique and the panel must stay shown until the answer comes.
/// </summary>
public class UIMoreCoins : MonoBehaviour {

	/// <summary>
	/// True while a purchase waits for the billing's answer; the panel cannot be left meanwhile.
	/// </summary>
	public static bool isFreeze = false;
	/// <summary>
	/// Coins of each pack, in the order of btPacks.
	/// </summary>
	public static int[] packCoins = new int[]{5000, 15000, 40000};

	public UISaveMe uiSaveMe;
	/// <summary>Buys a pack, one button per packCoins entry.</summary>
	public MyButton[] btPacks;

	// The pack last asked for; a paid answer gives its coins.
	int packIndex = -1;

	void Update(){
		for(int i = 0; i < btPacks.Length; i++){
			if(btPacks[i].isClick){
				btPacks[i].isClick = false;
				buy(i);
			}
		}
	}

	void buy(int index){
		if(isFreeze || GameController.isDebugMode) return;
		packIndex = index;
		setFreeze(true);
		// The answer may come back before Call returns.
		GameController.currentActivity.Call("internalPurchase", gameObject.name, index);
	}

	/// <summary>
	/// The billing's answer: "1" paid, anything else not.
	/// </summary>
	public void onPurchaseResult(string result){
		if(result == "1" && packIndex >= 0){
			GameData.saveGoldAmounts(GameData.goldAmounts + packCoins[packIndex]);
			GameData.saveData();
			uiSaveMe.updateCoins();
		}
		setFreeze(false);
	}

	public void onShow(){
		setButtonsEnable(!isFreeze);
	}

	public void onHide(){
		setButtonsEnable(false);
	}

	void setFreeze(bool freeze){
		isFreeze = freeze;
		setButtonsEnable(!freeze);
		// Save-me's exit would hide this object, and the answer would find no one to go to.
		uiSaveMe.btExit_MoreCoins.setState(freeze ? ButtonState.Disable : ButtonState.Normal);
	}

	void setButtonsEnable(bool enable){
		for(int i = 0; i < btPacks.Length; i++){
			btPacks[i].setState(enable ? ButtonState.Normal : ButtonState.Disable);
		}
	}
}
