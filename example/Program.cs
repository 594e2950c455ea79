// Plays Unity's part for the game's scripts; no part of the game. It holds the build list, builds
// each scene's objects as the editor's scenes hold them (names as the scripts check them), wires them
// as the Inspector does, and turns typed commands into clicks, holds, slides, keys and frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Start resets the engine but not the downs and ups maps below; Build clears those on every scene
/// load, so they never outlive their scene.
/// </summary>
public static class Program {

	/// <summary>
	/// Press and release handlers by object name, looked up by the down and up commands; only held
	/// buttons and the throttle slider register here.
	/// </summary>
	static Dictionary<string, Action> downs = new Dictionary<string, Action> (), ups = new Dictionary<string, Action> ();

	public static void Main (string[] args) {
		// The first argument names the opening scene, MainMenu when none is given.
		Start (args.Length > 0 ? args[0] : "MainMenu");
		string line;
		// Commands are read until input ends or Run reports that the game has asked to exit.
		while ((line = Console.ReadLine ()) != null && Run (line)) { }
		// Preferences reach the file only here, after the loop, whether it ended by quit, by the
		// exit call or by end of input.
		PlayerPrefs.Save ();
	}

	public static void Start (string scene) {
		Engine.Reset ();
		// Scene indices follow this order: MainMenu 0, LevelSelection 1, Loading 2, Level 1 to
		// Level 9 at 3 to 11, Sea 12.
		SceneManager.scenes = new[] { "MainMenu", "LevelSelection", "Loading" }.Concat (Enumerable.Range (1, 9).Select (n => "Level " + n)).Append ("Sea").ToArray ();
		SceneManager.build = Build;
		Application.LoadLevel (scene);
		// LoadLevel only marks the scene as pending; EndOfFrame builds it and sends Awake and
		// Start, so the scene is ready before Start returns.
		Engine.EndOfFrame ();
	}

	/// <summary>Carries out one typed command; false once the game has ended.</summary>
	public static bool Run (string line) {
		// Example: "slide raceSlider 0.5" splits into slide, raceSlider and 0.5; a double space
		// gives an empty word.
		string[] words = line.Trim ().Split (' ');
		// The second word is looked up for every command, key Escape included, but only the four
		// object commands use it.
		GameObject target = words.Length > 1 ? Find (words[1]) : null;
		// A button under an inactive dialog is inactive through its parent, so its clicks, presses
		// and slides are dropped.
		bool usable = target != null && target.activeInHierarchy;
		// This check comes first so the branches below can use target without a null test.
		if (target == null && "click down up slide".Split (' ').Contains (words[0])) Console.WriteLine ("nothing is named " + words.ElementAtOrDefault (1));
		else if (words[0] == "click") {
			// The target is selected before onClick runs, so listeners can read which object was
			// pressed from currentSelectedGameObject; it is selected even when the click is then
			// dropped.
			EventSystem.current.currentSelectedGameObject = target;
			Button button = target.GetComponent<Button> ();
			if (usable && button != null && button.interactable) button.onClick.Invoke ();
		} else if (words[0] == "down" || words[0] == "up") {
			// Names without a registered handler give null from GetValueOrDefault, so nothing
			// runs.
			if (usable) (words[0] == "down" ? downs : ups).GetValueOrDefault (words[1])?.Invoke ();
		} else if (words[0] == "slide") {
			Slider slider = target.GetComponent<Slider> ();
			// The invariant culture means the value is written with a dot, as 0.5, whatever the
			// machine's locale.
			if (usable && slider.interactable) slider.value = float.Parse (words[2], CultureInfo.InvariantCulture);
		} else if (words[0] == "key") {
			// The key counts as pressed for exactly one 0.02 s frame, because Frame clears the
			// keys at its end.
			Engine.Press (Enum.Parse<KeyCode> (words[1]));
			Engine.Frame (0.02f);
		} else if (words[0] == "wait") {
			// Time passes in 0.02 s frames, 50 per second: wait 1.5 runs 75 frames, while wait
			// 0.01 gives 0.5, which rounds to even, so no frame runs.
			for (int i = (int)Math.Round (float.Parse (words[1], CultureInfo.InvariantCulture) * 50); i > 0; i--) Engine.Frame (0.02f);
		} else if (words[0] == "show") Show ();
		else if (words[0] == "quit") return false;
		else if (words[0] != "") Console.WriteLine ("commands: click NAME, down NAME, up NAME, slide NAME VALUE, key Escape, wait SECONDS, show, quit");
		// Every command ends its frame, so a load that a click asked for is done before the next
		// command or test check.
		Engine.EndOfFrame ();
		// Platform.calls is cleared only by Start, so once the exit call is recorded every later
		// Run also returns false.
		return !Platform.calls.Contains ("com.unity.www.MainActivity.exit()");
	}

