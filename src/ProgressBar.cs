/*
 * Draws a texture cropped by two fractions in OnGUI, as a bar that fills rightward and upward.
 * Positions are given in reference pixels and multiplied by GlobalDefine.screenScale in Start and
 * in setNewDrawPos.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour {

    public Texture texture;
    public Vector2 drawPos=new Vector2(11,64);
    public Vector2 fixedDrawPos;
    private Vector2 fixedTextureSize;
    public float xProgress = 1.0f;
    public float yProgress = 1.0f;
    // Use this for initialization
    void Start () {
        fixedDrawPos = new Vector2(drawPos.x * GlobalDefine.screenScale.x,
                    drawPos.y * GlobalDefine.screenScale.y);
        fixedTextureSize = new Vector2(texture.width * GlobalDefine.screenScale.x,
                    texture.height * GlobalDefine.screenScale.y);
    }
    public void setNewDrawPos(Vector2 newPos) {
        drawPos = newPos;
        fixedDrawPos = new Vector2(drawPos.x * GlobalDefine.screenScale.x,
                    drawPos.y * GlobalDefine.screenScale.y);
        fixedTextureSize = new Vector2(texture.width * GlobalDefine.screenScale.x,
                    texture.height * GlobalDefine.screenScale.y);
    }
	// Update is called once per frame
	void Update () {
	}
    void OnGUI() {
        // Values at or below 0.01 draw nothing.
        if (yProgress > 0.01f && xProgress > 0.01f)
        {
            // The rect's top moves down by the unfilled part and the tex coords take the
            // lower-left portion, so the bottom edge stays fixed. With a scaled height of 100 and
            // yProgress 0.3, the rect starts 70 below fixedDrawPos.y and is 30 tall.
            GUI.DrawTextureWithTexCoords( new Rect(fixedDrawPos.x, 
                    fixedDrawPos.y+(1-yProgress)*fixedTextureSize.y, 
                    fixedTextureSize.x*xProgress,
                    fixedTextureSize.y * yProgress), 
                 texture, new Rect(0, 0, xProgress, yProgress));
        }
    }
    public void setYProgress(float newValue) {
        // Clamps the value to the range 0 to 1.
        yProgress = newValue >= 1 ? 1 : newValue;
        yProgress = yProgress <= 0 ? 0 : yProgress;
    }
    public void setXProgress(float newValue) {
        xProgress = newValue >= 1 ? 1 : newValue;
        xProgress = xProgress <= 0 ? 0 : xProgress;
    }
}
