/*
 * Runs the achievements screen. show activates the hierarchy, builds the item list once through
 * init, then styles and labels each item by whether GameData.achivements marks it done. Update
 * returns to uiCtrl.uiMainMenu on Escape or a btBack click. listItems, GameData.achivements and
 * achievementsContents share one index.
 */
using UnityEngine;

public class UIAchievements : MonoBehaviour {

    public UIController uiCtrl;
    public UIAchievementsItem itemTemplate;
    public UIAchievementsItem[] listItems;
    public UIList uiList;
    public Camera listCamera;
    public MyButton btBack;

    public float spaceOfItem = 6.0f;
    private bool isInit = false;
    private void init() {
        if (isInit)
        {
            return;
        }
        createItems();
        isInit = true;
    }

	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            this.hide();
            uiCtrl.uiMainMenu.show();
        }
        if (btBack.isClick) {
            // Clearing the flag makes a single click act only once.
            btBack.isClick = false;
            this.hide();
            uiCtrl.uiMainMenu.show();
        }
	}
    public void show() {
        gameObject.SetActiveRecursively(true);

        this.init();
        uiList.show();
        for (int i = 0; i < listItems.Length; i++)
        {
            // The index is also cast to ACHIVMENT_TYPE for the progress text, which relies on the
            // enum order matching achievementsContents.
            if (GameData.achivements[i])
            {
                listItems[i].setCompleteAchievement();
                listItems[i].name.text = AchievementsSystem.achievementsContents[i].name;
            }
            else 
            {
                listItems[i].setUnCompleteAchievement();
                listItems[i].name.text = AchievementsSystem.achievementsContents[i].name
                    + AchievementsSystem.getAchievementProgress((ACHIVMENT_TYPE)i);
            }
        }
    }
    public void hide() {
        gameObject.SetActiveRecursively(false);
        uiList.hide();
    }
    //创建各项目内容
    void createItems() {

        UIAchievementsItem topItem = null,bottomItem=null;
        listItems = new UIAchievementsItem[AchievementsSystem.achievementsContents.Length];
        // Walks from the last entry down, placing each item at y = (background height +
        // spaceOfItem) × (Length - 1 - i) / listCamera.pixelHeight, so the last entry sits at 0
        // and entry 0 is highest. With height 100, spacing 6, three entries and a 530-pixel
        // camera, entry 0 gets 106 × 2 / 530 = 0.4.
        for (int i = AchievementsSystem.achievementsContents.Length - 1; i >= 0; i--)
        {
            UIAchievementsItem t = Instantiate(this.itemTemplate) as UIAchievementsItem;
            t.name.text = AchievementsSystem.achievementsContents[i].name;
            t.describe.text = AchievementsSystem.achievementsContents[i].describe;
            t.bonus.text = AchievementsSystem.achievementsContents[i].bonus.ToString();

            t.transform.parent = this.uiList.transform;

            t.transform.position = new Vector3(t.transform.position.x,
                (t.background.pixelInset.height + this.spaceOfItem) * (AchievementsSystem.achievementsContents.Length - 1 - i) / this.listCamera.pixelHeight,
                t.transform.position.z);
            if (i == 0)
            {
                bottomItem = t;
            }
            else if (i == AchievementsSystem.achievementsContents.Length - 1)
            {
                topItem = t;
            }
            listItems[i] = t;
        }

        // The item at y 0 (the last index) goes to uiList.bottomItem, and the highest one (index
        // 0) goes to uiList.topItem.
        uiList.bottomItem=topItem.background;
        uiList.topItem = bottomItem.background;
    }
}