	/// <summary>
	/// Names match exactly, and the object created first wins; prefabs are out of the list, so Find
	/// never sees them, though their copies are in it under a name with (Clone).
	/// </summary>
	public static GameObject Find (string name) => Engine.objects.FirstOrDefault (o => o.name == name);

	/// <summary>What the screen shows: each active object with its text, button state, slider value,
	/// sound or animation, and place; the hidden dialogs; the volume and the time scale.</summary>
	static void Show () {
		// loadedLevel indexes the build list that Start filled.
		Console.WriteLine ("scene " + SceneManager.scenes[Application.loadedLevel]);
		foreach (GameObject o in Engine.objects) {
			if (!o.activeInHierarchy) {
				// Of the inactive objects only dialogs are printed, so a closed dialog is still
				// visible in the listing.
				if (o.name.EndsWith ("Dialog")) Console.WriteLine (o.name + ": hidden");
				continue;
			}
			string line = o.name + (o.name.EndsWith ("Dialog") ? ": shown" : "");
			Text text = o.GetComponent<Text> ();
			Selectable selectable = o.GetComponent<Selectable> ();
			// The first kind that fits decides the detail: text, slider value, button state with
			// sprite, a collider's place and facing, then any place off the origin.
			if (text != null) line += ": " + text.text;
			else if (selectable is Slider slider) line += " = " + slider.value.ToString (CultureInfo.InvariantCulture);
			else if (selectable != null) line += (selectable.interactable ? " (interactable" : " (not interactable") + (selectable.image.sprite != null ? ", " + selectable.image.sprite.name : "") + ")";
			else if (o.GetComponent<Collider> () != null) line += " at " + o.transform.position + " facing " + o.transform.localRotation * Vector3.forward;
			else if (Vector3.Distance (o.transform.position, new Vector3 ()) > 0) line += " at " + o.transform.position;
			// The ?. with == true turns a missing component into false.
			if (o.GetComponent<AudioSource> ()?.isPlaying == true || o.GetComponent<Animation> ()?.isPlaying == true) line += ", playing";
			Console.WriteLine (line);
		}
		Console.WriteLine ("volume " + AudioListener.volume + ", timeScale " + Time.timeScale);
	}

	/// <summary>
	/// EndOfFrame calls this after clearing the old objects; creation order counts, since Find,
	/// Wire and FindGameObjectWithTag take the first match and behaviours wake in list order.
	/// </summary>
	static void Build (string scene) {
		downs.Clear ();
		ups.Clear ();
		// AdManager is created first in every scene, so its Awake and Start run before any other
		// script's.
		Add<AdManager> ("AdManager");
		if (scene == "MainMenu") {
			MainMenu menu = Add<MainMenu> ("MainMenu");
			// All three menu buttons share one handler.
			foreach (string name in new[] { "btnPlay", "btnMore", "btnExit" }) Btn (name, menu.ButonClicked);
		} else if (scene == "LevelSelection") {
			LevelSelectionScript selection = Add<LevelSelectionScript> ("LevelSelection");
			selection.lockLevel = new Sprite { name = "lockLevel" };
			selection.unlockLevel = new Sprite { name = "unlockLevel" };
			// Button n is named btn plus n, so btn1 to btn9 fill buttons[0] to buttons[8].
			selection.buttons = Enumerable.Range (1, 9).Select (n => Btn ("btn" + n, selection.LevelButtonClicked)).ToArray ();
			// Every button starts with the unlock sprite; the selection script's Start runs after
			// Build and can replace it.
			foreach (Button button in selection.buttons) button.image.sprite = selection.unlockLevel;
		} else if (scene == "Loading") Add<LoadingScript> ("Loading");
		else if (scene.StartsWith ("Level ")) BuildLevel ();
		else if (scene == "Sea") BuildSea ();
	}

