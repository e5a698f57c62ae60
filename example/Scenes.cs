/*
 * Builds each scene's objects by name. Load sets Build as the engine's builder and loads the first
 * scene, so every later scene change requested by the scripts is built the same way. Build clears
 * the button table and makes the main menu, the level menu or the level, setting each script's
 * fields to the objects it makes. Make, Panel, Label and Button create the objects, which join the
 * engine's list in their constructor; Button also records its handler in Clicks, where Host.Click
 * looks buttons up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// the engine's part: builds each scene that the scripts load, as Unity loads it from the scene file
public static class Scenes {

	//what each button's click calls, as wired in the scene
	public static Dictionary<GameObject, Action> Clicks = new Dictionary<GameObject, Action>();

	//load a scene, with this builder for the scenes the scripts load later
	public static void Load (string name) {
		// Set before loading, since LoadScene calls the builder at once.
		Engine.BuildScene = Build;
		Engine.LoadScene(name);
	}

	static void Build (string name) {
		// Engine.LoadScene drops the old objects; clearing here keeps Host.Click from pressing a
		// button of the previous scene.
		Clicks.Clear();
		switch(name){
		case "MainMenuScene":
			MainMenu();
			break;
		case "LevelSelectionScene":
			LevelSelection();
			break;
		// Both names build the same layout; the tests load "Level" below level 11 and "Level1"
		// from 11 on.
		case "Level":
		case "Level1":
			Level();
			break;
		default:
			// The scene then stays empty, since the engine cleared its objects before building.
			Console.WriteLine("no scene named " + name);
			break;
		}
	}

	static void MainMenu () {
		GameObject menu = Panel("MainMenuUI", null, true);
		GameObject panel = Panel("BikeSelectionUI", null, false);
		BikeSelection bikes = panel.AddComponent<BikeSelection>();
		// This button's handler is written here rather than in a script: it hides the menu and
		// shows the bike panel.
		Button("Bikes", menu, true, b => { menu.SetActive(false); panel.SetActive(true); });
		bikes.MainMenuUI = menu;
		bikes.BikeSelectionUI = panel;
		bikes.Bikes = new GameObject[] { Make("Bike1", panel, true), Make("Bike2", panel, false), Make("Bike3", panel, false) };
		foreach (string name in new string[] { "Next", "Previous", "Back", "Play" })
			Button(name, panel, true, bikes.PerformAction);
		bikes.BuyButton = Button("Buy", panel, true, bikes.PerformAction).gameObject;
		bikes.SelectButton = Button("Select", panel, true, bikes.PerformAction).gameObject;
		bikes.BuyLock = Make("BuyLock", panel, true);
		bikes.CostText = Label("CostText", panel, "10000").gameObject;
		bikes.SelectedText = Label("SelectedText", panel, "selected").gameObject;
		bikes.Coins = Label("Coins", panel, "");
	}

	static void LevelSelection () {
		GameObject menu = Panel("LevelSelection", null, true);
		menu.AddComponent<AudioSource>();
		LevelSelectionScript levels = menu.AddComponent<LevelSelectionScript>();
		levels.LevelSelctionScreen6 = Panel("LevelSelctionScreen6", menu, false);
		levels.LevelSelctionScreen11 = Panel("LevelSelctionScreen11", menu, false);
		levels.Level = new GameObject[15];
		levels.LevelLocks = new GameObject[15];
		// Every level button starts hidden, and only the five locks on the menu itself start
		// shown; for example, i = 7 makes LevelLock8 and Level8 under LevelSelctionScreen6.
		for (int i = 0; i < 15; i++) {
			//levels 1-5 on the menu itself, 6-10 and 11-15 on the two page screens
			GameObject page = i < 5 ? menu : i < 10 ? levels.LevelSelctionScreen6 : levels.LevelSelctionScreen11;
			levels.LevelLocks[i] = Make("LevelLock" + (i + 1), page, i < 5);
			levels.Level[i] = Button("Level" + (i + 1), page, false, levels.StartLevel).gameObject;
		}
		levels.Locked = Make("Locked", menu, true);
		foreach (string name in new string[] { "next", "previous", "Back" })
			Button(name, menu, true, levels.StartLevel);
		levels.LoadingScreen = Panel("LoadingScreen", menu, false);
		levels.LoadingBar = Make("LoadingBar", levels.LoadingScreen, false).AddComponent<Slider>();
	}

	static void Level () {
		GameObject canvas = Panel("canvas", null, true);
		GameManager game = Make("GameManager", null, true).AddComponent<GameManager>();
		game.canvas = canvas;
		game.Player = Bike("Player", true);
		game.Motorbike2 = Bike("Motorbike2", false);
		game.Control = Make("Control", canvas, true);
		game.Control2 = Make("Control2", canvas, false);
		// Finish points lie 100 apart along x; for example, i = 3 sits at (300, -107, 500).
		game.FinishPoints = new GameObject[21];
		for (int i = 0; i < 21; i++)
			game.FinishPoints[i] = Make("FinishPoints", null, true, new Vector3(100 * i, -107, 500));
		game.FinishPoint = Make("FinishPoint", null, true);
		game.CirclePoints = Make("CirclePoints", null, true);
		// Ring points lie 10 apart along x (j = 5 at x 50); the tests expect one ring copy at
		// each.
		for (int j = 0; j < 210; j++)
			Make("CirclePoint", game.CirclePoints, true, new Vector3(10 * j, -100, 0));
		// The ring template starts inactive. Object.Instantiate copies its components,
		// CollectCircle included, and marks each copied script as not started, so it runs Start on
		// the next frame in which it is live.
		game.Circle = Make("Circle", null, false, new Vector3(100, -100, 0));
		game.Circle.AddComponent<CollectCircle>();
		game.TimerObject = Make("TimerObject", canvas, true);
		game.TimerObject.AddComponent<TimerScript>();
		game.GameOver = Panel("GameOver", canvas, false);
		game.GameOverBackFips = Label("GameOverBackFips", game.GameOver, "");
		game.GameOverCircles = Label("GameOverCircles", game.GameOver, "");
		game.GameOverScore = Label("GameOverScore", game.GameOver, "");
		game.MissionComplete = Panel("MissionComplete", canvas, false);
		game.GameCompleteTimee = Label("GameCompleteTimee", game.MissionComplete, "");
		game.GameCompleteBackFips = Label("GameCompleteBackFips", game.MissionComplete, "");
		game.GameCompleteCircles = Label("GameCompleteCircles", game.MissionComplete, "");
		game.GameCompleteScore = Label("GameCompleteScore", game.MissionComplete, "");
		game.Rateus = Panel("Rateus", canvas, false);
		game.CollectedCirles = Label("CollectedCirles", canvas, "");
		game.BackFlipUI = Label("BackFlipUI", canvas, "");
		// LookAt toward a point 100 further along x gives a yaw of atan2(100, 0) = 90 degrees, the
		// value HeadsUpDisplay checks.
		game.Arrow = Make("Arrow", canvas, true, new Vector3(0, -100, 0));
		game.StartingInstructions = Make("StartingInstructions", canvas, true);
		game.EscapeInstructions = Make("EscapeInstructions", canvas, true);
		GameObject camera = Make("MainCamera", null, true);
		game.MainCamera = camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		camera.AddComponent<RotateCamera>();
		game.GameLight = Make("GameLight", null, true).AddComponent<Light>();
		game.LevelComplete = new AudioClip();
		game.LevelFail = new AudioClip();
		// Host.Bump finds this car through its CalculateSpeed component, not its name.
		GameObject car = Make("PoliceCar", null, true);
		CalculateSpeed police = car.AddComponent<CalculateSpeed>();
		police.RedLights = Make("RedLights", car, false);
		police.BlueLights = Make("BlueLights", car, false);
		police.HeadLight1 = Make("HeadLight1", car, true);
		police.HeadLight2 = Make("HeadLight2", car, false);
		Make("Terrain", null, true);
		Make("Mesh1", null, true);
	}

	//a bike with its engine sound and the Body that collects rings
	static GameObject Bike (string name, bool active) {
		// Body must stay the first child, because Host.Collect takes the ring trigger's collider
		// from child 0.
		GameObject bike = Make(name, null, active);
		bike.AddComponent<AudioSource>();
		Make("Body", bike, true).AddComponent<Collider>();
		return bike;
	}

	/// <summary>
	/// Position defaults to the zero vector and is a world value: parenting does not move the
	/// object, it only makes activeInHierarchy depend on the parent.
	/// </summary>
	static GameObject Make (string name, GameObject parent, bool active, Vector3 position = new Vector3()) {
		GameObject made = new GameObject(name);
		if (parent != null)
			made.transform.parent = parent.transform;
		made.transform.position = position;
		made.SetActive(active);
		return made;
	}

	//a panel sized to the screen
	static GameObject Panel (string name, GameObject parent, bool active) {
		GameObject panel = Make(name, parent, active);
		panel.AddComponent<RectTransform>().sizeDelta = new Vector2(800, 480);
		return panel;
	}

	static Text Label (string name, GameObject parent, string text) {
		Text label = Make(name, parent, true).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Button Button (string name, GameObject parent, bool active, Action<Button> click) {
		Button button = Make(name, parent, active).AddComponent<Button>();
		// The closure captures the button so the handler receives it; entries are keyed by object,
		// so buttons sharing a name each keep their own.
		Clicks[button.gameObject] = () => click(button);
		return button;
	}
}
