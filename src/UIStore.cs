using UnityEngine;

/// <summary>
/// The store: the cars, one shown at a time with its lock and price, and, when asked, the items
/// with their owned counts and prices. Gold buys a locked car or one item; an unlocked car is
/// selected for the next run. Entered for play, its play button starts the run.
/// </summary>
public class UIStore : MonoBehaviour {

	/// <summary>
	/// The items sold, in GameProp.Type's order, so an item's index is also its GameProp.Type and
	/// its GameData.ownedItems slot.
	/// </summary>
	public enum StoreItems{
		ItemDriveFog, ItemHide, ItemLife, ItemMagnet
	}

	public enum EnterMode{
		EnterForPlay, EnterForSelect
	}

	/// <summary>
	/// Price of one item, one per StoreItems member. Save-me buys a life at ItemLife's price.
	/// </summary>
	public static int[] itmesPrice = new int[]{300, 500, 1000, 800};
	/// <summary>
	/// Price of each car, one per car (GameData.CAR_COUNT). Car 0 is free and never locked.
	/// </summary>
	public static int[] carsPrice = new int[]{0, 2000, 5000, 10000, 20000, 35000, 50000};

	public UIController uiCtrl;

	public MyButton btBack;
	/// <summary>Starts the run; shown only when entered for play.</summary>
	public MyButton btPlay;
	/// <summary>Show the previous / next car.</summary>
	public MyButton btPrev;
	public MyButton btNext;
	/// <summary>Buys the shown car while it is locked, else selects it; disabled on the current car.</summary>
	public MyButton btCar;
	/// <summary>Buys one of an item, one button per StoreItems member.</summary>
	public MyButton[] btItems;

	/// <summary>One model per car (each may rotate with CarStoreRotate); only the shown one is active.</summary>
	public GameObject[] carModels;
	/// <summary>The lock over the shown car, active while it is locked.</summary>
	public GameObject carLock;
	/// <summary>The shown car's price, empty once it is unlocked.</summary>
	public GUIText numCarPrice;
	/// <summary>The gold held.</summary>
	public GUIText numGold;

	/// <summary>Parent of the item buttons and texts, hidden unless show() asks for the items.</summary>
	public GameObject itemsObject;
	/// <summary>Owned count and price of each item, one per StoreItems member.</summary>
	public GUIText[] numItemsCount;
	public GUIText[] numItemsPrice;

	int showCar;

	void Update(){
		if(btBack.isClick || Input.GetKeyDown(KeyCode.Escape)){
			btBack.isClick = false;
			hide();
			uiCtrl.uiMainMenu.show();
			return;
		}
		if(btPlay.isClick){
			btPlay.isClick = false;
			hide();
			GameController.instance.play();
			return;
		}
		if(btPrev.isClick){
			btPrev.isClick = false;
			showCarAt((showCar + GameData.CAR_COUNT - 1) % GameData.CAR_COUNT);
		}
		if(btNext.isClick){
			btNext.isClick = false;
			showCarAt((showCar + 1) % GameData.CAR_COUNT);
		}
		if(btCar.isClick){
			btCar.isClick = false;
			if(GameData.carLocks[showCar]){
				buyCar(showCar);
			}else{
				selectCar(showCar);
			}
		}
		for(int i = 0; i < btItems.Length; i++){
			if(btItems[i].isClick){
				btItems[i].isClick = false;
				buyItem(i);
			}
		}
	}

	public void show(EnterMode mode, bool showItems){
		gameObject.SetActiveRecursively(true);
		btPlay.gameObject.SetActiveRecursively(mode == EnterMode.EnterForPlay);
		itemsObject.SetActiveRecursively(showItems);
		showCarAt(GameData.currentCar);
		updateItems();
	}

	public void hide(){
		gameObject.SetActiveRecursively(false);
	}

	void showCarAt(int index){
		showCar = index;
		for(int i = 0; i < carModels.Length; i++){
			carModels[i].SetActiveRecursively(i == index);
		}
		bool locked = GameData.carLocks[index];
		carLock.SetActiveRecursively(locked);
		numCarPrice.text = locked ? carsPrice[index].ToString() : "";
		btCar.setState(index == GameData.currentCar ? ButtonState.Disable : ButtonState.Normal);
		numGold.text = GameData.goldAmounts.ToString();
	}

	void updateItems(){
		numGold.text = GameData.goldAmounts.ToString();
		for(int i = 0; i < numItemsCount.Length; i++){
			numItemsCount[i].text = GameData.ownedItems[i].ToString();
			numItemsPrice[i].text = itmesPrice[i].ToString();
		}
	}

	/// <summary>
	/// Takes the price from the gold; false, and nothing taken, when the gold is too little.
	/// </summary>
	bool useGold(int price){
		if(GameData.goldAmounts < price) return false;
		GameData.saveGoldAmounts(GameData.goldAmounts - price);
		EventManager.onUseGold(price);
		return true;
	}

	void buyCar(int index){
		if(!useGold(carsPrice[index])) return;
		GameData.unlockCar(index);
		EventManager.onBuyCar(index);
		GameData.saveAllData();
		showCarAt(index);
		updateItems();
	}

	void buyItem(int index){
		if(!useGold(itmesPrice[index])) return;
		// GameProp.init copies GameData.ownedItems into the next run's props.
		GameData.ownedItems[index]++;
		GameData.saveAllData();
		updateItems();
	}

	void selectCar(int index){
		uiCtrl.gameCtrl.carCtrl.selectCar(index);
		GameData.saveCurrentCar(index);
		EventManager.onSwitchCar();
		GameData.saveData();
		showCarAt(index);
	}
}
