using UnityEngine;

public class UIScores : MonoBehaviour {
	public UIController uiCtrl;
	public MyButton btBack;
	public GUIText[] scores;

	public GUIText[] names;
	string[] carsName = new string[]{"Tiny Bee", "Blue Bird", "Snow White", "Rose Flame", "Silver Star", "Hot Sand", "Dark Knight"};
	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			hide();
			uiCtrl.uiMainMenu.show();
		}
		if(btBack.isClick){
			btBack.isClick = false;
			hide();
			uiCtrl.uiMainMenu.show();
		}
	}
	
	public void show(){
		gameObject.SetActiveRecursively(true);
		// Always reads exactly ten entries, so scores, names, GameData.scores and
		// GameData.carsScore must each hold at least ten.
		for(int i=0; i<10; i++){
			scores[i].text = GameData.scores[i].ToString();
			// A score of 0 marks an empty slot and shows dashes. Any other score looks up its car
			// name, so its carsScore value must index carsName.
			if(GameData.scores[i] == 0){
				names[i].text = "      -- --";
			}else{
				names[i].text = carsName[GameData.carsScore[i]];
			}
		}
	}
	public void hide(){
		gameObject.SetActiveRecursively(false);
	}
}
