using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes as the scene files would hold them, built in code: the game scene (levels 0 and 1)
/// and the empty scene between them (level 2). Inspector references are wired by wire(): an unset
/// public field gets the scene's one object of its type, or a child object named after the field.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Array fields and their lengths, by field name; arrays not named here stay empty.
	/// </summary>
	static readonly Dictionary<string, int> counts = new Dictionary<string, int>
	{
		{ "scores", 10 }, { "names", 10 }, { "texturesNum", 4 }, { "texturesFrame", 4 },
		{ "texturesMultiplierNum", 5 }, { "texturesMultiplierProgressBar", 5 }, { "texturesMultiplierProgressBarFrame", 5 },
		{ "guiTextures", 3 }, { "sounds", 7 }, { "textures", 3 }, { "roadParts", 4 }, { "seaPlanes", 3 },
		{ "btItems", 4 }, { "numItemsCount", 4 }, { "numItemsPrice", 4 }, { "carModels", GameData.CAR_COUNT }, { "btPacks", 3 },
	};
	/// <summary>
	/// Game classes wire() creates for a field; other game classes are set by hand or by the scripts.
	/// </summary>
	static readonly Type[] widgets = { typeof(MyButton), typeof(NumberTexture), typeof(ProgressBar), typeof(PropertyTextures) };

	/// <summary>
	/// The scene's one-of-a-kind components (controllers, screens), wired by type.
	/// </summary>
	static Dictionary<Type, Component> shared;
	/// <summary>
	/// Inactive holder of the templates (Unity's prefabs): never live, their copies are.
	/// </summary>
	static GameObject prefabs;
	/// <summary>
	/// Buttons laid out so far; each gets a screen column of its own.
	/// </summary>
	static int buttonCount;
	/// <summary>
	/// The texts' font (Unity's default one).
	/// </summary>
	static Font font;

	/// <summary>
	/// A fresh device with its saved data in persistentDataPath, the game scene loaded and one frame run.
	/// </summary>
	public static void start(string persistentDataPath)
	{
		Host.Reset();
		// A fresh process opens on the main menu.
		GameController.enterMode = GameController.EnterMode.UI_MainMenu;
		Commands.isHolding = false;
		Directory.CreateDirectory(persistentDataPath);
		Application.persistentDataPath = persistentDataPath;
		Host.RegisterLevel(0, buildGame);
		Host.RegisterLevel(1, buildGame);
		Host.RegisterLevel(2, buildEmpty);
		Host.LoadLevel(0);
		Host.Frame(Commands.step);
	}

	static void buildEmpty()
	{
		new GameObject("EmptyScene").AddComponent<EmptyScene>();
	}

	/// <summary>
	/// The game scene: GameController first (it wakes first), the UIController and its screens (hidden
	/// until shown), the controllers; then what each needs beyond an empty object, and the wiring.
	/// </summary>
	static void buildGame()
	{
		shared = new Dictionary<Type, Component>();
		buttonCount = 0;
		font = new Font { name = "Arial", material = new Material((Shader)null) { name = "Font Material" } };

		main<GameController>(null);
		prefabs = new GameObject("Prefabs");
		prefabs.active = false;
		UIController ui = main<UIController>(null);
		UIMainMenu menu = screen<UIMainMenu>(ui);
		UIStore store = screen<UIStore>(ui);
		screen<UIOptions>(ui);
		screen<UIScores>(ui);
		UIAchievements achievements = screen<UIAchievements>(ui);
		UIPlaying playing = screen<UIPlaying>(ui);
		UIReadyGo readyGo = screen<UIReadyGo>(ui);
		screen<UIPause>(ui);
		UIGameOver gameOver = screen<UIGameOver>(ui);
		UISaveMe saveMe = screen<UISaveMe>(ui);
		screen<UIRate>(ui);
		CarController carCtrl = main<CarController>(null);
		RoadController roadCtrl = main<RoadController>(null);
		Fog fog = main<Fog>(null);
		Magnet magnet = main<Magnet>(null);
		GoldCreater goldCreater = main<GoldCreater>(null);
		AiController aiCtrl = main<AiController>(null);
		main<GameProp>(null);
		AudioController audio = main<AudioController>(null);
		Tutorial tutorial = main<Tutorial>(null);
		Camera listCamera = main<Camera>(achievements);

		// The hint of a newly obtained achievement.
		wire(ui, "achievementHint: achievementHintName");
		clip(ui.achievementHint, "AchievementHint", ui.achievementHintTime);
		ui.achievementHint.active = false;

		clip(menu.gameObject, "MianMenu_MoveIn", 1f);

		wire(store, "itemsObject: btItems numItemsCount numItemsPrice");
		foreach (GameObject model in store.carModels) model.AddComponent<CarStoreRotate>().btCarStoreVirtual = store.btCar;

		// The achievements list: the items (copies of the template) scroll under uiList.
		achievements.itemTemplate = template("UIAchievementsItem").AddComponent<UIAchievementsItem>();
		wire(achievements.itemTemplate);
		achievements.itemTemplate.background.pixelInset = new Rect(40, 0, 400, 60);
		achievements.uiList = child(achievements.transform, "uiList").AddComponent<UIList>();
		achievements.uiList.listCamera = listCamera;

		// The HUD: the props' buttons in groups that move with the hand, the readouts, the hints.
		playing.pauseTransform = (playing.btPause = button(playing.transform, "btPause")).transform;
		wire(playing, "groupDriveFogTransform: btDriveFog numDriveFogCount; groupHideTransform: btHide numHideCount hideProgressBar; " +
			"magnetObject: magnetProgressBar; distanceHintObject: distanceHintNum");
		playing.leftHandPos_DriveFog = playing.leftHandPos_Hide = playing.leftHandPos_PauseBt = new Vector3(0, 0.05f, 0);
		playing.rightHandPos_HideProgressBar = new Vector2(430, 600);
		playing.leftHandPos_HideProgressBar = new Vector2(10, 600);
		clip(playing.multiplierNum.gameObject, "MultiplierNum_Up", 0.5f);
		clip(playing.shiftUpObject, "ShiftUp", 1.5f);
		// The hint's clip shows its number while it plays (Unity's clip animates its enabled flag).
		AnimationClip distanceHint = clip(playing.distanceHintObject, "DistanceHint", 2f);
		distanceHint.AddEvent(new AnimationEvent { time = 0, functionName = "showPieces", intParameter = 1 });
		distanceHint.AddEvent(new AnimationEvent { time = 2f, functionName = "showPieces" });
		playing.distanceHintObject.AddComponent<AnimatedPieces>();
		clip(playing.newBest.gameObject, "NewBest", 1.5f);
		wire(child(playing.transform, "speedPointer").AddComponent<SpeedPointerRotate>());

		// The countdown: 3, 2, 1, go, then Play.
		AnimationClip countdown = clip(readyGo.gameObject, "ReadyGo", 3.2f);
		for (int i = 0; i < 4; i++) countdown.AddEvent(new AnimationEvent { time = 0.8f * i, functionName = "onChangeImage", intParameter = i });
		countdown.AddEvent(new AnimationEvent { time = 3.2f, functionName = "hide" });

		wire(gameOver);
		clip(gameOver.newBestObject, "NewBest", 1.5f);

		// Save me (no move-in animation: its hide then hands the outcome to the game-over screen at
		// once): its windows, the coin packs in the more-coins window.
		saveMe.uiMoreCoins = child(saveMe.transform, "windowMoreCoinsObject").AddComponent<UIMoreCoins>();
		saveMe.windowMoreCoinsObject = saveMe.uiMoreCoins.gameObject;
		wire(saveMe, "windowYeahObject: btYeah btExit_Yeah yeahWindowDescribe; windowBuyObject: btBuy btExit_Buy buyWindowDescribe; " +
			"windowMoreCoinsObject: btExit_MoreCoins; dialogHintBuy: btYes btNo; countDownHintObject: countDownNum");
		wire(saveMe.uiMoreCoins);

		// The player's cars: the templates the CarController copies the current one from, and the
		// cars the store switches between. The traffic templates.
		carCtrl.carTemplateList = new GameObject[GameData.CAR_COUNT];
		carCtrl.carList = new Car[GameData.CAR_COUNT];
		for (int i = 0; i < GameData.CAR_COUNT; i++)
		{
			carCtrl.carTemplateList[i] = makeCar(prefabs.transform, "car" + i);
			carCtrl.carList[i] = makeCar(carCtrl.transform, "car" + i).GetComponent<Car>();
			carCtrl.carList[i].gameObject.active = false;
		}
		aiCtrl.templates = new GameObject[3];
		for (int i = 0; i < aiCtrl.templates.Length; i++) size(aiCtrl.templates[i] = template("traffic" + i), 2f, 1.5f, 4.4f + i);

		buildRoads(roadCtrl);
		buildFog(fog);
		size(magnet.gameObject, 1.2f, 1.2f, 1.2f);
		magnet.gameObject.active = false;
		// Coins are parked out of the GoldCreater, whose children are the coins on the road.
		goldCreater.goldStorageOject = new GameObject("goldStorageOject");
		size(goldCreater.goldTemplate = template("gold"), 1.2f, 1.2f, 1.2f).gameObject.AddComponent<Gold>();
		goldCreater.goldEffectTemplate = template("goldEffect");

		wire(audio);
		// The effects' lengths in AudioName order (the countdown's as long as the countdown).
		float[] lengths = { 2f, 1f, 1f, 0.5f, 1f, 3.2f, 3f };
		for (int i = 0; i < lengths.Length; i++) audio.sounds[i].clip = new AudioClip { name = ((AudioName)i).ToString(), length = lengths[i] };
		audio.music.loop = true;
		wire(tutorial);
		tutorial.hintSpeedUp.AddComponent<GUIText>().text = "Hold the screen to speed up";
		tutorial.hintSteer.AddComponent<GUIText>().text = "Tilt the phone to steer";
		tutorial.hintSpeedUp.active = tutorial.hintSteer.active = false;

		foreach (Component c in shared.Values) wire(c);
	}

	/// <summary>
	/// A player car, with its exhaust fire and muzzle flash.
	/// </summary>
	static GameObject makeCar(Transform parent, string name)
	{
		GameObject car = child(parent, name);
		size(car, 2f, 1.2f, 4.4f);
		wire(car.AddComponent<Car>());
		wire(size(child(car.transform, "fire"), 0.5f, 0.5f, 0.5f).gameObject.AddComponent<CarFire>());
		child(car.transform, "muzzleFlash").AddComponent<MuzzleFlash>();
		return car;
	}

	/// <summary>
	/// Three roads (the second the bridge over the sea), each with its tunnel front; the tunnel with
	/// the fronts and its back door; the three road extras in RoadEx_Type order.
	/// </summary>
	static void buildRoads(RoadController roadCtrl)
	{
		Tunnel tunnel = child(roadCtrl.transform, "tunnel").AddComponent<Tunnel>();
		tunnel.tunneFrontlObjects = child(tunnel.transform, "tunnelFronts");
		roadCtrl.tunnelObject = tunnel.gameObject;
		roadCtrl.roadObjects = new GameObject[3];
		Road[] roads = { tunnel, null, null, null };
		for (int i = 0; i < roadCtrl.roadObjects.Length; i++)
		{
			GameObject roadObject = roadCtrl.roadObjects[i] = child(roadCtrl.transform, i == 1 ? "bridge" : "road" + i);
			roads[i + 1] = i == 1 ? roadObject.AddComponent<Bridge>() : roadObject.AddComponent<Road>();
			roads[i + 1].tunnelDoor = child(tunnel.tunneFrontlObjects.transform, "tunnelFront" + i);
		}
		foreach (Road road in roads)
		{
			wire(road);
			foreach (GameObject part in road.roadParts) size(part, 14f, 0.1f, 28f);
		}
		foreach (GameObject sea in ((Bridge)roads[2]).seaPlanes) size(sea, 40f, 0f, 28f).gameObject.AddComponent<TextureAnimation>().offsetSpeed_Y = 0.1f;

		// The strips start hidden; the block starts shown, as its Start lays its boxes then hides it.
		AccelerateRoad accelerate = child(roadCtrl.transform, "accelerateRoad").AddComponent<AccelerateRoad>();
		DecelerateRoad decelerate = child(roadCtrl.transform, "decelerateRoad").AddComponent<DecelerateRoad>();
		RoadBlock block = child(roadCtrl.transform, "roadBlock").AddComponent<RoadBlock>();
		roadCtrl.roadexList = new RoadEx[] { accelerate, decelerate, block };
		decelerate.roadex_Type = RoadEx.RoadEx_Type.Decelerate;
		block.roadex_Type = RoadEx.RoadEx_Type.RoadBlock;
		foreach (AccelerateRoad strip in new AccelerateRoad[] { accelerate, decelerate })
		{
			size(strip.gameObject, 4f, 0.1f, 4f);
			strip.gameObject.active = false;
		}
		// On each side: the block, its front 13 long ending at the block's origin, its sides (where
		// RoadBlock lays the boxes) with their collider.
		block.blockList = new GameObject[2];
		block.blockFrontList = new GameObject[2];
		block.blockSidesList = new GameObject[2];
		block.sideColliderList = new GameObject[2];
		block.boxTemlateList = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			block.blockList[i] = child(block.transform, "block" + i);
			block.blockFrontList[i] = child(block.blockList[i].transform, "blockFront" + i);
			block.blockFrontList[i].transform.localPosition = new Vector3(0, 0, -6.5f);
			size(block.blockFrontList[i], 4f, 1f, 13f);
			block.blockSidesList[i] = child(block.blockList[i].transform, "blockSides" + i);
			size(block.sideColliderList[i] = child(block.blockSidesList[i].transform, "sideCollider" + i), 1f, 1f, 1f);
			size(block.boxTemlateList[i] = template("box" + i), 1f, 1f, 3.5f);
		}
		block.warningObject_L = template("warning_L");
		block.warningObject_R = template("warning_R");
		foreach (GameObject warning in new[] { block.warningObject_L, block.warningObject_R })
		{
			warning.AddComponent<GUITexture>().texture = blank("warning");
			clip(warning, "Warning", 2f);
		}
		foreach (RoadEx roadEx in roadCtrl.roadexList) wire(roadEx);
	}

	/// <summary>
	/// The fog over the screen, and the hint to use Drive Fog that its first showing copies.
	/// </summary>
	static void buildFog(Fog fog)
	{
		fog.gameObject.AddComponent<GUITexture>().texture = blank("fog");
		fog.guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		fog.driveFogHintTemplate = template("driveFogHint");
		fog.driveFogHintTemplate_LeftHand = template("driveFogHint_LeftHand");
		foreach (GameObject hint in new[] { fog.driveFogHintTemplate, fog.driveFogHintTemplate_LeftHand })
		{
			hint.AddComponent<GUITexture>().texture = blank("driveFogHint");
			clip(hint, "UseDriveFogHint_Show", 1f);
			clip(hint, "UseDriveFogHint_Light", 1f);
			clip(hint, "UseDriveFogHint_Hide", 1f);
		}
	}

	///////////////////////////////////////////////////////////////////////////
	/// Building blocks.
	///////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// One of the scene's controllers or screens, named after its class; fields of its type are wired to it.
	/// </summary>
	static T main<T>(Component parent) where T : Component
	{
		T c = child(parent == null ? null : parent.transform, typeof(T).Name).AddComponent<T>();
		shared[typeof(T)] = c;
		return c;
	}

	/// <summary>
	/// A screen under the UIController, hidden until the game shows it.
	/// </summary>
	static T screen<T>(Component ui) where T : Component
	{
		T c = main<T>(ui);
		c.gameObject.active = false;
		return c;
	}

	static GameObject child(Transform parent, string name)
	{
		GameObject o = new GameObject(name);
		if (parent != null) o.transform.parent = parent;
		return o;
	}

	/// <summary>
	/// A template (a prefab): kept under the inactive holder, so only its copies live.
	/// </summary>
	static GameObject template(string name)
	{
		return child(prefabs.transform, name);
	}

	static Texture2D blank(string name)
	{
		Texture2D t = new Texture2D(32, 32);
		t.name = name;
		return t;
	}

	/// <summary>
	/// Gives the object a renderer of that size.
	/// </summary>
	static Renderer size(GameObject o, float x, float y, float z)
	{
		Renderer r = o.renderer ?? o.AddComponent<Renderer>();
		r.size = new Vector3(x, y, z);
		return r;
	}

	/// <summary>
	/// Adds a clip of that name and length to the object's animation (the first one its default clip).
	/// </summary>
	static AnimationClip clip(GameObject o, string name, float length)
	{
		Animation a = o.animation ?? o.AddComponent<Animation>();
		a.playAutomatically = false;
		AnimationClip c = new AnimationClip { name = name, length = length };
		if (a.clip == null) a.clip = c;
		a.AddClip(c, name);
		return c;
	}

	/// <summary>
	/// A button on its GUITexture, in a screen column no other button takes, so that a touch at
	/// its centre presses it alone wherever the scripts move it up or down.
	/// </summary>
	static MyButton button(Transform parent, string name)
	{
		GameObject o = child(parent, name);
		GUITexture g = o.AddComponent<GUITexture>();
		g.texture = blank(name);
		g.pixelInset = new Rect(6 * (buttonCount % 80) + 1, 10 + 30 * (buttonCount / 80), 4, 20);
		buttonCount++;
		return o.AddComponent<MyButton>();
	}

	/// <summary>
	/// Wires every unset public field of c that the scripts read: the scene's object of its type
	/// (GameController, a screen...), or a child named after the field (GameObject, Transform, a
	/// button, a GUIText or GUITexture, a widget; arrays get `counts` of them), or a blank texture.
	/// layout "group: field field; ..." puts those fields' objects under the object of the field group.
	/// </summary>
	static void wire(Component c, string layout = "")
	{
		Dictionary<string, string> parentOf = new Dictionary<string, string>();
		foreach (string group in layout.Split(';', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] parts = group.Split(':');
			foreach (string field in parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries)) parentOf[field] = parts[0].Trim();
		}
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			fill(c, f, parentOf);
	}

	static object fill(Component c, FieldInfo f, Dictionary<string, string> parentOf)
	{
		object value = f.GetValue(c);
		if (value != null || f.DeclaringType.Assembly != typeof(GameData).Assembly) return value;
		Transform parent = c.transform;
		string group;
		if (parentOf.TryGetValue(f.Name, out group))
		{
			object o = fill(c, c.GetType().GetField(group), parentOf);
			parent = o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
		}
		value = make(f.FieldType, f.Name, parent);
		if (value != null) f.SetValue(c, value);
		return value;
	}

	static object make(Type type, string name, Transform parent)
	{
		Component one;
		if (shared.TryGetValue(type, out one)) return one;
		if (type == typeof(GameObject)) return child(parent, name);
		if (type == typeof(Transform)) return child(parent, name).transform;
		if (typeof(Texture).IsAssignableFrom(type)) return blank(name);
		if (type.IsArray)
		{
			int n;
			counts.TryGetValue(name, out n);
			Array array = Array.CreateInstance(type.GetElementType(), n);
			for (int i = 0; i < n; i++) array.SetValue(make(type.GetElementType(), name + i, parent), i);
			return array;
		}
		if (!typeof(Component).IsAssignableFrom(type)) return null;
		if (type.Assembly == typeof(GameData).Assembly && Array.IndexOf(widgets, type) < 0) return null;
		if (type == typeof(MyButton)) return button(parent, name);
		GameObject o = child(parent, name);
		if (type == typeof(GUITexture)) o.AddComponent<GUITexture>().texture = blank(name);
		if (type == typeof(GUIText)) o.AddComponent<GUIText>().font = font;
		Component c = o.GetComponent(type) ?? o.AddComponent(type);
		if (type.Assembly == typeof(GameData).Assembly) wire(c);
		return c;
	}
}

/// <summary>
/// What a clip animates in Unity and the stand-in does not: the GUI pieces under the object, shown
/// by the clip's event at its start and hidden by the one at its end.
/// </summary>
public class AnimatedPieces : MonoBehaviour
{
	void showPieces(int isOn)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject g = transform.GetChild(i).gameObject;
			if (g.guiText) g.guiText.enabled = isOn == 1;
			if (g.guiTexture) g.guiTexture.enabled = isOn == 1;
		}
	}
}
