/*
 * On Start, packs textures into textureAtla with one pixel of padding, shows the atlas on this
 * GUITexture and writes it as a PNG under Application.dataPath.
 */
using UnityEngine;
using System.IO;

public class Tool_PackAtlaTextures : MonoBehaviour {

    public Texture2D textureAtla;
    public Texture2D[] textures;
    public Rect[] UVRects;
    private byte[] bytes;
	// Use this for initialization
	void Start () {
        
        // UVRects receives one normalized rect per input texture, in the same order as textures.
        UVRects=textureAtla.PackTextures(textures, 1);
        this.guiTexture.texture = textureAtla;
        bytes = textureAtla.EncodeToPNG();
        File.WriteAllBytes(Application.dataPath + "/SavedScreen.png", bytes);
        print(Application.dataPath);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
