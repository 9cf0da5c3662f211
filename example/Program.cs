// The host's part, as the Unity editor and player would do it: builds the game's levels out of its own
// classes, with blank placeholders named after their fields for the art and sounds, and drives frames
// from typed commands, one a line, until the input ends (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Runs Start once, then one Command for each input line until ReadLine gives null at the end
	/// of input.
	/// </summary>
	public static void Main()
	{
		Start();
		for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
		{
			Command(line);
		}
	}

	// Registers the levels under the names that Application.LoadLevel is called with, and loads the title.
	public static void Start()
	{
		// The invariant culture makes float.Parse read click and swipe coordinates with a dot, and
		// makes Show print numbers with a dot, whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Application.levels["MainTitle"] = () => Level(Title);
		Application.levels["CityScene"] = () => Level(City);
		Application.levels["Result"] = () => Level(Result);
		// LoadLevel only records the name. The frame after it finds no live scripts, then builds
		// the title at its end and wakes it, so the title's Start methods run in the first
		// command's frame.
		Application.LoadLevel("MainTitle");
		Application.Frame();
	}

	public static void Command(string line)
	{
		// Empty entries are dropped, so repeated spaces are harmless, and a blank line gives no
		// words, which FirstOrDefault turns into the null case.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault())
		{
			case null:
				break;
			case "frames":
				// Each command below needs its arguments: a missing word throws
				// IndexOutOfRangeException and a non-number a FormatException. For example,
				// "frames 30" advances 30 frames, one simulated second.
				for (int i = int.Parse(words[1]); i > 0; i--)
				{
					Application.Frame();
				}
				break;
			case "key":
				// Any word but "left" holds the right arrow, and only for this one frame, since
				// Frame clears Input.held at its end.
				Input.held.Add(words[1] == "left" ? KeyCode.LeftArrow : KeyCode.RightArrow);
				Application.Frame();
				break;
			case "swipe":
				// A swipe takes three frames: it begins at the first x, then moves and ends at the
				// second, all at mid-screen height.
				Touch(TouchPhase.Began, words[1]);
				Touch(TouchPhase.Moved, words[2]);
				Touch(TouchPhase.Ended, words[2]);
				break;
			case "click":
				// Event.current keeps this position between frames, but Input.click is cleared at
				// the frame's end, so a GUI.Button reacts only in this frame.
				Event.current.mousePosition = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
				Input.click = true;
				Application.Frame();
				break;
			case "type":
				// The rest of the line is rejoined with single spaces, so "type a  b" gives "a b";
				// the result screen reads it as letters for the initials.
				Input.inputString = string.Join(" ", words.Skip(1));
				Application.Frame();
				break;
			case "hit":
				Hit(words[1]);
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
	}

	// A frame with one touch at x.
	private static void Touch(TouchPhase phase, string x)
	{
		// Screen.height / 2 is integer division: 384 at the stub's height of 768.
		Input.touches = new[] { new Touch { phase = phase, position = new Vector2(float.Parse(x), Screen.height / 2) } };
		Application.Frame();
	}

	// The beetle's collider meets the live object of that name, as the physics engine would report it.
	private static void Hit(string name)
	{
		// Find looks only at live objects and takes the first of that name, so a clone must be
		// named with its "(Clone)" suffix, and prefabs kept out of the level are never found.
		GameObject target = GameObject.Find(name);
		GameObject collider = GameObject.Find("BeetleModel");
		if (target == null || collider == null)
		{
			Console.WriteLine("nothing to hit: " + name);
			return;
		}
		// SendMessage invokes OnCollisionEnter, with this Collision, on every component of
		// BeetleModel that declares it; then one frame runs.
		collider.SendMessage("OnCollisionEnter", new Collision { gameObject = target });
		Application.Frame();
	}

	private static void Show()
	{
		// Time.time is the frame count divided by 30, so after 45 frames this prints 1.5 s.
		Console.WriteLine($"level {Application.loadedLevelName} at {Time.time:0.##} s");
		Console.WriteLine($"globals: lives {Globals.lives}, score {Globals.score}, best {Globals.bestScore}, shield {Globals.shieldOn}, speed x{Globals.speedMultiplier}, beetle y {Globals.beetleYPos}, initials {Globals.initial1}{Globals.initial2}{Globals.initial3}");
		BeeBehavior bee = Find<BeeBehavior>();
		if (bee != null)
		{
			Console.WriteLine($"beetle: lane {Lane(bee)}, path {bee.getPathpercent():0.####}, speed {bee.getSpeed():0.######}, alive {bee.getAlive()}");
		}
		SmoothFollow follow = Find<SmoothFollow>();
		if (follow != null)
		{
			Console.WriteLine($"camera: follow height {follow.height}, following {follow.enabled}");
		}
		// Objects that share a name are counted, so the eight path points print as "Waypoint x8".
		Console.WriteLine("objects: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).GroupBy(o => o.name).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key)));
		// Frame clears GUI.drawn just before OnGUI, so this lists only the last frame's drawing.
		Console.WriteLine("drew:" + string.Concat(GUI.drawn.Select(d => "\n  " + d)));
		// Playing looping sources are listed with their clip, pitch and volume, followed by the
		// one-shot clips collected since the list was last cleared.
		Console.WriteLine("audio: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Where(a => a.isPlaying && a.loop)
			.Select(a => $"{a.gameObject.name} loops {a.clip?.name} (pitch {a.pitch:0.##}, volume {a.volume:0.##})").Concat(AudioSource.played.Select(clip => "played " + clip))));
		// Clearing here makes each show report only the one-shot sounds played since the previous
		// show.
		AudioSource.played.Clear();
	}

	// The beetle's lane, 1 to 3, as its script keeps it.
	public static int Lane(BeeBehavior bee)
	{
		// Reads the private instance field posNum by reflection and unboxes it as an int.
		return (int)typeof(BeeBehavior).GetField("posNum", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bee);
	}

	public static T Find<T>() where T : class
	{
		// Gives the first live object or component of the type, or null when there is none, since
		// "as T" passes null through.
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).FirstOrDefault() as T;
	}

	private static void Level(Action build)
	{
		// After the build, any null public field of type Texture2D, AudioClip or GUISkin on a live
		// component gets a blank object named after the field, so output shows lines such as
		// "button noConnection". Prefabs are out of the live list by then, so their fields stay
		// null.
		build();
		foreach (Component component in UnityEngine.Object.FindObjectsOfType(typeof(Component)))
		{
			foreach (FieldInfo field in component.GetType().GetFields())
			{
				if (field.GetValue(component) == null && (field.FieldType == typeof(Texture2D) || field.FieldType == typeof(AudioClip) || field.FieldType == typeof(GUISkin)))
				{
					UnityEngine.Object placeholder = (UnityEngine.Object)Activator.CreateInstance(field.FieldType);
					placeholder.name = field.Name;
					field.SetValue(component, placeholder);
				}
			}
		}
	}

	private static void Title()
	{
		Path();
		new GameObject("Main Camera", typeof(Camera), typeof(CamDrive), typeof(MainTitle));
	}

	private static void City()
	{
		GameObject path = Path();
		GameObject beetle = new GameObject("Beetle", typeof(BeeBehavior));
		// Hit looks for the colliding object by this name.
		GameObject model = Child(beetle, "BeetleModel", typeof(BeeCollision));
		GameObject follower = Child(beetle, "CamFollower");
		GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(SmoothFollow), typeof(SmoothLookAt));
		GameObject main = new GameObject("MainScript", typeof(MainScript));
		SmoothFollow follow = Get<SmoothFollow>(camera);
		follow.target = follower.transform;
		follow.height = -1;
		Get<SmoothLookAt>(camera).target = model.transform;
		BeeBehavior bee = Get<BeeBehavior>(beetle);
		// The public fields are wired by hand here; Level then fills only the art and sound fields
		// that are still null.
		bee.theCamFollower = follower;
		bee.theBeetle = model;
		bee.BeeObj = model;
		bee.FluegelL = Child(model, "FluegelL");
		bee.FluegelR = Child(model, "FluegelR");
		bee.shieldParticles = Get<ParticleEmitter>(Child(model, "ShieldParticles", typeof(ParticleEmitter)));
		bee.MainScriptHolder = main;
		bee.theCam = camera;
		bee.PathObj = path;
		BeeCollision collision = Get<BeeCollision>(model);
		collision.mainBee = beetle;
		collision.soundHolder = new GameObject("SoundHolder");
		MainScript script = Get<MainScript>(main);
		script.beetle = beetle;
		script.theCam = camera;
		// Application.Prefab keeps each of these out of the level, so none of them runs a script
		// until Instantiate clones it.
		script.car1 = Prefab("Car1", typeof(CarBehaviour), "car");
		script.car2 = Prefab("Car2", typeof(CarBehaviour), "car");
		script.car3 = Prefab("Car3", typeof(CarBehaviour), "car");
		script.arrowUp = Prefab("ArrowUp", typeof(ObstacleBehaviour), "obstacle");
		script.slowDown = Prefab("SlowDown", typeof(ObstacleBehaviour), "obstacle");
		script.shield = Prefab("Shield", typeof(ObstacleBehaviour), "obstacle");
		script.point = Prefab("Point", typeof(ObstacleBehaviour), "obstacle");
	}

	private static void Result()
	{
		new GameObject("Main Camera", typeof(Camera), typeof(MainResult), typeof(Letters));
	}

	// The path object: a closed loop of waypoints around the city.
	private static GameObject Path()
	{
		GameObject pathObject = new GameObject("PathObject", typeof(FollowPath));
		Transform[] path = new Transform[9];
		for (int i = 0; i < 8; i++)
		{
			path[i] = Child(pathObject, "Waypoint").transform;
			// Waypoint i sits at i times 45 degrees on a circle of radius 400: i = 0 gives (0, 0,
			// 400) and i = 2 gives (400, 0, 0).
			path[i].localPosition = new Vector3(400 * Mathf.Sin(i * Mathf.PI / 4), 0, 400 * Mathf.Cos(i * Mathf.PI / 4));
		}
		// The ninth entry repeats the first, which closes the loop, so the path has eight
		// segments.
		path[8] = path[0];
		Get<FollowPath>(pathObject).path = path;
		return pathObject;
	}

	// A prefab: its root with the script, and the child that the script moves, both named alike.
	private static GameObject Prefab(string name, Type script, string childField)
	{
		// For example, Prefab("Car1", typeof(CarBehaviour), "car") sets CarBehaviour.car to the
		// child named "Car1"; GetField finds only public fields.
		GameObject root = new GameObject(name, script);
		script.GetField(childField).SetValue(root.GetComponent(script), Child(root, name));
		return Application.Prefab(root);
	}

	private static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		// Levels are built with Application.building set, so components added here wait for the
		// Wake at the frame's end instead of running Awake at once.
		GameObject child = new GameObject(name, components);
		child.transform.parent = parent.transform;
		return child;
	}

	private static T Get<T>(GameObject gameObject) where T : Component
	{
		// GetComponent gives the first component of the type or null, and the cast passes null
		// through.
		return (T)gameObject.GetComponent(typeof(T));
	}
}
