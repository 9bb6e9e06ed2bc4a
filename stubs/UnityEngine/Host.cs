// Stand-in for the Unity engine (UnityEngine): the host that Unity's player is. Scenes by name, a
// frame loop (time, input, physics, Start/Update, coroutines, invokes, destroys, scene loads),
// Instantiate, SendMessage, and the engine's small services: Time, Input, Application, Screen,
// Debug, PlayerPrefs (in memory), Resources (a folder on disk) and WWW (a folder per host).
// Host and the members marked "host side" are this stand-in's own API for the start and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<string> sceneNames = new List<string> ();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly List<(MonoBehaviour owner, string method, float at, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)> ();
		static readonly List<(float at, Action action)> laters = new List<(float, Action)> ();
		static readonly List<(Object obj, float at)> destroys = new List<(Object, float)> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static bool building;
		internal static string sceneName = "", pendingScene;

		/// <summary>Host side: the frame length in seconds (50 frames a second).</summary>
		public const float FrameTime = 0.02f;
		public static int frame { get; private set; }
		/// <summary>Host side: everything logged, opened or quit, in order.</summary>
		public static readonly List<string> Logs = new List<string> ();

		/// <summary>Host side: a scene is a builder that creates its objects.</summary>
		public static void Register (string scene, Action build)
		{
			if (!sceneNames.Contains (scene)) sceneNames.Add (scene);
			builders [scene] = build;
		}

		/// <summary>Host side: loads a scene now, as the first scene of a run.</summary>
		public static void Load (string scene)
		{
			if (!builders.ContainsKey (scene)) {
				Debug.LogError ("Scene '" + scene + "' is not registered");
				return;
			}
			foreach (GameObject g in objects.Where (g => g.transform.parent is null && !g.kept).ToArray ())
				Remove (g);
			sceneName = scene;
			building = true;
			try { builders [scene] (); } finally { building = false; }
			foreach (GameObject g in objects.Where (g => g.transform.parent is null).ToArray ()) Wake (g);
			Debug.Log ("Loaded scene " + scene);
			foreach (GameObject g in objects.Where (g => g.kept).ToArray ())
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour> ().ToArray ())
					Call (b, "OnLevelWasLoaded", sceneNames.IndexOf (scene));
		}

		/// <summary>Host side: forgets every object, scene state, time, input, saved value and log.</summary>
		public static void Reset ()
		{
			foreach (GameObject g in objects.ToArray ()) Remove (g);
			coroutines.Clear (); invokes.Clear (); laters.Clear (); destroys.Clear (); Logs.Clear ();
			pendingScene = null; sceneName = "";
			Time.time = Time.unscaledTime = 0; Time.timeScale = 1;
			Input.Clear ();
			PlayerPrefs.DeleteAll ();
			Physics.Clear ();
		}

		/// <summary>Host side: an object outside the scene, never found or updated, cloned by Instantiate.</summary>
		public static GameObject Prefab (string name)
		{
			GameObject g = new GameObject (name);
			SetInScene (g, false);
			return g;
		}

		/// <summary>Host side: runs an action after a delay, as a service answering later would.</summary>
		public static void Later (float delay, Action action) => laters.Add ((Time.time + delay, action));

		/// <summary>Host side: runs frames for the given seconds.</summary>
		public static void Wait (float seconds)
		{
			for (int n = (int)Math.Round (seconds / FrameTime); n > 0; n--) Step ();
		}

		/// <summary>Host side: one frame.</summary>
		public static void Step ()
		{
			frame++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += FrameTime;
			Input.NextFrame ();
			MonoBehaviour[] behaviours = Active ().SelectMany (g => g.components.OfType<MonoBehaviour> ()).Where (b => b.enabled).ToArray ();
			foreach (MonoBehaviour b in behaviours.Where (b => !b.started)) {
				b.started = true;
				if (b && b.isActiveAndEnabled) Call (b, "Start", null);
			}
			Physics.Step ();
			// Only Start and Update are sent from this loop; Unity also calls FixedUpdate and
			// LateUpdate, which never run here.
			foreach (MonoBehaviour b in behaviours)
				if (b && b.isActiveAndEnabled) Call (b, "Update", null);
			foreach (Coroutine c in coroutines.ToArray ()) Resume (c);
			coroutines.RemoveAll (c => c.done);
			foreach (var inv in invokes.Where (i => Due (i.at)).ToArray ()) {
				invokes.Remove (inv);
				if (!inv.owner) continue;
				if (inv.repeat >= 0) invokes.Add ((inv.owner, inv.method, inv.at + Math.Max (inv.repeat, FrameTime), inv.repeat));
				Call (inv.owner, inv.method, null);
			}
			foreach (var later in laters.Where (l => Due (l.at)).ToArray ()) {
				laters.Remove (later);
				later.action ();
			}
			foreach (var d in destroys.Where (d => Due (d.at)).ToArray ()) {
				destroys.Remove (d);
				if (!d.obj) continue;
				// The removal sends no OnDestroy or OnDisable, which Unity calls on the behaviours
				// of a destroyed object or component.
				if (d.obj is GameObject g) Remove (g);
				else if (d.obj is Component c && !(c is Transform)) { c.destroyed = true; c.gameObject.components.Remove (c); }
			}
			if (pendingScene != null) {
				string scene = pendingScene;
				pendingScene = null;
				Load (scene);
			}
		}

		/// <summary>Host side: every object in the scene, active or not.</summary>
		public static IEnumerable<GameObject> All => objects.Where (g => g.alive).ToArray ();

		/// <summary>Whether a time has come, allowing for the float error of summed frame times.</summary>
		static bool Due (float at) => at <= Time.time + 1e-4f;

		internal static IEnumerable<GameObject> Active () => objects.Where (g => g.alive && g.activeInHierarchy).ToArray ();

		internal static void Destroy (Object obj, float delay)
		{
			if (obj is not null) destroys.Add ((obj, Time.time + delay));
		}

		static void Remove (GameObject g)
		{
			foreach (Transform child in g.transform) Remove (child.gameObject);
			g.destroyed = true;
			objects.Remove (g);
			g.transform.parent?.children.Remove (g.transform);
		}

		internal static void SetInScene (GameObject g, bool inScene)
		{
			if (g.inScene == inScene) return;
			g.inScene = inScene;
			if (inScene) objects.Add (g); else objects.Remove (g);
			foreach (Transform child in g.transform) SetInScene (child.gameObject, inScene);
		}

		/// <summary>Awake for every behaviour under g that is now active in the scene.</summary>
		internal static void Wake (GameObject g)
		{
			if (building || !g.inScene || !g.activeInHierarchy) return;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour> ().ToArray ())
				if (!b.awoken && b) {
					b.awoken = true;
					Call (b, "Awake", null);
				}
			foreach (Transform child in g.transform) Wake (child.gameObject);
		}

		/// <summary>Calls a method of that name, of any visibility, with the value if it takes one.</summary>
		internal static bool Call (MonoBehaviour b, string name, object value)
		{
			Type type = b.GetType ();
			if (!methods.TryGetValue ((type, name), out MethodInfo m)) {
				for (Type t = type; m == null && t != typeof (MonoBehaviour); t = t.BaseType)
					m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (x => x.Name == name && x.GetParameters ().Length <= 1);
				methods [(type, name)] = m;
			}
			if (m == null) return false;
			object result;
			try {
				result = m.Invoke (b, m.GetParameters ().Length == 0 ? null : new [] { value });
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException.GetType ().Name + ": " + e.InnerException.Message + " in " + type.Name + "." + name + "\n" + e.InnerException.StackTrace);
				return true;
			}
			if (result is IEnumerator routine) StartCoroutine (b, routine);
			return true;
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner };
			c.routines.Push (routine);
			coroutines.Add (c);
			Advance (c);
			return c;
		}

		static void Resume (Coroutine c)
		{
			if (c.done) return;
			if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
			bool ready = c.waitingFor switch {
				WaitForSeconds _ => Due (c.resumeAt),
				Coroutine other => other.done,
				WWW www => www.isDone,
				_ => frame > c.frame,
			};
			if (ready) Advance (c);
		}

		static void Advance (Coroutine c)
		{
			while (c.routines.Count > 0) {
				IEnumerator top = c.routines.Peek ();
				bool more;
				try {
					more = top.MoveNext ();
				} catch (Exception e) {
					Debug.LogError (e.GetType ().Name + ": " + e.Message + " in a coroutine of " + c.owner.GetType ().Name + "\n" + e.StackTrace);
					more = false;
					c.routines.Clear ();
					break;
				}
				if (!more) { c.routines.Pop (); continue; }
				if (top.Current is IEnumerator nested) { c.routines.Push (nested); continue; }
				c.waitingFor = top.Current;
				c.frame = frame;
				if (top.Current is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				return;
			}
			c.done = true;
		}

		internal static void Invoke (MonoBehaviour owner, string method, float time, float repeat) => invokes.Add ((owner, method, Time.time + time, repeat));
		internal static void CancelInvoke (MonoBehaviour owner, string method) => invokes.RemoveAll (i => i.owner == owner && i.method == method);

		/// <summary>Sets public and [SerializeField] fields left null to what the engine's serialiser would give.</summary>
		internal static void InitFields (Component c)
		{
			for (Type t = c.GetType (); t != null && t.Assembly != typeof (Host).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!(f.IsPublic || f.IsDefined (typeof (SerializeField))) || f.IsNotSerialized || f.GetValue (c) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof (string)) f.SetValue (c, "");
					else if (ft.IsArray) f.SetValue (c, Array.CreateInstance (ft.GetElementType (), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition () == typeof (List<>)) f.SetValue (c, Activator.CreateInstance (ft));
					else if (ft.IsClass && ft.IsSerializable && !typeof (Object).IsAssignableFrom (ft) && !typeof (Delegate).IsAssignableFrom (ft) && ft.GetConstructor (Type.EmptyTypes) != null)
						f.SetValue (c, Activator.CreateInstance (ft));
				}
		}

		/// <summary>Instantiate: copies the whole hierarchy with its components and their fields, and
		/// points references inside the copied hierarchy at the copies.</summary>
		internal static Object Clone (Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			bool wasBuilding = building;
			building = true;
			GameObject copy = CloneTree (source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = rotation ?? source.transform.rotation;
			foreach (Component c in map.Values.OfType<Component> ().Where (c => !(c is Transform)))
				for (Type t = c.GetType (); t != typeof (Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue (c);
						if (v is Object o && map.TryGetValue (o, out Object mapped)) f.SetValue (c, mapped);
						else if (v is Array a && !a.GetType ().GetElementType ().IsPrimitive) {
							Array fresh = (Array)a.Clone ();
							for (int i = 0; i < fresh.Length; i++)
								if (fresh.GetValue (i) is Object e && map.TryGetValue (e, out Object me)) fresh.SetValue (me, i);
							f.SetValue (c, fresh);
						} else if (v is IList list && v.GetType ().IsGenericType && v.GetType ().GetGenericTypeDefinition () == typeof (List<>)) {
							IList fresh = (IList)Activator.CreateInstance (v.GetType ());
							foreach (object e in list) fresh.Add (e is Object eo && map.TryGetValue (eo, out Object me) ? me : e);
							f.SetValue (c, fresh);
						}
					}
			building = wasBuilding;
			Wake (copy);
			return original is Component ? map [original] : copy;
		}

		static GameObject CloneTree (GameObject source, Dictionary<Object, Object> map)
		{
			Transform st = source.transform;
			GameObject copy = new GameObject (source.name, st is RectTransform ? new RectTransform () : new Transform ());
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.SetActive (source.activeSelf);
			Transform ct = copy.transform;
			ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
			if (st is RectTransform sr) ((RectTransform)ct).sizeDelta = sr.sizeDelta;
			map [source] = copy;
			map [st] = ct;
			foreach (Component c in source.components.Skip (1).Where (c => c).ToArray ()) {
				// A memberwise copy, so every field comes across, private and non-serialized ones
				// too, and plain class instances stay shared with the source; Unity's Instantiate
				// copies through serialization, so there the copy gets its own instances of
				// serializable classes and non-serialized fields are not carried over.
				Component cc = (Component)c.Copy ();
				cc.owner = copy;
				cc.awoken = cc.started = false;
				cc.Cloned ();
				copy.components.Add (cc);
				map [c] = cc;
			}
			foreach (Transform child in st) {
				GameObject cg = CloneTree (child.gameObject, map);
				cg.transform.SetParent (ct, false);
			}
			return copy;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; set; } = Host.FrameTime;
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		static readonly Queue<Action> events = new Queue<Action> ();
		static bool mouseDown, mouseUp;
		static KeyCode keyDown, keyUp;
		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// Only the left button (0) can be pressed in this stub, so any other button always reads
		/// false.
		/// </summary>
		public static bool GetMouseButtonDown (int button) => button == 0 && mouseDown;
		public static bool GetMouseButtonUp (int button) => button == 0 && mouseUp;
		public static bool GetKeyDown (KeyCode key) => key == keyDown;
		public static bool GetKeyUp (KeyCode key) => key == keyUp;

		/// <summary>Host side: presses the left button at a screen point, releases it a frame later.</summary>
		public static void Click (float x, float y)
		{
			events.Enqueue (() => { mousePosition = new Vector3 (x, y, 0); mouseDown = true; });
			events.Enqueue (() => mouseUp = true);
		}

		/// <summary>Host side: presses a key, releases it a frame later.</summary>
		public static void PressKey (KeyCode key)
		{
			events.Enqueue (() => keyDown = key);
			events.Enqueue (() => keyUp = key);
		}

		internal static void NextFrame ()
		{
			mouseDown = mouseUp = false;
			keyDown = keyUp = KeyCode.None;
			if (events.Count > 0) events.Dequeue () ();
			// Only OnMouseDown is sent; Unity also sends OnMouseUp, OnMouseUpAsButton,
			// OnMouseEnter and the other mouse messages, which never arrive here.
			if (mouseDown && Camera.main && Physics.Raycast (Camera.main.ScreenPointToRay (mousePosition), out RaycastHit hit))
				hit.transform.gameObject.SendMessage ("OnMouseDown", SendMessageOptions.DontRequireReceiver);
		}

		internal static void Clear ()
		{
			events.Clear ();
			mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Plain assignable fields with a fixed size; in Unity width and height are read-only
		/// properties giving the current screen or window size.
		/// </summary>
		public static int width = 1280, height = 800;
	}

	public static class Application
	{
		public static string loadedLevelName => Host.sceneName;
		public static string unityVersion => "5.6.0f3";
		public static void LoadLevel (string name) => Host.pendingScene = name;
		/// <summary>
		/// Only logs the URL; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL (string url) => Debug.Log ("OpenURL " + url);
		/// <summary>
		/// Only logs, and frames go on running afterwards; a Unity player would shut down.
		/// </summary>
		public static void Quit () => Debug.Log ("Quit");
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Host.Logs.Add (message + "");
			Console.WriteLine (message);
		}
		public static void LogError (object message) => Log ("Error: " + message);
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		public static int GetInt (string key, int defaultValue = 0) => values.TryGetValue (key, out object v) && v is int i ? i : defaultValue;
		public static void SetInt (string key, int value) => values [key] = value;
		public static string GetString (string key, string defaultValue = "") => values.TryGetValue (key, out object v) && v is string s ? s : defaultValue;
		public static void SetString (string key, string value) => values [key] = value;
		public static void DeleteAll () => values.Clear ();
	}

	/// <summary>Loads from the project's Resources folder (copied beside the program; RESOURCES_ROOT
	/// names another): a .prefab text file lists component types, one a line; a sound gives an
	/// AudioClip, an image a Texture2D.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object> ();

		public static Object Load (string path)
		{
			if (loaded.TryGetValue (path, out Object o) && o) return o;
			string root = Environment.GetEnvironmentVariable ("RESOURCES_ROOT") ?? Path.Combine (AppContext.BaseDirectory, "Resources");
			string dir = Path.GetDirectoryName (Path.Combine (root, path));
			string file = Directory.Exists (dir) ? Directory.GetFiles (dir, Path.GetFileName (path) + ".*").FirstOrDefault () : null;
			if (file == null) return null;
			switch (Path.GetExtension (file).ToLowerInvariant ()) {
			case ".prefab":
				GameObject g = Host.Prefab (Path.GetFileName (path));
				foreach (string line in File.ReadAllLines (file).Select (l => l.Trim ()).Where (l => l.Length > 0))
					g.AddComponent (AppDomain.CurrentDomain.GetAssemblies ().Select (a => a.GetType (line) ?? a.GetType ("UnityEngine." + line)).First (t => t != null));
				o = g;
				break;
			case ".png":
				o = Texture2D.FromPng (File.ReadAllBytes (file));
				break;
			default:
				o = new AudioClip { name = Path.GetFileName (path) };
				break;
			}
			o.name = Path.GetFileName (path);
			return loaded [path] = o;
		}
	}

	/// <summary>Fetches a URL from this machine: WWW_ROOT/host/path, done one frame later. With the
	/// root unset or the file missing, error is set.</summary>
	public class WWW
	{
		public static string root = Environment.GetEnvironmentVariable ("WWW_ROOT");
		readonly byte[] bytes;
		readonly int readyFrame;
		public string url { get; }
		public string error { get; }
		public bool isDone => Host.frame >= readyFrame;

		public WWW (string url)
		{
			this.url = url;
			readyFrame = Host.frame + 1;
			Uri uri = new Uri (url);
			string file = root == null ? null : Path.Combine (root, uri.Host, Uri.UnescapeDataString (uri.AbsolutePath.TrimStart ('/')));
			if (file == null) error = "Cannot resolve destination host";
			else if (!File.Exists (file)) error = "404 Not Found";
			else bytes = File.ReadAllBytes (file);
		}

		public string text => bytes == null ? "" : System.Text.Encoding.UTF8.GetString (bytes);
		public Texture2D texture => bytes == null ? null : Texture2D.FromPng (bytes);
	}
}
