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
		// Always reads SCENE_SCORE_COUNT entries, so scores and names must each hold at least that
		// many.
		for(int i=0; i<GameData.SCENE_SCORE_COUNT; i++){
			scores[i].text = GameData.scores[i].ToString();
			// A score at the default value marks an empty slot and shows dashes. Any other score looks
			// up its car name, so its carsScore value must index carsName.
			if(GameData.scores[i] == GameData.SCENE_SCORE_DEFUALT_VALUE){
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
