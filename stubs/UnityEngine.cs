// Stand-in for the Unity engine: only the members these scripts call, behaving as Unity does for
// them (scene loading, script lifecycle, coroutines, Destroy at the end of the frame, the object
// hierarchy). No physics, rendering or sound: those stand still. UnityPlayer is not Unity's API:
// it is the player's loop, which the start (example/) and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class UnityPlayer
	{
		public static Action<int> buildLevel;
		public static int loadedLevel = -1;
		internal static float time;
		public static float deltaTime = 0.1f;
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> lastFrameKeys = new HashSet<KeyCode>();
		public static bool quit;
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static bool loading;
		internal static int pendingLevel = -1;
		internal static readonly List<Action> posted = new List<Action>();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, float resumeAt)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();

		static IEnumerable<MonoBehaviour> Behaviours(bool started) => objects.SelectMany(o => o.components).OfType<MonoBehaviour>()
			.Where(b => b.started == started && b.Live).ToList();

		internal static object Call(Component c, string method, params object[] args)
		{
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return null;
			ParameterInfo[] p = m.GetParameters();
			return m.Invoke(c, p.Length == 0 ? null : p.Select((q, i) => q.ParameterType.IsInstanceOfType(args[i]) ? args[i] : Convert.ChangeType(args[i], q.ParameterType)).ToArray());
		}

		internal static void Awaken(MonoBehaviour b)
		{
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled) Call(b, "OnEnable");
		}

		/// <summary>Destroys every object not kept by DontDestroyOnLoad, then has the host build the level.</summary>
		public static void LoadLevel(int level)
		{
			foreach (GameObject o in objects.Where(o => !o.Root.kept).ToList()) o.Remove();
			loadedLevel = level;
			loading = true;
			buildLevel(level);
			loading = false;
			foreach (MonoBehaviour b in objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
				if (!b.awoken && !b.marked && b.gameObject.activeInHierarchy) Awaken(b);
		}

		/// <summary>One frame: posted plug-in callbacks, Start, Update, coroutines, then Destroy and a level load.</summary>
		public static void Frame()
		{
			time += deltaTime;
			List<Action> calls = posted.ToList();
			posted.Clear();
			calls.ForEach(a => a());
			foreach (MonoBehaviour b in Behaviours(false))
			{
				b.started = true;
				if (Call(b, "Start") is IEnumerator routine) StartCoroutine(b, routine);
			}
			foreach (MonoBehaviour b in Behaviours(true)) if (b.Live) Call(b, "Update");
			foreach (var c in coroutines.ToList())
				if (time >= c.resumeAt && c.owner.Live)
				{
					coroutines.Remove(c);
					StartCoroutine(c.owner, c.routine);
				}
			foreach (GameObject o in objects.Where(o => o.marked).ToList()) o.Remove();
			foreach (Component c in objects.SelectMany(o => o.components).Where(c => c.marked).ToList()) c.Remove();
			lastFrameKeys = new HashSet<KeyCode>(keys);
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				LoadLevel(level);
			}
		}

		static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
				coroutines.Add((owner, routine, time + Math.Max((routine.Current as WaitForSeconds)?.seconds ?? 0, deltaTime)));
		}

		/// <summary>Sends a tap to every active object of the level, as Unity's buttons send it.</summary>
		public static void Send(string method, object arg)
		{
			foreach (GameObject o in objects.Where(o => o.activeInHierarchy).ToList()) o.SendMessage(method, arg);
		}

		/// <summary>other enters the trigger's collider, when that collider is enabled.</summary>
		public static void Enter(Collider other, GameObject trigger)
		{
			if (trigger.collider.enabled) trigger.SendMessage("OnTriggerEnter", other);
		}

		/// <summary>Lets go of every key held, so that the next one is a new press.</summary>
		public static void ReleaseKeys()
		{
			keys.Clear();
			lastFrameKeys.Clear();
		}

		/// <summary>A new run: no objects, no saved prefs, no store purchases.</summary>
		public static void Reset()
		{
			foreach (GameObject o in objects.ToList()) o.Remove();
			PlayerPrefs.values.Clear();
			GoogleIABManager.owned.Clear();
			ChartboostSDK.CBExternal.initialized = false;
			posted.Clear();
			coroutines.Clear();
			ReleaseKeys();
			time = 0;
			quit = false;
			loadedLevel = pendingLevel = -1;
			Application.platform = RuntimePlatform.Android;
		}
	}

	public class Object
	{
		internal bool marked, destroyed;

		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!Alive(a) && !Alive(b));
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object obj)
		{
			if (obj) obj.marked = true;
		}

		/// <summary>
		/// On a child object this stub keeps the child's whole root, where Unity keeps only root
		/// objects and ignores a child with a warning.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			((target as Component)?.gameObject ?? (GameObject)target).Root.kept = true;
		}

		public static Object FindObjectOfType(Type type) => UnityPlayer.objects.Where(o => o.activeInHierarchy)
			.SelectMany(o => o.components).FirstOrDefault(c => type.IsInstanceOfType(c) && !c.marked);
	}

	public class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		bool active = true;
		internal bool kept;
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			UnityPlayer.objects.Add(this);
		}

		internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) { active = value; }

		public static GameObject Find(string name) => UnityPlayer.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && !o.marked);

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b && !UnityPlayer.loading && activeInHierarchy) UnityPlayer.Awaken(b);
			return c;
		}
		public Component AddComponent(string className) => AddComponent(Type.GetType("UnityEngine." + className));
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();

		/// <summary>Calls the method, private ones too, on every script of this object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A method that no script has is skipped silently here, where Unity's SendMessage by
			// default logs an error when it finds no receiver.
			foreach (Component c in components.Where(c => c is MonoBehaviour b && !b.marked).ToList()) UnityPlayer.Call(c, methodName, value);
		}

		internal void Remove()
		{
			foreach (Transform child in transform.children.ToList()) child.gameObject.Remove();
			foreach (Component c in components.ToList()) c.Remove();
			destroyed = true;
			UnityPlayer.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Animation animation => gameObject.animation;
		public AudioSource audio => gameObject.audio;
		public Renderer renderer => gameObject.renderer;
		public Collider collider => gameObject.collider;

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public Component GetComponent(string type) => gameObject.GetComponent(type);

		/// <summary>This object's and its active children's components of the type.</summary>
		public Component[] GetComponentsInChildren(Type type) => transform.Tree.Where(t => t.gameObject.activeInHierarchy)
			.SelectMany(t => t.gameObject.components).Where(type.IsInstanceOfType).ToArray();

		internal void Remove()
		{
			if (this is MonoBehaviour b && b.awoken && b.enabled) UnityPlayer.Call(b, "OnDisable");
			destroyed = true;
			gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal bool Live => awoken && enabled && !marked && !gameObject.marked && gameObject.activeInHierarchy;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		internal IEnumerable<Transform> Tree => children.SelectMany(c => c.Tree).Prepend(this);

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			// World position and rotation are kept but localScale is left as it is, where Unity
			// also adjusts the scale to keep the world scale.
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.localToWorldMatrix.MultiplyPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.worldToLocalMatrix.MultiplyPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : parent.rotation.Inverse * value; }
		}

		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 forward => rotation * new Vector3(0, 0, 1);

		public void LookAt(Transform target)
		{
			rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return parent == null ? local : parent.localToWorldMatrix * local;
			}
		}
		public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>The box's size; its bounds are centred on the object.</summary>
		public Vector3 size = Vector3.one;
		/// <summary>
		/// This ignores rotation and scale, where Unity's bounds are the world-space box around the
		/// rotated and scaled collider.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, size);
	}

	public class CapsuleCollider : Collider { }

	public enum WrapMode { Default, Once }

	public class AnimationClip { }

	public class AnimationState
	{
		public WrapMode wrapMode;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		/// <summary>
		/// An unknown name adds a new state here, where Unity's indexer gives null for a clip the
		/// Animation lacks.
		/// </summary>
		public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState();

		public void Play(string name)
		{
			// This only logs, where Unity plays the clip and returns whether it could.
			Debug.Log("Animation " + gameObject.name + ": " + name + " (" + this[name].wrapMode + ")");
		}
	}

	public class AudioSource : Behaviour
	{
		public void Play()
		{
			Debug.Log("Sound " + gameObject.name);
		}
	}

	public class Material
	{
		public string name;
	}

	public class Mesh
	{
		public Vector3[] vertices = new Vector3[0];
		/// <summary>The triangles of each sub-mesh, as vertex indices.</summary>
		public int[][] subMeshes = { new int[0] };
		public int subMeshCount => subMeshes.Length;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// This returns sharedMesh itself, where Unity's mesh getter first gives the filter its own
		/// copy of a shared mesh. Here a change through mesh reaches every user of that mesh.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		public Material material { set { sharedMaterials = new[] { value }; } }
	}

	public class MeshRenderer : Renderer { }

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for this process, where Unity's PlayerPrefs persist on the
		/// device between runs.
		/// </summary>
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) ? (int)v : defaultValue;
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static string GetString(string key) => values.TryGetValue(key, out object v) ? (string)v : "";
	}

	public enum RuntimePlatform { Android, IPhonePlayer }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static void LoadLevel(int index) { UnityPlayer.pendingLevel = index; }
		public static void Quit() { UnityPlayer.quit = true; }
		/// <summary>
		/// This only logs, where Unity opens the URL in the device's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Open URL: " + url); }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		/// <summary>Pressed in this frame, not held since the last one.</summary>
		public static bool GetKeyDown(KeyCode key) => UnityPlayer.keys.Contains(key) && !UnityPlayer.lastFrameKeys.Contains(key);
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class WWW
	{
		/// <summary>Form encoding, as Unity's: a space becomes '+'.</summary>
		public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
	}

	public struct Color
	{
		public float r, g, b, a;
		public static Color yellow => new Color { r = 1, g = 0.92f, b = 0.016f, a = 1 };
	}

	public static class Gizmos
	{
		public static Color color;
	}

	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip) { }
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
