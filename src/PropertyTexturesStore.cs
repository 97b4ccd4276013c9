/*
 * Shows a level from 1 to 3 by enabling the middle and right GUITextures. Any other count returns
 * false without changing them.
 */
using UnityEngine;

//商店中属性条
public class PropertyTexturesStore : MonoBehaviour {

    public GUITexture middle;
    public GUITexture right;

    public bool setProperty(int count) {
        if (count> 3 || count<1) {
            return false;
        }
        // Level 1 hides both, level 2 shows only middle, and level 3 shows both.
        switch(count) {
            case 1: {
                    middle.enabled = false;
                    right.enabled=false;
                    break;
                }
            case 2: {
                    middle.enabled = true;
                    right.enabled = false;
                    break;
                }
            case 3: {
                    middle.enabled = true;
                    right.enabled = true;
                    break;
                }
        }
        return true;
    }
}
