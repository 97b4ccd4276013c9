using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The player's hand and eyes: presses buttons by name, holds and releases a touch, tilts, presses
/// Back, drags lists, lets time pass and prints what the screen shows; run() reads them typed.
/// </summary>
public static class Commands
{
	/// <summary>
	/// One frame at 30 frames a second.
	/// </summary>
	public const float step = 1f / 30f;
	/// <summary>
	/// Longest a press waits for its button to show and take presses (a screen moving in).
	/// </summary>
	const float pressPatience = 2f;
	/// <summary>
	/// A spot no button covers (buttons sit along the bottom edge).
	/// </summary>
	static readonly Vector2 emptySpot = new Vector2(240, 600);
	/// <summary>
	/// True from hold() to release(); Scenes.start clears it.
	/// </summary>
	internal static bool isHolding;

	/// <summary>
	/// Touches the centre of the named object's GUITexture for a frame, releases it the next and
	/// runs a few frames for the screen to read the click (and a level it loads to start). Waits first, up to pressPatience, while
	/// the object is not showing or its button is disabled.
	/// </summary>
	public static string press(string objectName)
	{
		GameObject o = Host.Find(objectName);
		for (float t = 0; t < pressPatience && !isPressable(o); t += step)
		{
			Host.Frame(step);
			o = Host.Find(objectName);
		}
		if (o == null || o.guiTexture == null) return objectName + " is not showing";
		if (!isPressable(o)) return objectName + " is disabled";
		// One finger: a held touch lets go for the press and holds again after it.
		bool wasHolding = isHolding;
		if (wasHolding) release();
		Host.Touch(o.guiTexture.GetScreenRect().center);
		Host.Frame(step);
		Host.Release();
		frames(4);
		if (wasHolding) hold();
		return state();
	}

	static bool isPressable(GameObject o)
	{
		if (o == null || o.guiTexture == null || !o.guiTexture.enabled) return false;
		MyButton b = o.GetComponent<MyButton>();
		return b == null || b.state != ButtonState.Disable;
	}

	/// <summary>
	/// Holds a touch on an empty spot (the car speeds up) until release().
	/// </summary>
	public static string hold()
	{
		isHolding = true;
		Host.Touch(emptySpot);
		Host.Frame(step);
		return state();
	}

	public static string release()
	{
		isHolding = false;
		Host.Release();
		frames(2);
		return state();
	}

	/// <summary>
	/// Tilts the phone sideways: x about -1 (left) to 1 (right), 0 level. It stays until the next tilt.
	/// </summary>
	public static string tilt(float x)
	{
		Host.Tilt(new Vector3(x, 0, -1));
		Host.Frame(step);
		return state();
	}

	/// <summary>
	/// The phone's Back key.
	/// </summary>
	public static string escape()
	{
		Host.Key(KeyCode.Escape);
		frames(2);
		return state();
	}

	/// <summary>
	/// Drags a touch from the middle of the screen by dy pixels (up when positive) over a few frames,
	/// lets go, and lets the list settle.
	/// </summary>
	public static string drag(float dy)
	{
		if (isHolding) release();
		Vector2 from = new Vector2(240, 400);
		Host.Touch(from);
		Host.Frame(step);
		for (int i = 1; i <= 8; i++)
		{
			Host.Touch(from + new Vector2(0, dy * i / 8));
			Host.Frame(step);
		}
		Host.Release();
		Host.Run(0.5f, step);
		return state();
	}

	public static string wait(float seconds)
	{
		Host.Run(seconds, step);
		return state();
	}

	static void frames(int count)
	{
		for (int i = 0; i < count; i++) Host.Frame(step);
	}

	static string state()
	{
		return "state: " + GameState.state;
	}

	/// <summary>
	/// The state, then each screen (or other object) that shows something: its texts with their
	/// values and its buttons (disabled ones marked), in the order of the scene.
	/// </summary>
	public static string screen()
	{
		StringBuilder all = new StringBuilder(state());
		foreach (GameObject o in Host.Objects)
			if (o.transform.parent == null && o.activeInHierarchy)
				foreach (GameObject section in sections(o)) describe(section, all);
		road(all);
		return all.ToString();
	}

	static readonly string[] laneNames = { "left", "middle", "right" };

