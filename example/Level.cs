using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Pad = GamepadInput.GamePad;

/// <summary>
/// The start's level, made as a scene would be: the real scripts on blank boxes, their fields set,
/// then loaded. Walking right meets each part in turn; the ground's top is at y 0.
/// </summary>
public class Level
{
	const int groundLayer = 8;

	public PlayerController p1, p2;
	public Gun gun;
	public GameManager gameManager;
	public ClignoteScript readyScreen;
	public EntityBH chaser;
	public CameraBH cameraFollow;
	public KeyBH key;
	public LinkedObjetcsBH fallingBox, linkedBox;
	public Linked3Object linked3;
	public TransfObject transf;
	public DeathTraps laser;
	public GameObject wall, gate, door;

	List<GameObject> shown = new List<GameObject>();
	int frame;

	public Level()
	{
		Box("LeftWall", -11, 5, 1, 12);
		Box("Ground", 20.5f, -1, 63, 2).layer = groundLayer;
		Box("RightWall", 52.5f, 5, 1, 12);

		p1 = Player("P1", 2, false);
		p2 = Player("P2", 0, true);
		p1.hasGun = true;
		GameObject gunObject = Child("Gun", p1.gameObject, 0.6f, 0.2f);
		gun = gunObject.AddComponent<Gun>();
		gun.maxFire = 3;
		gun.raySpawn = Child("Muzzle", gunObject, 0.4f, 0).transform;
		gun.lRend = Hidden(Make("Beam", 0, 0)).AddComponent<LineRenderer>();

		GameObject cameraObject = Make("Camera", 1, 3, -10);
		cameraObject.tag = "MainCamera";
		Camera view = cameraObject.AddComponent<Camera>();
		view.orthographicSize = 4;
		view.aspect = 16f / 9;
		cameraFollow = cameraObject.AddComponent<CameraBH>();
		cameraFollow.p1 = p1.transform;
		cameraFollow.p2 = p2.transform;
		cameraFollow.interpolationValue = 0.5f;
		cameraFollow.lerpSpeed = 5;
		cameraFollow.maxDistPlayer = 12;

		GameObject audio = Make("Audio", 0, 0);
		AudioManager audioManager = audio.AddComponent<AudioManager>();
		audioManager.musicPlayer = Child("Music", audio, 0, 0).AddComponent<AudioSource>();
		audioManager.soundFxPlayer = Child("Effects", audio, 0, 0).AddComponent<AudioSource>();
		audioManager.gunFxPlayer = Child("GunFx", audio, 0, 0).AddComponent<AudioSource>();
		audioManager.menuMusic = new AudioClip("menuMusic");
		audioManager.gameMusic = new AudioClip("gameMusic");
		audioManager.gunShot = new AudioClip("gunShot");
		audioManager.glitch = new AudioClip("glitch");
		audioManager.door = new AudioClip("door");

		chaser = Trigger(Box("Chaser", -9, 3, 1, 8)).AddComponent<EntityBH>();
		chaser.speed = 0.3f;

		GameObject menu = Make("ReadyScreen", 0, 0);
		readyScreen = menu.AddComponent<ClignoteScript>();
		readyScreen.p1 = Child("P1Prompt", menu, 0, 0).AddComponent<Text>();
		readyScreen.p2 = Child("P2Prompt", menu, 0, 0).AddComponent<Text>();

		gameManager = Make("GameManager", 0, 0).AddComponent<GameManager>();
		gameManager.p1 = p1;
		gameManager.p2 = p2;
		gameManager.entity = chaser;
		gameManager.p1Spawn = Make("P1Spawn", 2, 1).transform;
		gameManager.p2Spawn = Make("P2Spawn", 0, 1).transform;
		gameManager.camSpawn = Make("CamSpawn", 1, 3, -10).transform;
		gameManager.entitySpawn = Make("ChaserSpawn", -9, 3).transform;
		gameManager.menu = menu;

		// The key, shot, moves to its spot before the wall; touched there, it hides the wall and opens the gate.
		key = Interactable<KeyBH>("Key", 6, 1, 0.6f, false);
		Trigger(key.gameObject);
		key.sibling = Make("KeySpot", 9, 1).transform;
		wall = Box("Wall", 10.5f, 2, 1, 4);
		gate = Make("Gate", 11.5f, 2);
		gate.AddComponent<Animator>();
		key.linkedObjects = new GameObject[] { wall, gate };
		shown.AddRange(new GameObject[] { wall, gate });

		// A step with a falling box on its edge, back on its spawn once pushed off.
		Box("Step", 14.5f, 0.5f, 3, 1).layer = groundLayer;
		fallingBox = Interactable<LinkedObjetcsBH>("FallingBox", 15.4f, 1.5f, 1, true);
		fallingBox.sibling = Hidden(Box("FallingBoxSibling", 13.6f, 1.5f, 1, 1, true));
		fallingBox.otherHided = true;
		fallingBox.fallingBox = true;
		fallingBox.limit = Make("FallLimit", 15.4f, 0.9f).transform;
		fallingBox.spawn = Make("FallSpawn", 15.4f, 1.5f).transform;
		shown.Add(fallingBox.sibling);

		// A linked box to push onto the plate, which hides the door behind it. The linked boxes'
		// siblings stand left of the spawns, out of the way.
		linkedBox = Interactable<LinkedObjetcsBH>("LinkedBox", 20, 0.75f, 1.5f, true);
		linkedBox.sibling = Hidden(Box("LinkedBoxSibling", -3, 0.75f, 1.5f, 1.5f, true));
		linkedBox.otherHided = true;
		shown.Add(linkedBox.sibling);
		AreaBehaviour plate = Trigger(Box("Plate", 24, 0.1f, 2, 0.2f)).AddComponent<AreaBehaviour>();
		plate.openCondition = 1;
		door = Box("Door", 25.75f, 2, 0.5f, 4);
		plate.door = new GameObject[] { door };
		shown.Add(door);

		transf = Interactable<TransfObject>("Transf", 31, 0.75f, 1.5f, true);
		transf.sibling = Hidden(Box("TransfSibling", 31, 0.5f, 1, 1, true));
		transf.otherHided = true;
		shown.Add(transf.sibling);

		linked3 = Interactable<Linked3Object>("Linked3", 36, 0.75f, 1.5f, true);
		linked3.sibling = Box("Linked3Sibling", -6, 0.75f, 1.5f, 1.5f, true);
		linked3.sibling2 = Hidden(Box("Linked3Sibling2", -8.5f, 0.75f, 1.5f, 1.5f, true));
		linked3.otherHided = true;
		shown.AddRange(new GameObject[] { linked3.sibling, linked3.sibling2 });

		Trap(Trigger(Box("ZoneTrap", 42, 0.25f, 1, 0.5f))).zone = true;
		laser = Trap(Make("Laser", 47, 6));

		Engine.Load();
	}

