// Host: plays Unity's part: the scenes, the frames, the player's commands, what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static driver that rebuilds a scene's objects by hand on each load, steps the engine one frame
/// of 1/30 s at a time, turns one text command into input or a message, and reports what is shown;
/// its static fields point into the current scene.
/// </summary>
public static class Host {
	public static MenuUserInterface menu;
	public static GameObject car, obstacle, finish, mapCamera;

	/// <summary>
	/// Creates a named object with the given active flag and parents its transform to the parent's,
	/// or to none when parent is null.
	/// </summary>
	static GameObject Make (string name, bool active = true, GameObject parent = null) {
		var o = new GameObject (name);
		o.SetActive (active);
		o.transform.parent = parent?.transform;
		return o;
	}

	public static void Load (string scene) {
		// Clearing first drops the old scene's objects and pending timers; nulling the fields
		// makes the click, level, finish and crash commands fail their guards until a scene sets
		// them again.
		Engine.Clear ();
		(menu, car, obstacle, finish, mapCamera) = (null, null, null, null, null);
		// Any name other than "Menu" builds the gameplay scene.
		if (scene == "Menu") {
			menu = Make ("MenuUserInterface").AddComponent<MenuUserInterface> ();
			menu.MenuPanel = Make ("MenuPanel");
			menu.mainMenu = menu.MenuPanel.AddComponent<Animator> ();
			menu.ShowRoom = Make ("ShowRoom", false);
			menu.ShowroomPanel = Make ("ShowroomPanel", false);
			menu.LevelsPanel = Make ("LevelsPanel", false);
			menu.ExitPanel = Make ("ExitPanel", false);
			menu.Loading = Make ("Loading", false);
			// Fifteen level buttons, children of LevelsPanel, all created locked, so the unlocked
			// count in the report shows only what the menu's own code enabled.
			menu.LevelsToiteract = Enumerable.Range (1, 15).Select (i => Make ("Level" + i, true, menu.LevelsPanel).AddComponent<Button> ()).ToList ();
			menu.LevelsToiteract.ForEach (b => b.interactable = false);
			menu.Play = Make ("Play", true, menu.ShowroomPanel);
			menu.Lock = Make ("Lock", true, menu.ShowroomPanel);
			menu.LevelNeededTounlock = menu.Lock.AddComponent<Text> ();
			menu.cam = Make ("Camera");
			GameObject Car (int i) {
				var car = Make ("Car" + i, true, menu.ShowRoom);
				(car.transform.position, car.transform.rotation) = (new Vector3 (10 * i, 0, 5), Quaternion.Euler (new Vector3 (0, 60 * i, 0)));
				return car;
			}
			(menu.car1, menu.car2, menu.car3, menu.car4, menu.car5, menu.car6) = (Car (1), Car (2), Car (3), Car (4), Car (5), Car (6));
			menu.MusicOn = Make ("MusicOn", true, menu.MenuPanel);
			menu.MusicOff = Make ("MusicOff", true, menu.MenuPanel);
		} else {
			var scripts = Make ("Scripts");
			var design = scripts.AddComponent<GameDesign> ();
			design.HUD = Make ("HUD");
			design.GameFailPanel = Make ("GameFailPanel", false);
			design.GameCompletePanel = Make ("GameCompletePanel", false);
			car = new GameObject ("Car") { layer = 2 };
			var rules = car.AddComponent<Obstacles> ();
			rules.Scripts = scripts;
			rules.materialToAssign = new Material { name = "Warning" };
			car.AddComponent<RCCCarControllerV2> ();
			obstacle = new GameObject ("Obstacle") { tag = "obstacle" };
			obstacle.AddComponent<Renderer> ().material = new Material { name = "Cone" };
			obstacle.AddComponent<Animator> ();
			finish = new GameObject ("Finish") { tag = "finish" };
			finish.AddComponent<Collider> ();
			mapCamera = Make ("MapCamera");
			var camera = mapCamera.AddComponent<Camera> ();
			(camera.orthographicSize, camera.pixelWidth, camera.pixelHeight) = (10, 800, 480);
			mapCamera.AddComponent<TouchCamera> ();
			Make ("StartAppBackPlugin").AddComponent<StartAppBackPlugin> ();
		}
		// One frame right away so each new script's Start has run before the first command or
		// report.
		Engine.Frame (1 / 30f);
	}

