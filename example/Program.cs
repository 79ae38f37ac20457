// The start: does the Unity player's part. It registers the two levels, builds each in code as its scene
// would (art and sound blank), loads "menu" and runs frames from input lines (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program {
	/// <summary>
	/// Set by Level each time level "1" is built, and read by Step and the tests.
	/// </summary>
	public static MotoController bike;
	public static gameManager manager;

	public static void Main () {
		Start();
		// Reads lines until standard input ends or a script calls Application.Quit, and prints one
		// status line for each input line.
		for (string line; !Application.quitting && (line = Console.ReadLine()) != null;) Console.WriteLine(Step(line));
		// Scores set during the run reach PlayerPrefs.txt only here, once the loop has ended.
		PlayerPrefs.Save();
	}

	public static void Start () {
		Application.quitting = false;
		// LoadLevel(name) looks the name up in this array, so "menu" is index 0 and "1" is index
		// 1.
		Application.levels = new (string, Action)[] { ("menu", Menu), ("1", Level) };
		Application.LoadLevel("menu");
		// Builds the menu at once, so its objects exist before the first frame; later LoadLevel
		// calls take effect only at the end of a frame.
		Engine.Load();
	}

	/// <summary>
	/// A line is a frame count followed by words held for all of those frames: a word without a
	/// comma is a key, and a word with commas is a touch x,y[,phase]. Example: "60 1200,80" runs 60
	/// frames with a stationary touch at pixel (1200, 80).
	/// </summary>
	public static string Step (string line) {
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Input.keys = new HashSet<string>(words.Skip(1).Where(w => !w.Contains(',')));
		Input.touches = words.Skip(1).Where(w => w.Contains(',')).Select(w => w.Split(',')).Select(f => new Touch {
			position = new Vector2(float.Parse(f[0]), float.Parse(f[1])),
			phase = f.Length > 2 ? Enum.Parse<TouchPhase>(f[2]) : TouchPhase.Stationary }).ToArray();
		// words[0] must be an int, so a blank line throws; the frames stop early once a script
		// quits.
		for (int i = int.Parse(words[0]); i > 0 && !Application.quitting; i--) Engine.Frame();
		if (Application.quitting) return "quit";
		var text = "frame " + Time.frameCount + ": scene " + Application.loadedLevelName;
		if (Application.loadedLevelName != "1") return text;
		var p = bike.transform.position;
		return text + $" x {p.x:0.00} z {p.z:0.00} speed {bike.speed:0.00} fov {bike.mainCamera.fieldOfView:0.0}"
			+ $" distance {manager.myLabel.text} best {manager.bestscore.text} sound {(bike.audio.isPlaying ? bike.audio.clip.name : "none")}"
			+ $" turn {bike.anim.values.GetValueOrDefault("turn")} loading {bike.loadingOB.active} crash {bike.crashedObj.active} nitro {bike.nitro.active}";
	}

	static GameObject Obj (string name, float x, float y, float z, float width = 1, float height = 1, float depth = 1) {
		var o = new GameObject(name);
		o.transform.position = new Vector3(x, y, z);
		o.transform.localScale = new Vector3(width, height, depth);
		return o;
	}

	// UI sits just in front of a UI camera at z -5000 that looks along +z; a button is a collider centred on its pixel.
	static GameObject Button (string name, float x, float y, float width, float height, float z = -4990) {
		// At the default z of -4990 the box lies 10 units ahead of the UI camera, inside its far
		// clip of 20.
		var o = Obj(name, x, y, z, width, height);
		o.AddComponent<Collider>();
		return o;
	}

	/// <summary>
	/// Anything given this object as parent is also left out of frames and raycasts, since those
	/// skip objects that are not activeInHierarchy.
	/// </summary>
	static GameObject Hidden (string name) {
		var o = new GameObject(name);
		o.SetActive(false);
		return o;
	}

	static Camera UICamera () {
		var camera = Obj("UI camera", 0, 0, -5000).AddComponent<Camera>();
		// The UI camera sees only z from just past -5000 to -4980, so it never counts as seeing
		// the road, cars or coins.
		camera.farClipPlane = 20;
		return camera;
	}

	static void Menu () {
		var menu = new GameObject("menu").AddComponent<menuscript>();
		menu.nguiCam = UICamera();
		menu.loading = Hidden("loading");
		Button("play", 640, 400, 300, 100);
		Button("quit", 640, 250, 300, 100);
	}

	// A touch area spanning position..position+scale, laid out on one screen half.
	static GameObject Half (string name, float xPosition) {
		var half = Button(name, 0, 0, 1, 1);
		half.collider.center = new Vector3(0.5f, 0.5f, 0);
		var layout = half.AddComponent<resizeRelative>();
		layout.widthModifier = 2;
		layout.xPosition = xPosition;
		return half;
	}

	static GameObject Car (string name, float x, float z) {
		var car = Obj(name, x, 0.5f, z, 2, 1, 4);
		car.AddComponent<Renderer>();
		car.AddComponent<Collider>();
		return car;
	}

	static AudioClip Clip (string name, float length) => new AudioClip { name = name, length = length };

	static void Level () {
		var rider = Obj("bike", 0, 0.5f, 0, 1, 1, 2);
		rider.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
		rider.AddComponent<Collider>();
		rider.AddComponent<AudioSource>();
		bike = rider.AddComponent<MotoController>();
		bike.anim = rider.AddComponent<Animator>();
		bike.soundfirst = Clip("engine start", 2);
		bike.soundsecond = Clip("engine", 1);
		bike.crashsound = Clip("crash", 1);
		bike.nguiCam = UICamera();
		bike.left = Half("left", 1);
		bike.right = Half("right", 2);
		// At z -4992 the nitro button is nearer the UI camera than the halves at -4990, so where
		// it overlaps a half, Raycast's nearest-centre ordering makes a touch hit nitro.
		bike.nitroq = Button("nitro", 1200, 80, 100, 100, -4992);
		bike.crashedObj = Hidden("crash panel");
		// Restart and exit sit under the hidden crash panel, so their colliders answer touches
		// only while the panel is shown.
		Button("restart", 540, 300, 150, 80).parent = bike.crashedObj;
		Button("exit", 740, 300, 150, 80).parent = bike.crashedObj;
		bike.counterLabel = new GameObject("counter");
		bike.counterBG = new GameObject("counterBG");
		bike.loadingOB = Hidden("loading");
		bike.nitro = Hidden("nitro flame");
		var camera = Obj("Main Camera", 0, 0.5f, -5);
		bike.mainCamera = camera.AddComponent<Camera>();
		var follow = camera.AddComponent<SCameraFollow>();
		follow.player = rider.transform;
		follow.smooth = 0.5f;
		bike.gameManager = new GameObject("gameManager");
		manager = bike.gameManager.AddComponent<gameManager>();
		manager.myLabel = bike.counterLabel.AddComponent<UILabel>();
		manager.newscore = new GameObject("newscore") { parent = bike.crashedObj }.AddComponent<UILabel>();
		manager.bestscore = new GameObject("bestscore") { parent = bike.crashedObj }.AddComponent<UILabel>();
		// Five coins at z 40, 50, 60, 70 and 80, all on the centre line x 0.
		for (int z = 40; z <= 80; z += 10) {
			var coin = Obj("coin", 0, 0.5f, z);
			coin.AddComponent<coin>();
			coin.AddComponent<AudioSource>().clip = Clip("coin", 1);
			coin.AddComponent<Renderer>();
			coin.AddComponent<Collider>();
		}
		var trigger = Obj("cars trigger", 0, 0.5f, 100, 20, 5, 1);
		trigger.tag = "cars";
		trigger.AddComponent<Collider>();
		var carsMover = trigger.AddComponent<CarsMover>();
		carsMover.whichToMove = bike.cars1 = Car("cars1", 0, 150);
		carsMover.moveNum = 300;
		bike.cars1.AddComponent<car_script>();
		bike.cars2 = Car("cars2", -4, 200);
		bike.cars2.AddComponent<car_script>();
		var traffic = Car("traffic", 4, 30).AddComponent<carscript2>();
		traffic.cars = new GameObject[4];
		// The four car templates are taken out of Engine.objects at once, so they get no frames,
		// collisions or visibility checks and live only in traffic.cars; copies made with
		// Instantiate register themselves through the GameObject constructor.
		for (int i = 0; i < 4; i++) Engine.objects.Remove(traffic.cars[i] = Car("car" + i, 0, 0));
		var road = Obj("road", 0, 0, 0, 20, 0.1f, 10000);
		road.AddComponent<Renderer>();
		road.AddComponent<roadmodifier>();
		var mover = Obj("mover", 0, 0.5f, 1000, 20, 5, 1);
		mover.AddComponent<Collider>();
		mover.AddComponent<moverscript>().whichToMove = road;
	}
}
