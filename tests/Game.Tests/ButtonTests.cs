/*
 * Drives single components on bare GameObjects with Host.Touch, Host.Release and Host.Frame, one
 * frame per step. A press is expected to click only when it starts and ends on the rect of a
 * button that is not disabled. A container's child mirrors the main button's scale and colour, and
 * NumberTexture's child textures spell the number out.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// MyButton on its GUITexture, MyButtonContainer following it, NumberTexture's digits.
/// </summary>
public class ButtonTests
{
	const float step = 1f / 30f;
	/// <summary>
	/// on lies inside the rect from (100, 100) to (150, 150); off lies outside it.
	/// </summary>
	static readonly Vector2 on = new Vector2(120, 120), off = new Vector2(300, 300);

	/// <summary>
	/// A fresh device and a button whose rect is (100, 100) to (150, 150).
	/// </summary>
	static MyButton button()
	{
		Host.Reset();
		GameObject o = new GameObject("bt");
		o.AddComponent<GUITexture>().pixelInset = new Rect(100, 100, 50, 50);
		MyButton b = o.AddComponent<MyButton>();
		Host.Frame(step);
		return b;
	}

	/// <summary>
	/// A touch down at from, moved to to, let go there.
	/// </summary>
	static void touch(Vector2 from, Vector2 to)
	{
		Host.Touch(from);
		Host.Frame(step);
		Host.Touch(to);
		Host.Frame(step);
		Host.Release();
		Host.Frame(step);
	}

	[Fact]
	public void pressAndReleaseOnItsRectClicks()
	{
		MyButton b = button();
		Host.Touch(on);
		Host.Frame(step);
		Assert.Equal(ButtonState.Actived, b.state);
		Assert.Equal(b.activedColor, b.guiTexture.color);
		Assert.False(b.isClick);
		Host.Release();
		Host.Frame(step);
		Assert.True(b.isClick);
		Assert.Equal(ButtonState.Normal, b.state);
		Assert.Equal(b.normalColor, b.guiTexture.color);

		// The mouse on the editor.
		b.isClick = false;
		// Touches are mirrored as mouse button 0, so the same touches also drive the editor's
		// mouse path.
		Application.platform = RuntimePlatform.WindowsEditor;
		touch(on, on);
		Assert.True(b.isClick);
	}

	[Fact]
	public void pressEndingOffItOrOnDisabledButtonDoesNotClick()
	{
		MyButton b = button();
		touch(on, off);
		Assert.False(b.isClick);
		Assert.Equal(ButtonState.Normal, b.state);

		int disabledId = -1;
		b.id = 7;
		// When the state is set to Disable, disableMethod is expected to receive the button's id,
		// 7.
		b.disableMethod = id => disabledId = id;
		b.setState(ButtonState.Disable);
		Assert.Equal(7, disabledId);
		touch(on, on);
		Assert.False(b.isClick);

		// Setting the field directly, without setState, is enough to make clicks count again.
		b.state = ButtonState.Normal;
		touch(on, on);
		Assert.True(b.isClick);
	}

	[Fact]
	public void containerChildrenFollowMainButton()
	{
		MyButton b = button();
		b.activedScale = new Vector3(0.2f, 0.3f, 1);
		GameObject group = new GameObject("group");
		GameObject glow = new GameObject("glow");
		glow.AddComponent<GUITexture>();
		glow.transform.parent = group.transform;
		// The z of 5 shows which part of the scale is left alone: while pressed, the glow takes x
		// and y from activedScale (0.2, 0.3) and keeps its own z, and after release the whole
		// scale is expected to be zero.
		glow.transform.localScale = new Vector3(1, 1, 5);
		MyButtonContainer container = group.AddComponent<MyButtonContainer>();
		container.btMain = b;
		container.childrenObject = new GameObject[0];
		Host.Frame(step);

		Host.Touch(on);
		Host.Frame(step);
		Assert.Equal(new Vector3(0.2f, 0.3f, 5), glow.transform.localScale);
		Host.Release();
		Host.Frame(step);
		Assert.Equal(Vector3.zero, glow.transform.localScale);
		Assert.True(container.isClick);

		b.setState(ButtonState.Disable);
		Assert.Equal(b.activedColor, glow.guiTexture.color);
	}

	static string shown(GameObject o)
	{
		string s = "";
		// Joins the texture names of the children in order, so digits and commas read as text.
		for (int i = 0; i < o.transform.childCount; i++) s += o.transform.GetChild(i).guiTexture.texture.name;
		return s;
	}

	[Fact]
	public void numberTextureLaysDigitsAndCommasInOrderAndReplacesThem()
	{
		Host.Reset();
		Screen.width = 960;
		Screen.height = 1600;
		GlobalDefine.init();
		GameObject o = new GameObject("number");
		o.transform.position = new Vector3(0.5f, 0.5f, 0);
		NumberTexture number = o.AddComponent<NumberTexture>();
		number.numberTextures = new Texture[11];
		// Index 10 is the comma; each texture is named after what it draws, so shown() can read
		// the result.
		for (int i = 0; i < 11; i++) number.numberTextures[i] = new Texture2D(8, 8) { name = i == 10 ? "," : i.ToString() };
		number.pixelInset = new Rect(5, 10, 10, 20);
		number.spaceSize = 2;
		number.align = UIUtil.NumberAlignment.Left;
		number.z_layer = 3;

		number.show(1234567);
		Assert.Equal("1,234,567", shown(o));
		for (int i = 0; i < 9; i++)
		{
			Transform t = o.transform.GetChild(i);
			// The expected insets are double the given ones (5, 10, 10, 20 become 10, 20, 20, 40),
			// and each step is that width of 20 plus a doubled spaceSize of 4, which makes 24,
			// commas included.
			Assert.Equal(new Rect(10 + 24 * i, 20, 20, 40), t.guiTexture.pixelInset);
			Assert.Equal(new Vector3(0.5f, 0.5f, 3), t.position);
		}

		Host.Frame(step);
		number.align = UIUtil.NumberAlignment.Right;
		number.show(89);
		// Destroy in this host waits for the end of a frame, so a frame passes before the two new
		// digits are counted.
		Host.Frame(step);
		Assert.Equal("89", shown(o));
		// With right alignment, the last digit sits at the doubled x of 10 and the one before it
		// 24 to the left, at -14.
		Assert.Equal(-14f, o.transform.GetChild(0).guiTexture.pixelInset.x);
		Assert.Equal(10f, o.transform.GetChild(1).guiTexture.pixelInset.x);
	}
}
