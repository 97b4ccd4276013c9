/*
 * Represents one row of the achievements list. init creates shared gray copies of the three text
 * materials, and setCompleteAchievement and setUnCompleteAchievement switch the background texture
 * and those materials. Update hides the row while its y position is outside -0.2 to 1.
 */
using UnityEngine;

public class UIAchievementsItem : MonoBehaviour {

    public GUITexture background;
    public GUIText name;
    public GUIText describe;
    public GUIText bonus;
    public Texture textureBkUnCompleted;
    public Texture textureBkCompleted;
    /// <summary>
    /// These are static, so every item shares the three gray materials, copied from whichever item
    /// initializes while they are missing.
    /// </summary>
    public static Material matGrayName, matGrayDescribe, matGrayBonus;

    private bool isComplete = false;
    private bool isInit = false;

    void init() {
        if (isInit)
        {
            return;
        }

        // Unity's object test is false for null or destroyed materials, so a destroyed copy is
        // recreated.
        if (!matGrayName)
        {
            matGrayName=new Material(this.name.material);
            matGrayName.color = Color.gray;
            matGrayName.name = this.name.material.name + "clone";
        }
        if (!matGrayDescribe)
        {
            matGrayDescribe =new Material(this.describe.material);
            matGrayDescribe.color = Color.gray;
            matGrayDescribe.name = this.describe.material.name + "clone";
        }
        if (!matGrayBonus)
        {
            matGrayBonus=new Material(this.bonus.material);
            matGrayBonus.color = Color.gray;
            matGrayBonus.name = this.bonus.material.name + "clone";
        }

        isInit = true;
    }

    public void setCompleteAchievement() {
        this.init();
        this.background.texture = textureBkCompleted;
        // Clearing the materials drops the shared gray copies from these texts.
        this.name.material = this.describe.material = this.bonus.material = null;
        isComplete = true;
    }
    public void setUnCompleteAchievement() {
        this.init();
        this.background.texture = textureBkUnCompleted;
        this.name.material = matGrayName;
        this.describe.material=matGrayDescribe;
        this.bonus.material = matGrayBonus;
        isComplete = false;
    }

	void Update () {
        // Rows scrolled outside this band of y are hidden.
        if (this.transform.position.y < -0.2f || this.transform.position.y > 1)
        {
            this.background.enabled = false;
            this.name.enabled = false;
            this.describe.enabled = false;
            this.bonus.enabled = false;
        }
        else
        {
            this.background.enabled = true;
            this.name.enabled = true;
            this.describe.enabled = true;
            this.bonus.enabled = true;
        }
	}
}
