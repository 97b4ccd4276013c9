/*
 * Shows a number as a row of digit textures. show rebuilds the display through
 * UIUtil.numConvertToTextureShow on this object, scaled by GlobalDefine.screenScale, and hide
 * destroys every child. Start shows showNum when isShowAutomatically is set.
 */
using UnityEngine;

public class NumberTexture : MonoBehaviour {
    public Texture[] numberTextures;
    public bool isAddComma = true;
    public UIUtil.NumberAlignment align=UIUtil.NumberAlignment.Middle;
    public int z_layer = 1;
    public string showNum;
    public Rect pixelInset;
    public float spaceSize;
    public bool isShowAutomatically = true;
    
    private bool isShow=false;
    // Use this for initialization
    void Start () {
        if (isShowAutomatically)
        {
            this.show(showNum);
        }
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void show(int num) {
        // Skips the rebuild when the same text is already displayed; after hide, the same text is
        // drawn again.
        if (showNum == num.ToString() && isShow) {
            return;
        }
        this.hide();

        showNum = num.ToString();
        UIUtil.numConvertToTextureShow(this.gameObject, showNum, numberTextures, pixelInset, spaceSize, GlobalDefine.screenScale, isAddComma,align,z_layer);
        isShow = true;
    }

    public void show(string strNum) {
        if (showNum == strNum && isShow) {
            return;
        }
        this.hide();

        showNum = strNum;
        UIUtil.numConvertToTextureShow(this.gameObject, showNum, numberTextures, pixelInset, spaceSize, GlobalDefine.screenScale, isAddComma, align, z_layer);
        isShow = true;
    }
    public void hide() {
        // Destroy is deferred to the end of the frame, so the child count does not shrink during
        // this loop and every index stays valid.
        for (int i = 0; i < transform.GetChildCount(); i++) {
            Destroy(transform.GetChild(i).gameObject);
        }
        isShow = false;
    }
}