	static GameObject Make(string name, float x, float y, float z = 0)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.position = new Vector3(x, y, z);
		return gameObject;
	}

	static GameObject Child(string name, GameObject parent, float x, float y)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.position = parent.transform.position + new Vector3(x, y, 0);
		return child;
	}

	static GameObject Hidden(GameObject gameObject)
	{
		gameObject.SetActive(false);
		return gameObject;
	}

	static GameObject Trigger(GameObject gameObject)
	{
		gameObject.GetComponent<Collider2D>().isTrigger = true;
		return gameObject;
	}

	static GameObject Box(string name, float x, float y, float width, float height, bool body = false)
	{
		GameObject gameObject = Make(name, x, y);
		gameObject.AddComponent<Collider2D>().size = new Vector2(width, height);
		if (body)
			gameObject.AddComponent<Rigidbody2D>();
		return gameObject;
	}

	T Interactable<T>(string name, float x, float y, float size, bool body) where T : Interactable, new()
	{
		GameObject gameObject = Box(name, x, y, size, size, body);
		gameObject.tag = "Interactable";
		shown.Add(gameObject);
		return gameObject.AddComponent<T>();
	}

	static PlayerController Player(string name, float x, bool player2)
	{
		GameObject gameObject = Box(name, x, 1, 1, 2, true);
		gameObject.tag = "Player";
		// The clips' animation events.
		Animator animator = gameObject.AddComponent<Animator>();
		animator.events["Death"] = "ShowMenu";
		animator.events["Jump"] = "ResetJump";
		PlayerController player = gameObject.AddComponent<PlayerController>();
		player.player2 = player2;
		player.rayHelper = Child("RayHelper", gameObject, 0, -1.05f).transform;
		player.gunHelper = Child("GunHelper", gameObject, 0.6f, 0.2f).transform;
		player.speed = 300;
		player.jumpForce = 700;
		player.maxJumpTime = 0.25f;
		player.distRay = 0.3f;
		player.dir = 1;
		player.layerMask = 1 << groundLayer;
		player.xlimits = new Vector2(0.03f, 0.97f);
		player.ylimits = new Vector2(0, 1);
		// Held until the ready screen starts the round.
		player.lockPlayer = true;
		return player;
	}

	// Pointing down, so the ray always meets the ground or a collider above it.
	static DeathTraps Trap(GameObject gameObject)
	{
		DeathTraps trap = gameObject.AddComponent<DeathTraps>();
		trap.raydir = new Vector3(0, -1, 0);
		trap.lRend = Child("Beam", gameObject, 0, 0).AddComponent<LineRenderer>();
		trap.splashSprite = Child("Splash", gameObject, 0, 0).transform;
		return trap;
	}

	/// <summary>
	/// One input line: an optional count of frames, then the controls held during them.
	/// </summary>
	public void Play(string line)
	{
		int frames = 1;
		List<string> held = new List<string>();
		foreach (string word in line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
		{
			if (int.TryParse(word, out int count))
				frames = count;
			else if (Array.IndexOf(new string[] { "1A", "1X", "1<", "1>", "2A", "2X", "2<", "2>", "esc" }, word) >= 0)
				held.Add(word);
			else
				Console.Error.WriteLine("unknown control: " + word);
		}
		for (int i = 0; i < frames && !Engine.quit; i++)
		{
			Hold(Pad.Index.One, "1", held);
			Hold(Pad.Index.Two, "2", held);
			Input.held.Clear();
			if (held.Contains("esc"))
				Input.held.Add(KeyCode.Escape);
			Engine.Frame();
			frame++;
		}
		Console.WriteLine(Status());
	}

	static void Hold(Pad.Index index, string name, List<string> held)
	{
		List<Pad.Button> buttons = new List<Pad.Button>();
		if (held.Contains(name + "A"))
			buttons.Add(Pad.Button.A);
		if (held.Contains(name + "X"))
			buttons.Add(Pad.Button.X);
		float x = (held.Contains(name + ">") ? 1 : 0) - (held.Contains(name + "<") ? 1 : 0);
		Pad.Hold(index, new Vector2(x, 0), buttons.ToArray());
	}

	string Status()
	{
		float[] left = XInputDotNetPure.GamePad.leftMotor, right = XInputDotNetPure.GamePad.rightMotor;
		string status = $"frame {frame} | P1 {At(p1.transform.position)}{(p1.hasGun ? " gun" : "")} | P2 {At(p2.transform.position)}{(p2.hasGun ? " gun" : "")}";
		status += $" | rumble {left[0]}/{right[0]} {left[1]}/{right[1]} | chaser {At(chaser.transform.position)} | camera {At(Camera.main.transform.position)}";
		status += " | ready " + (gameManager.menu.activeSelf ? Prompt(readyScreen.p1) + " " + Prompt(readyScreen.p2) : "hidden");
		if (gun.lRend.gameObject.activeSelf)
			status += " | beam " + At(gun.lRend.GetPosition(0)) + " to " + At(gun.lRend.GetPosition(1));
		foreach (GameObject thing in shown)
		{
			Animator animator = thing.GetComponent<Animator>();
			status += " | " + thing.name + " " + At(thing.transform.position) + (thing.activeSelf ? "" : " hidden") + (animator ? (animator.GetBool("Open") ? " open" : " shut") : "");
		}
		return status;
	}

	static string Prompt(Text text)
	{
		return "[" + (text.enabled ? text.text : "") + "]";
	}

	static string At(Vector3 position)
	{
		return FormattableString.Invariant($"{position.x:0.00},{position.y:0.00}");
	}
}
