/*
 * Animates a fire effect by stepping the renderer's main texture through textures every changeTime
 * seconds, wrapping at the end.
 */
using UnityEngine;

public class CarFire : MonoBehaviour
{
	public Texture[]		textures;
	public int				textureIndex;
	public float			changeTime = 0.05f;
	
	private float			timeRunFlag;
	
	// Use this for initialization
	void Start ()
	{
		timeRunFlag = changeTime;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (timeRunFlag < 0)
		{
			changeTexture();
		
			timeRunFlag = changeTime;
		}
		else{timeRunFlag -= Time.deltaTime;}
	}
	
	void changeTexture()
	{
		// Also skips an empty array, where the modulo below would divide by zero. With 3 textures,
		// index 2 wraps to 0.
		if (textureIndex + 1 > textures.Length)
		{
			return;
		}
		
		textureIndex = (textureIndex + 1) % textures.Length;
		
		renderer.material.mainTexture = textures[textureIndex];
	}
}
