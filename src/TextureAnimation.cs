using UnityEngine;

public class TextureAnimation : MonoBehaviour {
	
	// texture offset speed in UV units per second.
		public float offsetSpeed_Y;
		public float offsetSpeed_X;
		
		// update the texture transform uv offset.
		void Update ()
		{
			// x holds the Y offset and y holds the X offset; they are swapped back when written.
			float x = renderer.material.mainTextureOffset.y;;
			float y = renderer.material.mainTextureOffset.x;
			
			x += Time.deltaTime * offsetSpeed_Y;
			y += Time.deltaTime * offsetSpeed_X;
			
			// Wraps the offset to keep it near 0..1; only increasing offsets wrap.
			if (x > 1.0f)
				 x -= 1.0f;
			
			if (y > 1.0f)
				 y -= 1.0f;
			
			renderer.material.mainTextureOffset = new Vector2(y, x);
			
		}
}