	/// <summary>The car, named Player, starts above the water; one stone point lies ahead of it and one
	/// behind; the stone and the scenery are prefabs.</summary>
	static void BuildSea () {
		GameObject gui = Obj ("gameGUI"), car = Obj ("Player", y: 8);
		// The car's box is solid while the stone's and water's are triggers, so their scripts get
		// the trigger messages, with the car's collider as the argument.
		Box (car, 2, 2, 4, false);
		GameController game = Add<AudioSource> ("GameController").gameObject.AddComponent<GameController> ();
		game.car = game.player = car;
		// These objects exist for Wire to find by field name, and they start inactive.
		foreach (string name in "farwardParticle upParticle downParticle rigthParticle leftParticle".Split (' ')) Hidden (name);
		game.tires = Enumerable.Range (1, 4).Select (n => Obj ("tire" + n).transform).ToArray ();
		game.fishes = Enumerable.Range (1, 5).Select (n => Hidden ("fish" + n)).ToArray ();
		game.seaPrefeb = new[] { Prefab ("seaweed"), Prefab ("coral") };
		// Stone spawn points lie 100 ahead of and 100 behind the car along z.
		game.stonePoints = new[] { Obj ("stonePointFront", z: 100), Obj ("stonePointBack", z: -100) };
		Obj ("fpsObj");
		// The prefab carries its trigger box and StoneScript, so each copy made by Instantiate
		// carries both, with Awake and Start still to come.
		game.stoneObj = Prefab ("Stone");
		Box (game.stoneObj, 4, 4, 4, true);
		game.stoneObj.AddComponent<StoneScript> ();
		Add<Image> ("soundImage");
		game.soundOn = new Sprite { name = "soundOn" };
		game.soundOff = new Sprite { name = "soundOff" };
		game.buttonClick = new AudioClip { name = "buttonClick" };
		game.boostLoop = new AudioClip { name = "boostLoop" };
		// Held buttons get no click handler; their press and release run only through the down and
		// up commands.
		Held ("btnForward", game.farwadBtnScriptDown, game.farwadBtnScriptUp, gui);
		Held ("btnBack", game.backBtnScriptDown, game.backBtnScriptUp, gui);
		Held ("btnLeft", game.leftBtnScriptDown, game.leftBtnScriptUp, gui);
		Held ("btnRight", game.rightBtnScriptDown, game.rigthBtnScriptUp, gui);
		Held ("btnUp", game.upBtnScriptDown, game.upBtnScriptUp, gui);
		Held ("btnDown", game.downBtnScriptDown, game.downBtnScriptUp, gui);
		Btn ("btnPause", game.pauseBtnScript, gui);
		Btn ("btnSound", game.soundBtnScript, gui);
		// The dialogs start inactive, which keeps the buttons parented to them unusable until a
		// dialog is shown.
		GameObject pause = Hidden ("pauseDialog"), failed = Hidden ("failedDialog");
		Hidden ("compDialog");
		Btn ("btnResume", game.resumeBtnScript, pause);
		Btn ("btnReplay", game.replayBtnScript, pause);
		Btn ("btnHome", game.homeBtnScript, pause);
		Btn ("btnFailedReplay", game.replayBtnScript, failed);
		Btn ("btnFailedHome", game.homeBtnScript, failed);
		// Wire comes after every named object exists, and it keeps fields already set above, such
		// as car and tires.
		Wire (game);
		GameObject water = Obj ("water", y: 5);
		// The water's box spans y 4.5 to 5.5 and the car's spans 7 to 9, so the splash trigger
		// fires only once the car has dropped about 1.5.
		Box (water, 1000, 1, 1000, true);
		water.AddComponent<AudioSource> ();
		SplashSound splash = water.AddComponent<SplashSound> ();
		splash.car = car;
		splash.splashParticle = Obj ("splashParticle", 3, 5, 2);
		// The countdown is handed the failed dialog directly rather than through Wire.
		Add<Text> ("countDownTime").gameObject.AddComponent<CountDownTimer> ().failedDialog = failed;
	}

