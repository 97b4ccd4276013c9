/*
 * Checks the game's small helper scripts by driving time and input and reading back what each
 * script changed. Scene tests go through start() and the play helpers, then press buttons, hold,
 * tilt and wait. Standalone tests reset the host and make inactive objects with built(), set
 * fields, then activate them. Host.Frame and Host.Run take explicit frame lengths, so frame rates,
 * angles and offsets come out as exact numbers.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Run;

/// <summary>
/// The first commit's helper scripts, each on its object: those of the game scene through the scene,
/// the dev tools and loose widgets on objects of their own.
/// </summary>
public class ScriptsTests
{
	/// <summary>
	/// An inactive object with the components added, for fields to be set before it wakes.
	/// </summary>
	static GameObject built(string name, params Type[] components)
	{
		GameObject o = new GameObject(name);
		// Kept inactive so the scripts' Awake and Start see the fields the test sets before it
		// flips active to true.
		o.active = false;
		foreach (Type t in components) o.AddComponent(t);
		return o;
	}

	static Font font()
	{
		// Gives the font a material, so the GUIText's material colour can be read back.
		return new Font { material = new Material((Shader)null) };
	}

	[Fact]
	public void hudPointerLifeBarAndHideBarFollowTheRun()
	{
		start();
		toPlay();
		UIPlaying playing = UIController.instance.uiPlaying;
		SpeedPointerRotate pointer = Host.Find("speedPointer").GetComponent<SpeedPointerRotate>();
		float baseAngle = pointer.rotAngle;
		Commands.hold();
		Commands.wait(2);
		Assert.True(pointer.rotAngle > baseAngle);
		// The pointer angle is linear in the shown speed: speed 0 gives -160 degrees and speed 300
		// gives -160 + 228.6 = 68.6.
		Assert.Equal(-160f + UIPlaying.showSpeedf / 300f * 228.6f, pointer.rotAngle, 3);
		Commands.release();

		// The life bar lights one piece per blood left.
		Car car = GameController.instance.carCtrl.currentCar;
		// Counts the bar pieces whose texture is the "on" texture, which should equal the car's
		// remaining blood.
		Func<int> lit = () => playing.propertyLife.guiTextures.Count(g => g.texture == playing.propertyLife.textureOn);
		Assert.Equal(car.blood, lit());
		int full = car.blood;
		Commands.tilt(1);
		Assert.True(until(() => car.blood < full, 10));
		Commands.tilt(0);
		Assert.Equal(car.blood, lit());

		// The hide bar shows at the hand's spot and fills as the prop runs out.
		Assert.True(until(() => GameState.state == GameState.State.Play, 10));
		Commands.press("btHide");
		ProgressBar bar = playing.hideProgressBar;
		Assert.True(bar.gameObject.activeInHierarchy);
		float filled = bar.yProgress;
		Commands.wait(1);
		Assert.True(bar.yProgress > filled && bar.yProgress < 1);
		Assert.Equal(playing.rightHandPos_HideProgressBar, bar.fixedDrawPos);
	}

	[Fact]
	public void seaCarModelFireAndFlashMove()
	{
		start();
		GameObject sea = Host.Find("seaPlanes0");
		float offset = sea.renderer.material.mainTextureOffset.y;
		Host.Run(1);
		// Over one second the sea's texture offset moves 0.1 along y.
		Assert.Equal(offset + 0.1f, sea.renderer.material.mainTextureOffset.y, 3);

		// The store's car turns about its up axis.
		Commands.press("btPlay");
		Commands.wait(1);
		Transform model = UIController.instance.uiStore.carModels[GameData.currentCar].transform;
		Vector3 before = model.localEulerAngles;
		Host.Frame(0.5f);
		// Adding 360 before the modulo keeps a wrap past zero positive: 350 to 18.65 gives (18.65
		// - 350 + 360) % 360 = 28.65. That is 57.3 degrees a second.
		Assert.Equal(28.65f, (model.localEulerAngles.y - before.y + 360) % 360, 1);
		// Only y may turn; x and z must stay zero.
		Assert.Equal(new Vector3(0, 0, 0), model.localEulerAngles - new Vector3(0, model.localEulerAngles.y, 0));

		GameData.setFirstInGameToFalse();
		Commands.press("btPlay");
		Assert.True(until(() => GameState.state == GameState.State.Play, 6));
		Transform car = GameController.instance.carCtrl.currentCar.transform;
		// Looks up the named part among all objects and keeps the one parented to the current car.
		// Single throws if there are none or several.
		Func<string, Transform> part = name => Host.FindAll(name).Single(p => p.transform.parent == car).transform;
		CarFire carFire = part("fire").GetComponent<CarFire>();
		Material fire = carFire.renderer.material;
		Texture shown = fire.mainTexture;
		Host.Frame(0.1f);
		Assert.NotSame(shown, fire.mainTexture);
		Assert.Contains(fire.mainTexture, carFire.textures);

		Transform flash = part("muzzleFlash");
		float[] scales = new float[5];
		for (int i = 0; i < scales.Length; i++)
		{
			Host.Frame(Commands.step);
			scales[i] = flash.localScale.x;
			// Each frame the flash gets a new scale between 0.5 and 1.5 and a z roll between 0 and
			// about 89 degrees.
			Assert.InRange(scales[i], 0.5f, 1.5f);
			Assert.InRange(flash.localEulerAngles.z, 0f, 89.01f);
		}
		// At least two of the five scales must differ, so a flash frozen at one value fails.
		Assert.True(scales.Distinct().Count() > 1);
		// Paused, the flash and the fire hold still.
		Commands.press("btPause");
		Vector3 held = flash.localScale;
		shown = fire.mainTexture;
		Commands.wait(1);
		Assert.Equal(held, flash.localScale);
		Assert.Same(shown, fire.mainTexture);
	}

	[Fact]
	public void fpsCounterShowsTheFrameRateInItsColour()
	{
		start();
		GameObject o = built("fps", typeof(GUIText), typeof(FPS));
		o.guiText.font = font();
		o.active = true;
		Host.Run(2, 0.025f);
		// Frames of 0.025 seconds read as 40 FPS, shown in green. The 0.1 second frames below read
		// as 10 FPS, shown in red.
		Assert.Equal("40.00 FPS", o.guiText.text);
		Assert.Equal(Color.green, o.guiText.material.color);
		Host.Run(3, 0.1f);
		Assert.Equal("10.00 FPS", o.guiText.text);
		Assert.Equal(Color.red, o.guiText.material.color);
	}

	[Fact]
	public void fpsTestShowsFramesAndBreaksOnSlowOnesInPlay()
	{
		Host.Reset();
		string log = "";
		Action<string> keep = Host.Log;
		// Captures log lines so the break request can be seen. The finally block puts the old
		// logger back even when an assertion throws.
		Host.Log = s => log += s + "\n";
		try
		{
			GameState.state = GameState.State.Play;
			GameObject o = built("fpsTest", typeof(GUIText), typeof(FpsTest));
			o.guiText.font = font();
			o.active = true;
			Host.Frame(0.025f);
			Assert.Equal("frame:40", o.guiText.text);
			Assert.Equal(Color.green, o.guiText.material.color);
			Host.Frame(0.1f);
			Assert.Equal("frame:10", o.guiText.text);
			Assert.Equal(Color.red, o.guiText.material.color);
			// One slow frame in the Play state turns the profiler on, and the next slow frame logs
			// a break.
			Assert.True(Profiler.enabled);
			Host.Frame(0.1f);
			Assert.Contains("Debug.Break", log);
			// After ten seconds the slowest frame is kept.
			Host.Run(11, 0.05f);
			Assert.Equal(Color.yellow, o.guiText.material.color);
			// With 0.05 second frames the minimum is 20, not the 10 seen before, so the slow
			// frames from earlier are not counted.
			Assert.Equal(20, o.GetComponent<FpsTest>().minFps);
		}
		finally { Host.Log = keep; }
	}

	[Fact]
	public void fontScalerAndStoreBarFitTheirObjects()
	{
		Host.Reset();
		Screen.width = 360;
		Screen.height = 1200;
		GlobalDefine.init();

		GameObject label = built("label", typeof(GUIText), typeof(FontSelect));
		FontSelect select = label.GetComponent<FontSelect>();
		for (int i = 0; i < select.fonts.Length; i++) select.fonts[i] = font();
		select.isSetColer = true;
		select.fontColor = Color.red;
		label.active = true;
		Assert.Same(select.fonts[FontSelect.FONT_SMALL], label.guiText.font);
		Assert.Equal(Color.red, label.guiText.material.color);
		// The label's material turns red while the chosen font's own material stays white.
		Assert.Equal(Color.white, select.fonts[FontSelect.FONT_SMALL].material.color);

		GameObject image = built("image", typeof(GUITexture));
		image.guiTexture.pixelInset = new Rect(10, 20, 30, 40);
		image.AddComponent<GUITextureScaler>();
		image.active = true;
		// At 360 by 1200 the inset's x and width scale by 0.75 and its y and height by 1.5. For
		// example, 30 becomes 22.5 and 40 becomes 60.
		Assert.Equal(new Rect(7.5f, 30, 22.5f, 60), image.guiTexture.pixelInset);

		PropertyTexturesStore bar = new GameObject("property").AddComponent<PropertyTexturesStore>();
		bar.middle = new GameObject("middle").AddComponent<GUITexture>();
		bar.right = new GameObject("right").AddComponent<GUITexture>();
		Assert.True(bar.setProperty(2));
		Assert.True(bar.middle.enabled && !bar.right.enabled);
		// Level 4 is refused and leaves the pieces as level 2 set them.
		Assert.False(bar.setProperty(4));
		Assert.True(bar.middle.enabled && !bar.right.enabled);
	}

	[Fact]
	public void modelToolsSeeWhetherItIsDrawn()
	{
		Host.Reset();
		GameObject model = built("model", typeof(Renderer), typeof(Tool_MeasureModelSizeMeasure), typeof(JudgeObjectInCamera));
		model.renderer.size = new Vector3(2, 1.2f, 4.4f);
		model.active = true;
		JudgeObjectInCamera judge = model.GetComponent<JudgeObjectInCamera>();
		// The measuring tool reads the bounds at Start (for a look in the debugger).
		Host.Run(0.1f);
		// The judge follows the renderer's enabled flag: true while it draws, false once it is
		// disabled.
		Assert.True(judge.isRendering);
		model.renderer.enabled = false;
		Host.Run(0.1f);
		Assert.False(judge.isRendering);
	}

	[Fact]
	public void packAtlasWritesARealPngUnderDataPath()
	{
		Host.Reset();
		// A new temporary directory, so the saved image cannot come from an earlier run.
		Application.dataPath = Directory.CreateTempSubdirectory().FullName;
		Color[] colours = { Color.red, Color.green, new Color(0, 0, 1, 1) };
		int[,] sizes = { { 40, 20 }, { 30, 30 }, { 10, 50 } };
		GameObject o = built("atlas", typeof(GUITexture), typeof(Tool_PackAtlaTextures));
		Tool_PackAtlaTextures tool = o.GetComponent<Tool_PackAtlaTextures>();
		tool.textureAtla = new Texture2D(1, 1);
		tool.textures = new Texture2D[3];
		for (int i = 0; i < 3; i++)
		{
			Texture2D t = tool.textures[i] = new Texture2D(sizes[i, 0], sizes[i, 1]);
			for (int y = 0; y < t.height; y++)
				for (int x = 0; x < t.width; x++) t.SetPixel(x, y, colours[i]);
		}
		o.active = true;
		Host.Frame(Commands.step);

		Assert.Same(tool.textureAtla, o.guiTexture.texture);
		byte[] png = File.ReadAllBytes(Path.Combine(Application.dataPath, "SavedScreen.png"));
		Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8).ToArray());
		Assert.Equal("IHDR", System.Text.Encoding.ASCII.GetString(png, 12, 4));
		// Reads a big-endian 32-bit integer. In the PNG header the width is at offset 16 and the
		// height at offset 20.
		Func<int, int> be = at => png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3];
		int w = be(16), h = be(20);
		Assert.Equal((tool.textureAtla.width, tool.textureAtla.height), (w, h));
		// Bytes 24 and 25 are the header's bit-depth and colour-type fields.
		Assert.Equal(8, png[24]);
		Assert.Equal(6, png[25]);
	}
}
