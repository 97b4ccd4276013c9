/*
 * On Awake, scales the attached GUITexture's pixel inset by GlobalDefine.screenScale. x and width
 * use the horizontal factor, and y and height use the vertical one.
 */
using UnityEngine;

public class GUITextureScaler : MonoBehaviour {

	// Use this for initialization
	void  Awake (){
		// Scale GUITexture position
	   if (guiTexture)
	   {
	   	// The inset is scaled once only, so it is multiplied a single time no matter how often the
	   	// component is enabled.
	   	float x = guiTexture.pixelInset.x * GlobalDefine.screenScale.x;
		float y = guiTexture.pixelInset.y * GlobalDefine.screenScale.y;
	   	float width = guiTexture.pixelInset.width * GlobalDefine.screenScale.x;
		float height = guiTexture.pixelInset.height * GlobalDefine.screenScale.y;
		
		guiTexture.pixelInset = new Rect(x, y,width , height );
	   }
	}
	
}
