// The start: does the engine's part and no more. It builds the three scenes in code (a named empty
// object stands where a model, button or panel would be), loads one and hands the player's typed
// commands to the scripts, one a line, until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using LunarCatsStudio.SuperCombiner;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {

	/// <summary>
	/// One frame is 0.02 game seconds, which is 50 frames a second, so every wait is counted in
	/// whole frames of this length.
	/// </summary>
	const float FrameTime = 0.02f;

	/// <summary>
	/// Registers the builders of build indices 0, 1 and 2. The static constructor runs before Main
	/// or before a test's first call to Load, so a scene is always registered before it is loaded.
	/// </summary>
	static Program ()
	{
		SceneManager.scenes [0] = MenuScene;
		SceneManager.scenes [1] = GameScene;
		SceneManager.scenes [2] = SampleScene;
	}

	public static void Main (string[] args)
	{
		// The optional first argument picks the starting scene. A non-number throws here, before
		// the loop that catches errors.
		Load (args.Length > 0 ? int.Parse (args [0]) : 0);
		string line;
		// Application.Quit clears Engine.running, so the loop stops after the command that quit,
		// before reading another line.
		while (Engine.running && (line = Console.ReadLine ()) != null) {
			try {
				Command (line);
			} catch (Exception e) {
				// A command that fails reports it and the loop goes on. Failures include a missing
				// word, a bad number, or no object with that name.
				Console.WriteLine ("Cannot do \"" + line + "\": " + e.Message);
			}
		}
	}

	// The scene is built at the end of the first frame and started in the second.
	public static void Load (int index)
	{
		// LoadScene only records the index. The first Wait builds the scene in EndFrame, and the
		// second runs Awake, Start and one Update, so Load returns with every script started.
		SceneManager.LoadScene (index);
		Wait (0);
		Wait (0);
	}

	public static void Command (string line)
	{
		// Extra spaces are dropped and a blank line does nothing.
		string[] word = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (word.Length == 0)
			return;
		switch (word [0]) {
		case "click":
			// Takes the first enabled script on an active object that itself declares a public
			// instance method of that name. DeclaredOnly keeps out inherited members such as
			// Invoke. Any further words are parsed as int arguments, so "click Levelbtn 1" calls
			// Levelbtn(1).
			MonoBehaviour button = Engine.Scripts ().FirstOrDefault (s => s.GetType ().GetMethod (word [1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null);
			if (button == null)
				Console.WriteLine ("No button calls " + word [1]);
			else
				button.GetType ().GetMethod (word [1]).Invoke (button, word.Skip (2).Select (w => (object)int.Parse (w)).ToArray ());
			break;
		case "key":
			// The pressed key lasts one frame, because Frame clears Input.down at its end. That
			// frame is the Wait(0) after the switch.
			Engine.Press (Enum.Parse<KeyCode> (word [1]));
			break;
		case "wait":
			// The invariant culture makes "2.1" parse the same in every locale. The return skips
			// the extra frame at the end.
			Wait (float.Parse (word [1], CultureInfo.InvariantCulture));
			return;
		case "enter":
			// With two names, the second object is the one entering. Otherwise it is the first
			// active object tagged Player. Its Collider goes to OnTriggerEnter on every script of
			// the first-named object.
			GameObject other = word.Length > 2 ? GameObject.Find (word [2]) : Engine.Objects ().First (o => o.tag == "Player");
			Engine.TriggerEnter (GameObject.Find (word [1]), other.GetComponent<Collider> ());
			break;
		case "set":
			// "set GameController.Enemycount 4" splits into the class name and the public field
			// name.
			string[] part = word [1].Split ('.');
			MonoBehaviour script = Engine.Scripts ().First (s => s.GetType ().Name == part [0]);
			FieldInfo field = script.GetType ().GetField (part [1]);
			// Convert.ChangeType turns "4" into an int or "true" into a bool, according to the
			// field's type.
			field.SetValue (script, Convert.ChangeType (word [2], field.FieldType, CultureInfo.InvariantCulture));
			break;
		case "video":
			// Ends the rewarded video now showing with the named result, for example "video
			// Finished".
			Advertisement.End (Enum.Parse<ShowResult> (word [1]));
			break;
		case "gui":
			// Everything after "gui", spaces included, is the label of the button that counts as
			// clicked. Each script's OnGUI runs once, and no frame follows.
			Engine.DrawGUI (line.Substring (3).Trim ());
			return;
		case "show":
			Show ();
			return;
		default:
			Console.WriteLine ("Unknown command " + word [0]);
			return;
		}
		// Click, key, enter, set and video are followed by one frame, so that Update, due timers
		// and any scene load happen before the next command.
		Wait (0);
	}

	// Runs frames of a fixed length for that many seconds, at least one.
	static void Wait (float seconds)
	{
		// The time is rounded to whole frames, with at least one. For example, 2.1 / 0.02 gives
		// 105 frames, and 0 or 0.001 still gives one frame.
		for (int i = 0; i < Math.Max (1, (int)Math.Round (seconds / FrameTime)); i++)
			Engine.Frame (FrameTime);
	}

	static void Show ()
	{
		// Lists active objects parent first. Position, rotation and scale are printed only when
		// they differ from zero, zero and one by more than 0.001.
		foreach (GameObject obj in Engine.Objects ()) {
			string line = obj.name;
			Transform t = obj.transform;
			if (t.position.magnitude > 0.001f)
				line += " position " + t.position;
			if (t.rotation.eulerAngles.magnitude > 0.001f)
				line += " rotation " + t.rotation.eulerAngles;
			if ((t.localScale - Vector3.one).magnitude > 0.001f)
				line += " scale " + t.localScale;
			Text text = obj.GetComponent<Text> ();
			if (text != null)
				line += " \"" + text.text + "\"";
			Console.WriteLine (line);
		}
	}

	static GameObject Make (string name, GameObject parent = null, bool active = true)
	{
		// A null parent makes the object a root of the scene.
		return new GameObject (name, parent == null ? null : parent.transform, active);
	}

	static GameObject[] Make (int count, Func<int, GameObject> make)
	{
		// The builder receives each index from 0 to count - 1, in order.
		return Enumerable.Range (0, count).Select (make).ToArray ();
	}

	static Text MakeText (string name, GameObject parent, bool active = true)
	{
		return Make (name, parent, active).AddComponent<Text> ();
	}

	static void MenuScene ()
	{
		GameObject camera = Make ("Camera");
		camera.AddComponent<AudioListener> ();
		// The six panels are created in this order, and only MainPanel (index 0) starts active.
		GameObject[] panels = Make (6, i => Make (new[] { "MainPanel", "VehiclePanel", "LevelPanel", "LoadingPanel", "ExitPanel", "SettingPanel" } [i], null, i == 0));
		GameObject[] pages = Make (3, i => Make ("LevelPage" + i, panels [2], false));
		Mainmenu menu = Make ("Mainmenu").AddComponent<Mainmenu> ();
		menu.Cams = new[] { camera, Make ("ShowroomCamera", null, false) };
		menu.Panels = panels;
		menu.Vehicle = Make (3, i => Make ("Vehicle" + i, panels [1], false));
		menu.vehicleprice = new[] { 0, 500, 1500 };
		menu.Levels = pages;
		// Fifteen level buttons, five to a page: i / 5 puts Level7 on LevelPage1. Each button has
		// a Lock child with the same number.
		menu.levelobj = Make (15, i => {
			GameObject button = Make ("Level" + i, pages [i / 5]);
			button.AddComponent<Button> ();
			Make ("Lock" + i, button);
			return button;
		});
		// Buybtn[0] is Selectbtn. Buybtn[1] carries the Price text.
		menu.Buybtn = new[] { Make ("Selectbtn", panels [1]), Make ("Buybtn", panels [1]) };
		menu.vehiclepricetxt = MakeText ("Price", menu.Buybtn [1]);
		menu.Errortext = Make ("Errortext", panels [1], false);
		menu.onoff = new[] { new Sprite { name = "SoundOn" }, new Sprite { name = "SoundOff" } };
		menu.Soundbtn = Make ("Soundbtn", panels [5]);
		menu.Soundbtn.AddComponent<Image> ();
		menu.Musicobj = Make ("Music");
		menu.Soundobj = Make ("Click").AddComponent<AudioSource> ();
		menu.ScoreText = MakeText ("Score", panels [0]);
		menu.Title = Make ("Title", panels [0]);
		// Title starts at y 8, and Titlepos stands at y 3. MenuTests expects the Title at y 3
		// after 1.8 seconds.
		menu.Title.transform.position = new Vector3 (0, 8, 0);
		menu.Titlepos = Make ("Titlepos", panels [0]);
		menu.Titlepos.transform.position = new Vector3 (0, 3, 0);
		menu.Playbtn = Make ("Playbtn", panels [0]);
		menu.Playbtn.transform.position = new Vector3 (0, -8, 0);
		menu.Playbtnpos = Make ("Playbtnpos", panels [0]);
		menu.Playbtnpos.transform.position = new Vector3 (0, -2, 0);
		menu.Cashbtn = Make ("Cashbtn", panels [0]);
		menu.AccountName = "TankStudio";
		menu.PackageName = "com.tankstudio.tankbattle";
	}

	static void GameScene ()
	{
		GameController game = Make ("GameController").AddComponent<GameController> ();
		game.Controls = Make ("Controls", null, false);
		game.Controlsitems = Make (5, i => Make ("Controlsitem" + i, game.Controls));
		game.Controlsanim = Make (7, i => Make ("Controlsanim" + i, game.Controls, false));
		game.Panels = Make (4, i => Make (new[] { "GamePanel", "PausePanel", "CompletePanel", "FailPanel" } [i], null, false));
		// Fifteen inactive level roots. Only Level0 gets the two tutorial markers below.
		game.Levels = Make (15, i => Make ("Level" + i, null, false));
		for (int i = 1; i <= 2; i++) {
			GameObject marker = Make ("Destination" + i, game.Levels [0]);
			marker.tag = "Tutorialtri";
			marker.AddComponent<Destinationtrigger> ();
			marker.AddComponent<Collider> ();
		}
		game.LevelStartPos = Make (15, i => Make ("LevelStartPos" + i, game.Levels [i]));
		// Level i starts at x = 20 * i, so level 3 starts at x 60, the value GameTests checks for
		// the tank.
		for (int i = 0; i < 15; i++)
			game.LevelStartPos [i].transform.position = new Vector3 (20 * i, 0, 5);
		// Range(3, 15) gives 3 to 17, so level i lists i + 3 enemies. For example, level 1 lists
		// 4.
		game.Totalenemies = Enumerable.Range (3, 15).ToArray ();
		game.LevelsTime = Enumerable.Repeat (180, 15).ToArray ();
		// The tank templates sit under an inactive root, so they never appear in Engine.Objects or
		// run. Instantiate copies them as new active roots.
		GameObject prefabs = Make ("Prefabs", null, false);
		game.Vehicles = Make (3, i => Make ("Tank" + i, prefabs));
		foreach (GameObject vehicle in game.Vehicles) {
			vehicle.tag = "Player";
			vehicle.AddComponent<Collider> ();
		}
		game.Timetext = MakeText ("Time", game.Panels [0]);
		game.TutorialText = MakeText ("Tutorial", game.Panels [0], false);
		game.Scoretext = MakeText ("Reward", game.Panels [2]);
		game.EmemiesKilledtext = MakeText ("Killed", game.Panels [2]);
		game.TotalScoretext = MakeText ("TotalScore", game.Panels [2]);
		game.RewardedBtn = Make ("RewardedBtn", game.Panels [3], false);
		game.VideoErrorText = MakeText ("VideoError", game.Panels [3], false);
		game.TankinstanciatePos = new Vector3 (40, 0, 25);
		// LookRotation of (1, 0, 0) gives the angles (0, 90, 0), because asin(0) is 0° and
		// atan2(1, 0) is 90°.
		game.TankinstanciateRot = Quaternion.LookRotation (new Vector3 (1, 0, 0));
	}

	static void SampleScene ()
	{
		Make ("MoveSample").AddComponent<MoveSample> ();
		Make ("RotateSample").AddComponent<RotateSample> ();
		Make ("SampleInfo").AddComponent<SampleInfo> ();
		GameObject walker = Make ("Walker");
		walker.AddComponent<Rigidbody> ();
		SkinnedMeshMovements movements = walker.AddComponent<SkinnedMeshMovements> ();
		movements.waypoints = Make (3, i => Make ("Waypoint" + i)).Select (w => w.transform).ToArray ();
		movements.waypoints [0].position = new Vector3 (10, 0, 0);
		movements.waypoints [1].position = new Vector3 (0, 0, 10);
		movements.waypoints [2].position = new Vector3 (-10, 0, -10);
		GameObject[] meshes = Make (3, i => Make ("Mesh" + i));
		CombinedMeshModification combined = Make ("CombinedMesh").AddComponent<CombinedMeshModification> ();
		// The combined mesh records all three mesh ids. The remover is given only the first two.
		combined.instanceIds.AddRange (meshes.Select (m => m.GetInstanceID ()));
		RemoveMeshFromCombined remover = Make ("Remover").AddComponent<RemoveMeshFromCombined> ();
		remover.meshModifier = combined;
		remover.instanceID.AddRange (meshes.Take (2).Select (m => m.GetInstanceID ()));
	}
}
