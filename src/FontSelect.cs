/*
 * Chooses one of four fonts for the attached GUIText by screen width. It can also give that text
 * its own copy of the font material, tinted with a chosen colour. setActive turns the whole
 * GameObject on or off.
 */
using UnityEngine;

public class FontSelect : MonoBehaviour {
	
	
	public const int MAX_FONTS_COUNT = 4;
	
	
	public const int FONT_MINI 		= 0;
	public const int FONT_SMALL 	= 1;
	public const int FONT_MIDDLE 	= 2;
	public const int FONT_LARGE		= 3;
	
	
	public Font[] fonts = new Font[MAX_FONTS_COUNT];
	
	private int textSize;
	
	public Color fontColor = Color.white; // 0xFFFFFFFF
	public bool isSetColer = false;
	
	public void Awake()
	{
		// The thresholds are upper bounds. A width of 320 gives FONT_SMALL (1), 480 gives
		// FONT_MIDDLE (2), and 500 or more gives FONT_LARGE (3). The fonts array therefore needs
		// all four entries filled.
		if(Screen.width < 300)
			textSize = FONT_MINI;
		else if(Screen.width < 400)
			textSize = FONT_SMALL;
		else if(Screen.width < 500)
			textSize = FONT_MIDDLE;
		else
			textSize = FONT_LARGE;
		
		guiText.font = fonts[textSize];
		
		if(fontColor!=Color.white && isSetColer)
		{
			// The tint goes on a new Material built from the font's material, so the font's shared
			// material is left as it is. White counts as no tint, even when isSetColer is on.
			Material mat = new Material(guiText.font.material);
	 
				mat.color = fontColor;
			
			guiText.material = mat;
			
		}
		
	}
	
	public void setActive(bool newActivity)
	{
		gameObject.active = newActivity;
	}
	
}
