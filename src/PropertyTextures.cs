/*
 * Lights the first count of a row of GUITextures with textureOn and sets the rest to textureOff.
 */
using UnityEngine;

//属性条状态
public class PropertyTextures : MonoBehaviour {
    public Texture textureOn;
    public Texture textureOff;
    public GUITexture[] guiTextures;

    //设置开启数量
    public bool setProperty(int count) {
        // Out-of-range counts return false and leave the textures unchanged. A count of 0 turns
        // all of them off, and a count of 2 out of 5 lights indices 0 and 1.
        if (count > guiTextures.Length || count < 0) {
            return false;
        }
        for (int i = 0; i < guiTextures.Length; i++) {
            
            if (i < count)
            {
                guiTextures[i].texture = textureOn;
            }
            else 
            {
                guiTextures[i].texture = textureOff;
            }
        }
        return true;
    }
}