	/// <summary>
	/// What the road shows during a run, as a renderer would: the car's lane, a tunnel, and the traffic and the
	/// road extra ahead, each with its lane and its distance ahead of the car.
	/// </summary>
	static void road(StringBuilder all)
	{
		if (GameState.state == GameState.State.UI || GameState.state == GameState.State.Null) return;
		Vector3 car = GameController.instance.carCtrl.currentCar.transform.position;
		all.Append("\nroad: car ").Append(laneNames[Lane.inLane(car.x)]);
		if (RoadController.isInTunnel) all.Append(", in a tunnel");
		foreach (GameObject o in Host.Objects)
			if (o.activeInHierarchy && o.name.StartsWith("traffic"))
				all.Append(", traffic ").Append(laneNames[Lane.inLane(o.transform.position.x)]).Append(' ').Append((int)(o.transform.position.z - car.z));
		RoadEx ex = RoadEx.currentRoadEx;
		if (ex != null)
			all.Append(", ").Append(ex.roadex_Type).Append(' ').Append(laneNames[ex.laneType]).Append(' ').Append((int)(ex.transform.position.z - car.z));
	}

	/// <summary>
	/// The screens under the UIController each make a section; any other root is one.
	/// </summary>
	static GameObject[] sections(GameObject root)
	{
		if (root.GetComponent<UIController>() == null) return new[] { root };
		GameObject[] list = new GameObject[root.transform.childCount + 1];
		list[0] = root;
		for (int i = 1; i < list.Length; i++) list[i] = root.transform.GetChild(i - 1).gameObject;
		return list;
	}

	static void describe(GameObject section, StringBuilder all)
	{
		StringBuilder texts = new StringBuilder(), buttons = new StringBuilder();
		collect(section.transform, section.GetComponent<UIController>() != null, texts, buttons);
		if (texts.Length + buttons.Length == 0) return;
		all.Append('\n').Append(section.name).Append(':');
		if (texts.Length > 0) all.Append("\n  texts:").Append(texts);
		if (buttons.Length > 0) all.Append("\n  buttons:").Append(buttons);
	}

	static void collect(Transform t, bool isOwnOnly, StringBuilder texts, StringBuilder buttons)
	{
		GameObject o = t.gameObject;
		if (!o.activeInHierarchy) return;
		GUIText text = o.guiText;
		if (text != null && text.enabled && text.text.Length > 0)
			texts.Append(' ').Append(o.name).Append('=').Append(text.text.Contains(' ') ? "\"" + text.text + "\"" : text.text);
		MyButton button = o.GetComponent<MyButton>();
		if (button != null && o.guiTexture.enabled)
			buttons.Append(' ').Append(o.name).Append(button.state == ButtonState.Disable ? "(disabled)" : "");
		if (isOwnOnly) return;
		for (int i = 0; i < t.childCount; i++) collect(t.GetChild(i), false, texts, buttons);
	}

	const string helpText =
		"press <name>   press the button of that name (as screen lists it)\n" +
		"hold           hold a touch (speeds the car up)\n" +
		"release        let the touch go\n" +
		"tilt <x>       tilt the phone sideways, -1 .. 1 (0 level)\n" +
		"escape         the Back key\n" +
		"drag <dy>      drag a list by dy pixels (up when positive)\n" +
		"wait <seconds> let the game run\n" +
		"screen         the state, the texts and the buttons that show\n" +
		"quit           leave";

	/// <summary>
	/// Runs one typed command line and gives what it printed; null for quit.
	/// </summary>
	public static string run(string commandLine)
	{
		string[] words = commandLine.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		float number = 0;
		bool hasNumber = words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		switch (words[0])
		{
			case "press": return words.Length > 1 ? press(words[1]) : "press what?";
			case "hold": return hold();
			case "release": return release();
			case "tilt": return hasNumber ? tilt(number) : "tilt by how much?";
			case "escape": return escape();
			case "drag": return hasNumber ? drag(number) : "drag by how much?";
			case "wait": return hasNumber ? wait(number) : "wait how long?";
			case "screen": return screen();
			case "quit": return null;
			case "help": return helpText;
			default: return "unknown command " + words[0] + " (help lists them)";
		}
	}
}
