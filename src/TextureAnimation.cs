using UnityEngine;

public class TextureAnimation : MonoBehaviour {
	
	// texture offset speed in UV units per second.
		public float offsetSpeed_Y;
		public float offsetSpeed_X;
		
		// update the texture transform uv offset.
		void Update ()
		{
			float offsetY = renderer.material.mainTextureOffset.y;
			float offsetX = renderer.material.mainTextureOffset.x;
			
			offsetY += Time.deltaTime * offsetSpeed_Y;
			offsetX += Time.deltaTime * offsetSpeed_X;
			
			// Wraps the offset to keep it near 0..1; only increasing offsets wrap.
			if (offsetY > 1.0f)
				 offsetY -= 1.0f;
			
			if (offsetX > 1.0f)
				 offsetX -= 1.0f;
			
			renderer.material.mainTextureOffset = new Vector2(offsetX, offsetY);
			
		}
}
