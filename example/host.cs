/*
 * Runs a small scene from standard input, one frame per line. Frame parses the line into held
 * keys, mouse axes, a touch count, a GUI click and named button messages, and feeds them to Input.
 * It then sends messages to every scene object in this order: Start (first frame after a load
 * only), FixedUpdate and one Step (skipped while timeScale is 0), the button messages, Update,
 * LateUpdate and OnGUI. Afterwards it prints the frame's state and any watched PlayerPrefs that
 * changed, drops destroyed objects, and performs a level load requested during the frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// The start: does the Unity engine's part for the scripts (scene objects, frame loop, input, a little physics),
// one frame for each line of standard input.
public class host {

	/// <summary>
	/// A word found here is sent as a message of that name to every object, after the physics step
	/// and before Update.
	/// </summary>
	static readonly string[] buttons = { "UpButtonStay", "UpButtonEscape", "DownButtonStay", "DownButtonEscape", "LeftButtonStay",
		"LeftButtonEscape", "RightButtonStay", "RightButtonEscape", "LeftArrowUp", "RightButtonUp" };
	/// <summary>
	/// A key is printed when its value differs from the last one printed; shown starts every key at
	/// 0, so a key that stays 0 is never printed.
	/// </summary>
	static readonly string[] shownKeys = { "CamAngle", "yVel", "ReSpawnX", "ReSpawnY", "ReSpawnZ", "ReSpawnAngle", "ChangeCamera", "ResetObj", "level1" };

	public readonly List<GameObject> scene = new List<GameObject>();
	public GameObject player, cam;
	/// <summary>
	/// grounded holds the result of the last Step, so OnCollisionExit is sent once, on the first
	/// step after the ball leaves the ground.
	/// </summary>
	bool swipe, started, grounded;
	int frame;
	/// <summary>
	/// These are objects whose trigger box held the ball at the last step, so OnTriggerEnter fires
	/// once per entry instead of every step.
	/// </summary>
	HashSet<GameObject> inside = new HashSet<GameObject>();
	Dictionary<string, float> shown = new Dictionary<string, float>();

	public host(bool swipe) {
		this.swipe = swipe;
		Load("level1");
	}

	static void Main(string[] args) {
		// The invariant culture makes float.Parse expect "." as the decimal point and makes
		// printed vectors use it too.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Swipe control (ball) is the default; only a first argument of "buttons" selects
		// ballWithButtons.
		var game = new host(!(args.Length > 0 && args[0] == "buttons"));
		string line;
		while ((line = Console.ReadLine()) != null) {
			game.Frame(line);
		}
	}

	GameObject Add(string name, float z = 0) {
		var obj = new GameObject(name);
		obj.transform.position = new Vector3(0, 0, z);
		scene.Add(obj);
		return obj;
	}

	void Load(string name) {
		Console.WriteLine("load " + name);
		Application.loadedLevelName = name;
		scene.Clear();
		inside.Clear();
		started = grounded = false;
		player = cam = null;
		// Any level other than level1 is treated as a menu holding only a lock and a back object.
		if (name != "level1") {
			Add("lock").AddComponent<destroyLocked>().previousLevel = "level1";
			Add("back").AddComponent<escapeSceneChange>().levelToLoad = "level1";
			return;
		}
		player = Add("ball");
		player.tag = "Player";
		player.AddComponent<Rigidbody>();
		player.AddComponent<Collider>();
		if (swipe) {
			player.AddComponent<ball>();
		} else {
			player.AddComponent<ballWithButtons>();
		}
		cam = Add("camera");
		cam.AddComponent<camRotate>().ball = player.transform;
		var checkpoint = Add("checkpoint", 4);
		checkpoint.AddComponent<Collider>();
		checkpoint.AddComponent<gameCheckpoint>().angle = 90;
		var end = Add("finish", 8);
		end.AddComponent<Collider>();
		end.AddComponent<finish>().currentLevelName = "level1";
	}

	void Send(string message) {
		foreach (var obj in scene) {
			obj.SendMessage(message);
		}
	}

	public void Frame(string line) {
		var keys = new HashSet<KeyCode>();
		var axes = new Dictionary<string, float>();
		var calls = new List<string>();
		int touches = 0;
		GUI.click = null;
		// For example, "Mouse0 MouseY=2 touches=2" gives keys {Mouse0}, axes["Mouse Y"] = 2 and
		// touches = 2.
		foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
			var pair = word.Split('=');
			if (pair.Length == 1 && Enum.TryParse(word, out KeyCode key)) {
				keys.Add(key);
			} else if (pair[0] == "MouseX" || pair[0] == "MouseY") {
				// Insert(5, " ") turns "MouseX" into "Mouse X", the axis name that GetAxis is
				// queried with.
				axes[pair[0].Insert(5, " ")] = float.Parse(pair[1]);
			} else if (pair[0] == "touches") {
				touches = int.Parse(pair[1]);
			} else if (pair[0] == "click") {
				var point = pair[1].Split(',');
				// GUI.click was reset above, so a click counts only for the frame whose line
				// carries it.
				GUI.click = (float.Parse(point[0]), float.Parse(point[1]));
			} else if (Array.IndexOf(buttons, word) >= 0) {
				calls.Add(word);
			} else {
				Console.Error.WriteLine("unknown word: " + word);
			}
		}
		// Feed keeps the previous line's keys, so GetKeyDown and GetKeyUp compare two consecutive
		// lines.
		Input.Feed(keys, axes, touches);

		if (!started) {
			started = true;
			Send("Start");
		}
		// While paused, only the physics is frozen; button messages, Update and OnGUI still run,
		// so a menu can resume the game.
		if (Time.timeScale != 0) {
			Send("FixedUpdate");
			Step();
		}
		calls.ForEach(Send);
		Send("Update");
		Send("LateUpdate");
		Send("OnGUI");

		frame++;
		if (player != null) {
			var rb = player.GetComponent<Rigidbody>();
			Console.WriteLine($"{frame} {Application.loadedLevelName} ball {player.transform.position} velocity {rb.velocity} angular {rb.angularVelocity} yaw {cam.transform.localEulerAngles.y}");
		} else {
			Console.WriteLine($"{frame} {Application.loadedLevelName}");
		}
		foreach (var key in shownKeys) {
			var value = PlayerPrefs.GetFloat(key);
			if (value != shown.GetValueOrDefault(key)) {
				shown[key] = value;
				Console.WriteLine($"pref {key} = {value}");
			}
		}
		// The scene is copied first because destroyed objects are removed while it is being
		// walked.
		foreach (var obj in scene.ToArray()) {
			if (!obj) {
				Console.WriteLine("destroyed " + obj.name);
				scene.Remove(obj);
			}
		}
		// The load waits until the end of the frame, so every script finishes the frame in the old
		// scene.
		if (Application.requested != null) {
			var next = Application.requested;
			Application.requested = null;
			Load(next);
		}
	}

	// One physics step: the ball falls off the ground square |x|, |z| <= 10 at y = 0, or stays on it.
	void Step() {
		if (player == null) {
			return;
		}
		var rb = player.GetComponent<Rigidbody>();
		var from = player.transform.position;
		// Worked example: starting at rest on y = 0, one step gives a velocity of -0.1962 and a
		// target y of -0.003924, which the grounded test below snaps back to 0.
		rb.velocity += new Vector3(0, -9.81f * Time.fixedDeltaTime, 0);
		var to = from + rb.velocity * Time.fixedDeltaTime;
		bool wasGrounded = grounded;
		// The ball is grounded only when it crosses down through y = 0 inside the square. Once it
		// is below 0, from.y < 0, so it never lands again.
		grounded = Math.Abs(to.x) <= 10 && Math.Abs(to.z) <= 10 && from.y >= 0 && to.y <= 0;
		if (grounded) {
			to.y = 0;
			rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
		}
		player.transform.position = to;
		if (grounded) {
			player.SendMessage("OnCollisionStay");
		} else if (wasGrounded) {
			player.SendMessage("OnCollisionExit");
		}
		foreach (var obj in scene) {
			var trigger = obj.transform.position;
			if (obj == player || obj.GetComponent<Collider>() == null) {
				continue;
			}
			// Trigger boxes ignore y. A box is entered when the ball is within 1 of the object's
			// position on both x and z.
			if (Math.Abs(to.x - trigger.x) > 1 || Math.Abs(to.z - trigger.z) > 1) {
				inside.Remove(obj);
			} else if (inside.Add(obj)) {
				obj.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
			}
		}
	}
}
