/*
 * Mirrors the state of one MyButton onto a group of child objects. Start fills childrenObject from
 * the direct children when the inspector list is empty. It then registers three hooks on btMain,
 * so the button's normal, actived and disable states rescale or recolor the group according to
 * activedType. isClick passes straight through to btMain.
 */
using UnityEngine;

public class MyButtonContainer : MonoBehaviour {

    public MyButton btMain;
    //the gameObject is deactived will not run its script
    public GameObject[] childrenObject;
    public ButtonActivedType activedType=ButtonActivedType.ChangeScale;
    public bool isClick{
        get { return btMain.isClick; }
        set { btMain.isClick = value; }
    }
	void Start () {
        // Only direct children are gathered, not deeper descendants.
        if (childrenObject.Length == 0) {
            childrenObject = new GameObject[transform.GetChildCount()];
            for (int i = 0; i < childrenObject.Length; i++) {
                childrenObject[i] = transform.GetChild(i).gameObject;
            }
        }
        // The int id the button passes to each hook is not read by any of the three.
        btMain.normalMethod = this.setNormal;
        btMain.activedMethod = this.setActived;
        btMain.disableMethod = this.setDisable;
	}
    //显示此按钮容器及以下的子节点
    public void show() {
        gameObject.SetActiveRecursively(true);
    }
    //隐藏此按钮容器及以下的子节点
    public void hide() {
        gameObject.SetActiveRecursively(false);
    }

    void setNormal(int btID) {
        if (activedType == ButtonActivedType.ChangeScale) {
            // In ChangeScale mode the normal state shrinks every child to zero scale, so the group
            // vanishes until it is actived.
            for (int i = 0; i < childrenObject.Length; i++) {
                childrenObject[i].transform.localScale = Vector3.zero;
            }
        } else if (activedType == ButtonActivedType.ChangeColor) {
            for (int i = 0; i < childrenObject.Length; i++) {
                childrenObject[i].guiTexture.color = btMain.normalColor;
            }
        }
    }
    void setActived(int btID) {
        if (activedType == ButtonActivedType.ChangeScale) {
            for (int i = 0; i < childrenObject.Length; i++) {
                // Only x and y come from activedScale; each child keeps its own z scale.
                childrenObject[i].transform.localScale = new Vector3(btMain.activedScale.x, btMain.activedScale.y, childrenObject[i].transform.localScale.z);
            }
        } else if (activedType == ButtonActivedType.ChangeColor) {
            for (int i = 0; i < childrenObject.Length; i++) {
                childrenObject[i].guiTexture.color = btMain.activedColor;
            }
        }
    }
    void setDisable(int id) {
        // The disabled state tints every child with btMain.activedColor, whatever activedType is.
        for (int i = 0; i < childrenObject.Length; i++) {
            childrenObject[i].guiTexture.color = btMain.activedColor;
        }
    }
}