	/// <summary>The train, tagged Main Player, runs along -z; the two station planks lie ahead of it, a
	/// block length apart, and the road generator lays them again ahead.</summary>
	static void BuildLevel () {
		GameObject train = Obj ("Train");
		train.tag = "Main Player";
		Box (train, 4, 4, 10, false);
		TrainController controller = train.AddComponent<TrainController> ();
		controller.speed = 100;
		Slider throttle = Add<Slider> ("raceSlider");
		// The throttle listener drops the value it is given; down raceSlider and up raceSlider
		// stand for touching and releasing the throttle, apart from slide, which only sets its
		// value.
		throttle.onValueChanged.AddListener (value => controller.ChangeSliders ());
		downs["raceSlider"] = controller.SliderDown;
		ups["raceSlider"] = controller.SliderUp;
		Add<Slider> ("brakeSlider").onValueChanged.AddListener (controller.BrakeSliderChange);
		AudioSource horn = Add<AudioSource> ("horn");
		Btn ("btnHorn", () => controller.TrainHorn (horn));
		Btn ("btnWiper", controller.PlayWiper);
		// No click handler is given here; each plank adds its OpenCloseDoor below, so one click
		// reaches plank 1, then plank 2.
		Button door = Btn ("btnOpenCloseDoor", null);
		foreach (string name in "txtSliderValue txtTotalCoveredDistance txtLevelName countDownTime txtTargetCoveredStations txtCoveredStations txtEarnedCoins txtStatioNumber txtNextStaitonDistance txtNextStation txtPassedStation txtWarning txtOpenCloseDoor".Split (' ')) Add<Text> (name);
		Obj ("startingPoint");
		Add<Animation> ("anim1");
		Add<Animation> ("anim2");
		GameObject completed = Hidden ("completedDialog"), failed = Hidden ("failedDialog");
		Hidden ("PauseDialog");
		Btn ("btnNext", controller.NextLevel, completed);
		Btn ("btnBack", controller.Back, completed);
		Btn ("btnReplay", controller.Replay, completed);
		Btn ("btnFailedBack", controller.Back, failed);
		Btn ("btnFailedReplay", controller.Replay, failed);
		// The controller is wired before the planks exist; each plank is wired on its own after
		// its fields are set, and Wire keeps those fields.
		Wire (controller);
		// Plank 2 is laid first, so while both are on, plank 1 updates last and its distance shows.
		GameObject second = Obj ("destinationPlank2", z: -500);
		// The planks sit at z -250 and -500, one block length of 250 apart.
		GameObject[] planks = { Obj ("destinationPlank1", z: -250), second };
		foreach (GameObject plank in planks) {
			// Overlap along z needs a gap under (40 + 10) / 2 = 25, so the train, which starts at
			// z 0, enters plank 1 once its z drops below -225.
			Box (plank, 10, 10, 40, true);
			DestinationPointScript station = plank.AddComponent<DestinationPointScript> ();
			station.sliderRace = throttle;
			station.stationOne = planks[0];
			station.stationTwo = planks[1];
			door.onClick.AddListener (station.OpenCloseDoor);
			Wire (station);
		}
		RoadGenerator road = Add<RoadGenerator> ("RoadGenerator");
		road.roadBlocks = planks;
		// Example: with the train at z -510, plank 1 at -250 is 260 behind, more than 250, so it
		// moves 2 × 250 to -750.
		road.blockLength = 250;
	}

	/// <summary>
	/// The GameObject constructor adds every object to the scene list, active; parent only links
	/// activity, not position.
	/// </summary>
	static GameObject Obj (string name, float x = 0, float y = 0, float z = 0, GameObject parent = null) {
		GameObject o = new GameObject (name);
		o.transform.position = new Vector3 (x, y, z);
		o.transform.parent = parent?.transform;
		return o;
	}

	static T Add<T> (string name, GameObject parent = null) where T : Component, new () => Obj (name, parent: parent).AddComponent<T> ();

	/// <summary>
	/// Every button gets an Image, so Show and the scripts always find a sprite slot; a null click
	/// adds nothing to onClick.
	/// </summary>
	static Button Btn (string name, Action click, GameObject parent = null) {
		Button button = Add<Button> (name, parent);
		button.gameObject.AddComponent<Image> ();
		button.onClick.AddListener (click);
		return button;
	}

	static void Box (GameObject o, float x, float y, float z, bool trigger) {
		Collider box = o.AddComponent<Collider> ();
		box.size = new Vector3 (x, y, z);
		box.isTrigger = trigger;
	}

	static GameObject Hidden (string name) {
		GameObject hidden = Obj (name);
		hidden.SetActive (false);
		return hidden;
	}

	/// <summary>A prefab lives outside the scene; only its copies take part.</summary>
	static GameObject Prefab (string name) {
		GameObject prefab = Obj (name);
		// Instantiate still copies it, and the copy joins the scene list.
		Engine.objects.Remove (prefab);
		return prefab;
	}

	static void Held (string name, Action down, Action up, GameObject parent) {
		// The button is parented to the GUI object, so it is hidden along with it.
		Btn (name, null, parent);
		downs[name] = down;
		ups[name] = up;
	}

	/// <summary>Fills each public field that is still empty from the scene object of its name, as the Inspector does.</summary>
	static void Wire (object script) {
		// GetFields with no flags returns only public fields, so private fields are never filled.
		foreach (FieldInfo field in script.GetType ().GetFields ()) {
			GameObject o = Find (field.Name);
			// A field already set is kept; a GameObject field takes the object, any other field
			// takes that object's first component of the field's type, for example soundImage
			// taking the Image added on soundImage.
			if (o != null && field.GetValue (script) == null) field.SetValue (script, field.FieldType == typeof (GameObject) ? o : o.GetComponent (field.FieldType));
		}
	}
}
