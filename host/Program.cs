// The start. Does the engine's part that a scene file and its prefabs would: builds the scene with
// the game's components and their inspector fields set, registers the prefabs, sprites and clips
// in Resources, then runs the player loop frame by frame on commands read from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the scene in code, then turns each input line into input events or frames and answers
/// with a status line.
/// </summary>
public static class Host
{
	/// <summary>
	/// The eight skin sprites, Player1 first; Status finds the worn one by reference here.
	/// </summary>
	static Sprite[] skins;

	public static void Main()
	{
		Build();
		Console.WriteLine(Status());
		// Stops at end of input or at a line that is quit after trimming; every other line, empty
		// ones too, gets one answer line.
		for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";) Console.WriteLine(Do(line));
		// The engine writes the preferences when the application quits.
		PlayerPrefs.Save();
	}

	static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f, string tag = "Untagged", int layer = 0)
	{
		GameObject go = new GameObject(name) { tag = tag, layer = layer };
		// The parent setter keeps the world position, so the local position is set after it to
		// make x and y local to the parent.
		go.transform.parent = parent?.transform;
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	static GameObject Circle(GameObject go, float radius, bool trigger)
	{
		CircleCollider2D collider = go.AddComponent<CircleCollider2D>();
		collider.radius = radius;
		collider.isTrigger = trigger;
		return go;
	}

	// A still body with a collider; child 0 is the rod.
	static GameObject Hook(string name, string tag, int layer, GameObject parent = null, float y = 0f)
	{
		GameObject hook = Circle(Make(name, parent, 0f, y, tag, layer), 0.2f, false);
		// With gravity scale 0 the physics step adds no speed, so the hook stays where it is put.
		hook.AddComponent<Rigidbody2D>().gravityScale = 0f;
		Make("Rod", hook);
		return hook;
	}

	static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	// A fresh scene, after its first frame (every Awake and Start) has run.
	public static void Build()
	{
		Engine.Reset();
		// Resources.Add takes each prefab back out of the scene, so its behaviours run only in
		// instantiated copies; hook layers 12, 17 and 15 are the bits of the player's whatIsObject
		// mask.
		Resources.Add("Hook", Hook("Hook", "Hook", 12));
		Resources.Add("BigHook", Hook("BigHook", "BGHook", 17));
		Resources.Add("HighSpeedHook", Hook("HighSpeedHook", "Untagged", 15));
		Resources.Add("Candy", Circle(Make("Candy", tag: "Candy", layer: 16), 0.3f, true));
		Resources.Add("GameMountains", Make("GameMountains", layer: 13));
		for (int i = 1; i <= 5; i++)
		{
			// Five level prefabs, Level1x4 to Level5x4, each with three Layer children at z 10, 20
			// and 30 and a Clouds child carrying Speed.
			GameObject level = Make("Level" + i + "x4");
			for (int z = 10; z <= 30; z += 10) Make("Layer", level).transform.localPosition = new Vector3(0f, 0f, z);
			Make("Clouds", level).AddComponent<Speed>();
			Resources.Add(level.name, level);
		}
		skins = new Sprite[8];
		// All eight sprites share the name Body, so only their identity tells the skins apart.
		for (int i = 0; i < 8; i++) Resources.Add("Characters/Player" + (i + 1), skins[i] = new Sprite { name = "Body" });

		GameObject scene = Make("Scene");
		Make("Sky");
		GameObject camera = Make("Main Camera", tag: "MainCamera");
		camera.transform.localPosition = new Vector3(0f, 0f, -15f);
		camera.AddComponent<Camera>();
		camera.AddComponent<Cam>();
		LevelGenerator levelGenerator = camera.AddComponent<LevelGenerator>();
		levelGenerator.scene = scene.transform;
		// Its top edge is 6 below the middle of the view.
		Circle(Make("Respawn", camera, 0f, -106f, "Respawn"), 100f, true);
		GameObject tiles = Make("Tiles");
		foreach (string pool in new[] { "HookTiles", "BigHookTiles", "SpeedHookTiles", "CandyTiles", "GoraTiles" }) Make(pool, tiles);
		GameObject gameTiles = Make("GameTiles");
		GameObject startHook = Hook("StartHook", "Hook", 12, gameTiles, -3.1f);
		startHook.AddComponent<NewController>();
		Make("GameMountains", gameTiles, layer: 13);

		SoundsManager sounds = Make("Sounds").AddComponent<SoundsManager>();
		sounds.soundClip = new AudioClip("Music", 60f);
		sounds.clickSound = new AudioClip("Click", 0.2f);

		GameObject root = Make("UI Root");
		GUIManager gui = root.AddComponent<GUIManager>();
		root.AddComponent<UnityADS>();
		root.AddComponent<Share>();
		root.AddComponent<GooglePlayActivation>();
		root.AddComponent<FlurryScript>();
		gui.menu = Make("Menu", root);
		gui.menu.AddComponent<UIPanel>();
		gui.candy = Label("Candy", gui.menu);
		gui.ScoreHud = Make("ScoreHud", root);
		gui.score = Label("Score", gui.ScoreHud, "0");
		gui.ReplayMenu = Make("ReplayMenu", root);
		gui.currentHudScore = Label("Current", gui.ReplayMenu);
		gui.bestHudScore = Label("Best", gui.ReplayMenu);
		gui.fadingCamera = Make("FadingCamera", root);
		gui.fadingCameraAlpha = gui.fadingCamera.AddComponent<UIPanel>();
		gui.fadingCameraAlpha.alpha = 0.36f;
		gui.reSkinMenu = Make("ReSkinMenu", root, 0f, -900f);
		for (int i = 2; i <= 8; i++)
		{
			GameObject button = Make("Player" + i, gui.reSkinMenu);
			button.AddComponent<UIButton>();
			Make("Price", button);
			Make("Owned", button).SetActive(false);
			Make("Selected", button).SetActive(false);
		}
		foreach (GameObject hidden in new[] { gui.ScoreHud, gui.ReplayMenu, gui.fadingCamera, gui.reSkinMenu }) hidden.SetActive(false);

		GameObject player = Make("Player", null, 0f, -4.4f);
		Make("RopeEnd", player);
		Make("Body", player).AddComponent<SpriteRenderer>().sprite = skins[0];
		PlayerController controller = player.AddComponent<PlayerController>();
		// Bits 12, 15 and 17, value 167936: the layers of the three hook prefabs.
		controller.whatIsObject = 1 << 12 | 1 << 15 | 1 << 17;
		controller.levelGenerator = levelGenerator;
		controller.connectSound = new AudioClip("Connect", 0.3f);
		controller.disconnectedSound = new AudioClip("Disconnect", 0.3f);
		controller.punchSound = new AudioClip("Punch", 0.3f);
		controller.candySound = new AudioClip("CandySound", 0.3f);
		ReSkinAnimation reSkin = player.AddComponent<ReSkinAnimation>();
		reSkin.reSkinMenu = gui.reSkinMenu;
		reSkin.candys = gui.candy;
		player.AddComponent<Animator>();
		player.AddComponent<Rigidbody2D>();
		Circle(player, 0.3f, false);
		DistanceJoint2D rope = player.AddComponent<DistanceJoint2D>();
		rope.connectedBody = startHook.GetComponent<Rigidbody2D>();
		// The start hook sits at -3.1, so with this length the player at -4.4 hangs straight below
		// it at full length, and the first physics step leaves it in place.
		rope.distance = 1.3f;
		Engine.Frame();
	}

	// Runs one command and answers with the status line.
	public static string Do(string line)
	{
		// Runs of spaces are dropped, so an empty line has no first word and falls to the help
		// answer.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (words.FirstOrDefault())
			{
				case "press":
				case "release":
					// A press while already held, or a release while up, changes nothing but still
					// runs a frame.
					Input.SetMouseButton(words[0] == "press");
					Engine.Frame();
					break;
				case "wait":
					// Seconds divided by the 0.02 frame time, rounded: wait 1 runs 50 frames, and
					// zero or a negative value runs none.
					for (int frames = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime); frames > 0; frames--) Engine.Frame();
					break;
				case "click":
					Click(words[1], words.ElementAtOrDefault(2));
					Engine.Frame();
					break;
				default:
					return "commands: press, release, wait <seconds>, click <handler> [<argument>], quit";
			}
		}
		catch (Exception e)
		{
			return "error: " + e.Message;
		}
		return Status();
	}

	// Calls the UI handler as its button would; a GameObject parameter gets the object of that name.
	static void Click(string handler, string argument)
	{
		// Takes the first behaviour on an active object, in scene then component order, whose type
		// has a public method of that name; an overloaded name throws.
		MonoBehaviour target = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(handler) != null);
		if (target == null) throw new ArgumentException("no handler " + handler);
		MethodInfo method = target.GetType().GetMethod(handler);
		// A GameObject parameter gets the active object of that name or null; every other
		// parameter gets the argument string unchanged.
		object[] arguments = method.GetParameters().Select(p => p.ParameterType == typeof(GameObject) ? GameObject.Find(argument) : (object)argument).ToArray();
		// DoNotWrapExceptions lets the handler's own exception reach the error answer, instead of
		// a TargetInvocationException.
		method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
	}

	public static string Status()
	{
		GUIManager gui = GameObject.Find("UI Root").GetComponent<GUIManager>();
		GameObject player = GameObject.Find("Player");
		// The first SpriteRenderer under the player, Body, gives the worn sprite; its index in
		// skins plus one is the Player number, or 0 if it is none of them.
		Sprite worn = player.transform.GetComponentsInChildren<SpriteRenderer>()[0].sprite;
		// Names of the five panels whose own active flag is set, in this order.
		string shown = string.Join(" ", new[] { gui.menu, gui.ScoreHud, gui.ReplayMenu, gui.reSkinMenu, gui.fadingCamera }.Where(g => g.activeSelf).Select(g => g.name));
		return string.Format("score {0} | candy {1} | replay {2}/{3} | shown: {4} | skin {5}, wears Player{6} | player {7}",
			gui.score.text, gui.candy.text, gui.currentHudScore.text, gui.bestHudScore.text, shown,
			PlayerPrefs.GetInt("Skin"), Array.IndexOf(skins, worn) + 1, (Vector2)player.transform.position);
	}
}
