// Stand-in for the Unity engine (namespace UnityEngine): only the types and members that the game's scripts,
// the outside scripts in stubs/ and the example call. It renders nothing, plays no sound and has no physics:
// frames run on simulated time at 30 per second, what the GUI draws is recorded for the host to print,
// and WWW does real HTTP requests through the proxy setting http_proxy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static void Destroy(Object obj)
		{
			Application.doomed.Add(obj);
		}

		public static Object Instantiate(Object original)
		{
			Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
			// Only a GameObject can be cloned here, and any other Object fails this cast, whereas
			// Unity also instantiates single components and assets.
			GameObject clone = ((GameObject)original).Clone(null, clones);
			clone.name = original.name + "(Clone)";
			foreach (Object copy in clones.Values)
			{
				foreach (FieldInfo field in copy.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (field.GetValue(copy) is Object value && clones.ContainsKey(value))
					{
						field.SetValue(copy, clones[value]);
					}
				}
			}
			foreach (GameObject copy in clones.Values.OfType<GameObject>())
			{
				copy.Wake();
			}
			return clone;
		}

		internal Object Copy()
		{
			return (Object)MemberwiseClone();
		}

		// Host: the live objects of a type, as the editor lists them.
		public static Object[] FindObjectsOfType(Type type)
		{
			return Application.live.Concat<Object>(Application.live.SelectMany(g => g.components)).Where(type.IsInstanceOfType).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			Application.live.Add(this);
			foreach (Type type in components)
			{
				AddComponent(type);
			}
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public AudioSource audio
		{
			get { return (AudioSource)GetComponent(typeof(AudioSource)); }
		}

		/// <summary>
		/// The name is matched whole here, while Unity reads a name that contains '/' as a path
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Application.live.FirstOrDefault(g => g.name == name);
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public Component[] GetComponents(Type type)
		{
			return components.Where(type.IsInstanceOfType).ToArray();
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if (!Application.building && Application.live.Contains(this))
			{
				Wake();
			}
			return component;
		}

		// Calls the method of that name on every component that has one, with the value where it takes one.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component component in components.ToArray())
			{
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// When no component has the method, nothing is reported, while Unity by default
				// logs an error when a message has no receiver.
				method?.Invoke(component, method.GetParameters().Length == 0 ? null : new object[] { value });
			}
		}

		// Awake and UnityScript's Main, once, as the object enters the level.
		internal void Wake()
		{
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().Where(s => !s.awake).ToArray())
			{
				script.awake = true;
				script.Call("Awake");
				script.Call("Main");
			}
		}

		internal GameObject Clone(Transform parent, Dictionary<Object, Object> clones)
		{
			GameObject copy = new GameObject(name);
			clones[this] = copy;
			clones[transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localEulerAngles = transform.localEulerAngles;
			foreach (Component component in components.Where(c => c != transform))
			{
				Component cloned = (Component)component.Copy();
				cloned.gameObject = copy;
				copy.components.Add(cloned);
				clones[component] = cloned;
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.Clone(copy.transform, clones);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake;
		internal bool started;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		// Runs the routine up to its first yield, then on in the frames after, as Application.Frame resumes it.
		public void StartCoroutine(IEnumerator routine)
		{
			// Nothing is returned here, unlike Unity, which returns a Coroutine. Resume waits one
			// frame for any yielded value other than WaitForSeconds, where Unity waits for a
			// yielded WWW or a nested coroutine to finish.
			Application.Resume(new Coroutine { owner = this, routine = routine });
		}

		public void StartCoroutine_Auto(IEnumerator routine)
		{
			StartCoroutine(routine);
		}

		internal void Call(string methodName)
		{
			GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int resumeFrame;
	}

	// Child positions and angles add to their parent's; rotation does not turn a child's offset.
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		internal List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 eulerAngles
		{
			get { return parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles; }
		}

		public Vector3 forward
		{
			get
			{
				float pitch = eulerAngles.x * Mathf.Deg2Rad;
				float yaw = eulerAngles.y * Mathf.Deg2Rad;
				return new Vector3(Mathf.Sin(yaw) * Mathf.Cos(pitch), -Mathf.Sin(pitch), Mathf.Cos(yaw) * Mathf.Cos(pitch));
			}
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			if (direction.magnitude > 0)
			{
				localEulerAngles = new Vector3(-(float)Math.Asin(direction.y / direction.magnitude) * Mathf.Rad2Deg, (float)Math.Atan2(direction.x, direction.z) * Mathf.Rad2Deg, 0) - (parent == null ? new Vector3(0, 0, 0) : parent.eulerAngles);
			}
		}
	}

	public class Camera : Behaviour
	{
		public static Camera mainCamera
		{
			get { return (Camera)Object.FindObjectsOfType(typeof(Camera)).FirstOrDefault(); }
		}
	}

	public class AudioSource : Behaviour
	{
		// Host: the clips played once since the host last cleared this list.
		public static List<string> played = new List<string>();
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public float pitch = 1;
		/// <summary>
		/// playOnAwake is never read, so no source starts on its own, unlike Unity, which plays the
		/// clip on awake.
		/// </summary>
		public bool playOnAwake = true;
		public bool isPlaying;

		public void Play()
		{
			// isPlaying never turns false again, while Unity clears it when a clip that does not
			// loop ends.
			isPlaying = true;
			if (!loop)
			{
				played.Add(clip?.name);
			}
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			played.Add(clip?.name);
		}
	}

	public class AudioClip : Object
	{
	}

	public class Texture2D : Object
	{
	}

	public class GUISkin : Object
	{
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public override string ToString()
		{
			return $"({x:0.##}, {y:0.##}, {z:0.##})";
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}

		public override string ToString()
		{
			return $"({x:0.#}, {y:0.#}, {width:0.#}, {height:0.#})";
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180;
		public const float Rad2Deg = 180 / PI;

		public static float Round(float f)
		{
			return (float)Math.Round(f);
		}

		public static float Sin(float f)
		{
			return (float)Math.Sin(f);
		}

		public static float Cos(float f)
		{
			return (float)Math.Cos(f);
		}
	}

	public static class Random
	{
		private static System.Random generator = new System.Random();

		public static int Range(int min, int max)
		{
			return generator.Next(min, max);
		}
	}

	public static class Time
	{
		public static int frameCount;

		public static float time
		{
			// Time follows the frame count at a fixed 30 frames a second whatever targetFrameRate
			// says, where Unity measures real time.
			get { return frameCount / 30f; }
		}
	}

	public enum KeyCode
	{
		LeftArrow,
		RightArrow
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Ended
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	// The host sets the input of the next frame; it is cleared at the frame's end.
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static string inputString = string.Empty;
		public static List<KeyCode> held = new List<KeyCode>();
		public static bool click;

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}
	}

	public class Event
	{
		public static Event current = new Event();
		public Vector2 mousePosition;
	}

	public static class GUI
	{
		// Host: what the last frame drew, a line a call.
		public static List<string> drawn = new List<string>();
		public static GUISkin skin;

		public static void DrawTexture(Rect position, Texture2D image)
		{
			drawn.Add("texture " + image?.name + " " + position);
		}

		// True in the frame of a click inside it.
		public static bool Button(Rect position, Texture2D image)
		{
			drawn.Add("button " + image?.name + " " + position);
			return Input.click && position.Contains(Event.current.mousePosition);
		}

		public static void Label(Rect position, string text)
		{
			drawn.Add("label \"" + text + "\" " + position);
		}
	}

	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to)
		{
			GUI.drawn.Add("line " + from + " " + to);
		}
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static string loadedLevelName;
		// Host: the builders of the levels by name, as the editor's scenes.
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static List<GameObject> live = new List<GameObject>();
		internal static List<Object> doomed = new List<Object>();
		internal static bool building;
		private static List<Coroutine> coroutines = new List<Coroutine>();
		private static string pending;

		public static void LoadLevel(string name)
		{
			pending = name;
		}

		// Host: one frame of the level, and at its end the destroyed objects leave and a new level loads.
		public static void Frame()
		{
			foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
			{
				script.started = true;
				script.Call("Start");
			}
			foreach (MonoBehaviour script in Scripts())
			{
				script.Call("Update");
			}
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutine.owner.destroyed || Time.frameCount >= coroutine.resumeFrame)
				{
					coroutines.Remove(coroutine);
					if (!coroutine.owner.destroyed)
					{
						Resume(coroutine);
					}
				}
			}
			foreach (MonoBehaviour script in Scripts())
			{
				script.Call("LateUpdate");
			}
			GUI.drawn.Clear();
			foreach (MonoBehaviour script in Scripts())
			{
				script.Call("OnGUI");
			}
			Input.touches = new Touch[0];
			Input.inputString = string.Empty;
			Input.held.Clear();
			Input.click = false;
			foreach (Object obj in doomed.ToArray())
			{
				Remove(obj);
			}
			doomed.Clear();
			Time.frameCount++;
			if (pending != null)
			{
				foreach (GameObject obj in live.ToArray())
				{
					Remove(obj);
				}
				loadedLevelName = pending;
				pending = null;
				building = true;
				levels[loadedLevelName]();
				building = false;
				foreach (GameObject obj in live.ToArray())
				{
					obj.Wake();
				}
			}
		}

		// Host: takes a built object and its children out of the level, to be instantiated as a prefab.
		public static GameObject Prefab(GameObject root)
		{
			live.Remove(root);
			foreach (Transform child in root.transform.children)
			{
				Prefab(child.gameObject);
			}
			return root;
		}

		internal static void Resume(Coroutine coroutine)
		{
			if (coroutine.routine.MoveNext())
			{
				WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
				coroutine.resumeFrame = Time.frameCount + Math.Max(1, wait == null ? 1 : (int)Math.Round(wait.seconds * 30));
				coroutines.Add(coroutine);
			}
		}

		private static MonoBehaviour[] Scripts()
		{
			return live.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(s => s.enabled && !s.destroyed).ToArray();
		}

		private static void Remove(Object obj)
		{
			obj.destroyed = true;
			if (obj is Component component)
			{
				component.gameObject.components.Remove(component);
			}
			if (obj is GameObject gameObject && live.Remove(gameObject))
			{
				gameObject.components.ForEach(c => c.destroyed = true);
				gameObject.transform.children.ToList().ForEach(c => Remove(c.gameObject));
				gameObject.transform.parent = null;
			}
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// The values are kept in memory only and are lost when the process exits, unlike Unity,
		/// which stores them between runs.
		/// </summary>
		private static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			return ints.GetValueOrDefault(key);
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel = "example host";
		public static string operatingSystem = Environment.OSVersion.ToString();
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}
	}

	// Posts the form when it is made and has its answer by the next frame; error is null on success.
	public class WWW
	{
		public string text;
		public string error;

		public WWW(string url, WWWForm form)
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			HttpClientHandler handler = new HttpClientHandler { UseProxy = proxy != null, Proxy = proxy == null ? null : new WebProxy(proxy) };
			using (HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
			{
				try
				{
					// Result blocks the constructor until the answer arrives or the 10-second
					// timeout passes, while Unity's WWW downloads in the background and is checked
					// or yielded on.
					HttpResponseMessage response = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
					text = response.Content.ReadAsStringAsync().Result;
					if (!response.IsSuccessStatusCode)
					{
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					error = e.GetBaseException().Message;
				}
			}
		}
	}
}
