using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Helpers for the GUITexture screens.
/// </summary>
public static class UIUtil {

	/// <summary>
	/// Where a number sits against the pixelInset of one digit: its first digit there (Left), centred
	/// on it (Middle), or its last digit there (Right).
	/// </summary>
	public enum NumberAlignment {
		Left,
		Middle,
		Right
	}

	/// <summary>
	/// Lays out num as one child GUITexture per character under parent, named "num0", "num1"... from
	/// the left. numberTextures holds the digits 0 to 9 and, at index 10, the comma put every three
	/// digits from the right when isAddComma is set. Each character is the size of pixelInset scaled
	/// by screenScale, with spaceSize (scaled by screenScale.x) between two characters. The children
	/// sit at the parent's position with z_layer as their z. Removing the digits shown before is up
	/// to the caller (NumberTexture.hide).
	/// </summary>
	public static void numConvertToTextureShow(GameObject parent, string num, Texture[] numberTextures, Rect pixelInset, float spaceSize, Vector2 screenScale, bool isAddComma, NumberAlignment align, int z_layer) {
		List<int> textureIndices = new List<int>();
		for (int i = 0; i < num.Length; i++) {
			textureIndices.Add(num[i] - '0');
			int digitsLeft = num.Length - 1 - i;
			if (isAddComma && digitsLeft > 0 && digitsLeft % 3 == 0) textureIndices.Add(10);
		}

		float width = pixelInset.width * screenScale.x;
		float height = pixelInset.height * screenScale.y;
		float step = width + spaceSize * screenScale.x;
		// From the first character's left edge to the last one's.
		float rowLength = step * (textureIndices.Count - 1);
		float x = pixelInset.x * screenScale.x;
		if (align == NumberAlignment.Middle) x -= rowLength / 2;
		else if (align == NumberAlignment.Right) x -= rowLength;

		for (int i = 0; i < textureIndices.Count; i++) {
			GameObject character = new GameObject("num" + i);
			GUITexture characterTexture = character.AddComponent<GUITexture>();
			characterTexture.texture = numberTextures[textureIndices[i]];
			characterTexture.pixelInset = new Rect(x + step * i, pixelInset.y * screenScale.y, width, height);
			// A zero scale leaves the size to pixelInset alone.
			character.transform.localScale = Vector3.zero;
			character.transform.position = new Vector3(parent.transform.position.x, parent.transform.position.y, z_layer);
			character.transform.parent = parent.transform;
			character.active = parent.active;
		}
	}
}
