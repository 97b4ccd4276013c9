/*
 * Computes per-axis scale factors of the current screen against a 480 by 800 reference resolution.
 */
using UnityEngine;

public class GlobalDefine {

	public const float STANDARD_SCREEN_WIDTH = 480.0f;
	public const float STANDARD_SCREEN_HEIGHT = 800.0f;
	public static Vector2 screenScale;
	public static void init()
	{
		screenScale.x = Screen.width / STANDARD_SCREEN_WIDTH;
		screenScale.y = Screen.height/ STANDARD_SCREEN_HEIGHT;
	}



}