	/// <summary>
	/// A scene requested during the frame is loaded only after the frame ends, so no script runs
	/// while the scene is rebuilt.
	/// </summary>
	static void Frame () {
		Engine.Frame (1 / 30f);
		if (Engine.sceneToLoad != null) Load (Engine.sceneToLoad);
	}

	public static string Do (string line) {
		var w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// Arguments are parsed with the invariant culture; any word that is not a number becomes
		// NaN, which makes numbers false, while no arguments at all leaves it true.
		var n = w.Skip (1).Select (s => float.TryParse (s, CultureInfo.InvariantCulture, out var f) ? f : float.NaN).ToArray ();
		bool numbers = n.All (float.IsFinite);
		// A command that fails its guard falls to default and returns before any frame is run.
		switch (w.FirstOrDefault ()) {
		case "click" when menu != null && w.Length == 2: menu.MenuUI (w[1]); break;
		case "level" when menu != null && w.Length == 2 && int.TryParse (w[1], out var level): menu.LevelToSelect (level); break;
		// The key is down for this frame; Engine.Frame then moves it to up, so the frame run after
		// the switch sees it released.
		case "key" when line.Trim () == "key Escape": Input.down = KeyCode.Escape; Frame (); break;
		case "touch" when numbers && n.Length <= 4 && n.Length % 2 == 0:
			// Each pair of numbers is one finger, at most two; a bare "touch" gives zero numbers
			// and lifts every finger, and the touches stay in place across frames until the next
			// touch command.
			Input.touches = Enumerable.Range (0, n.Length / 2).Select (i => new Touch { position = new Vector2 (n[2 * i], n[2 * i + 1]) }).ToArray ();
			break;
		// Sends the messages straight to the car's scripts, with the finish collider or a
		// collision naming the obstacle, instead of simulating physics.
		case "finish" when car != null: car.SendMessage ("OnTriggerEnter", finish.GetComponent<Collider> ()); break;
		case "crash" when car != null: car.SendMessage ("OnCollisionEnter", new Collision { gameObject = obstacle }); break;
		case "wait" when numbers && n.Length == 1 && n[0] >= 0:
			// Runs round(s * 30) - 1 frames here plus the one after the switch; "wait 1" gives 29
			// + 1 = 30 frames, one second, and "wait 0" still runs one.
			for (int i = 1; i < Math.Round (n[0] * 30); i++) Frame ();
			break;
		// Only records the scene name; Frame loads it once the frame after the switch ends.
		case "load" when w.Length == 2 && (w[1] == "Menu" || w[1] == "GamePlay"): SceneManager.LoadSceneAsync (w[1]); break;
		default: return "wrong command: " + line;
		}
		Frame ();
		return State ();
	}

	/// <summary>
	/// An object counts as shown only if it and every ancestor are active; the null parent above
	/// the root ends the recursion.
	/// </summary>
	static bool Shown (Transform t) => t == null || t.gameObject.activeSelf && Shown (t.parent);

	public static string State () {
		var shown = "active: " + string.Join (" ", Engine.objects.Where (o => Shown (o.transform)).Select (o => o.name));
		// With no menu, the gameplay report reads obstacle, car and mapCamera, which every
		// non-menu load creates.
		if (menu != null)
			return $"{shown}\nmenu: car {MenuUserInterface.CarSelected}, lock \"{menu.LevelNeededTounlock.text}\", camera {menu.cam.transform.position}, levels {PlayerPrefs.GetInt ("levels")}, unlocked {menu.LevelsToiteract.Count (b => b.interactable)}, audio {(AudioListener.pause ? "off" : "on")}";
		return $"{shown}\ngame: level {MenuUserInterface.Level}, obstacle {obstacle.GetComponent<Renderer> ().material.name}, mass {(obstacle.TryGetComponent (out Rigidbody body) ? body.mass.ToString () : "none")}, animator on {obstacle.GetComponent<Animator> ().enabled}, car stopped {car.GetComponent<RCCCarControllerV2> ().stopped}, levels {PlayerPrefs.GetInt ("levels")}, map camera {mapCamera.transform.position} size {mapCamera.GetComponent<Camera> ().orthographicSize}";
	}

	static void Main () {
		bool quit = false;
		// The flag ends the loop after the output of the command that quit has been printed.
		Application.quitting += () => { quit = true; Console.WriteLine ("the game quits"); };
		Load ("Menu");
		Console.WriteLine (State ());
		for (string line; !quit && (line = Console.ReadLine ()) != null;)
			Console.WriteLine (Do (line));
	}
}
