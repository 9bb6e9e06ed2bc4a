// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, behaviours and
// transforms, written from what the scripts call. The frame loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage (AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage (AttributeTargets.Field)] public class SerializeField : Attribute { }

	/// <summary>Base of everything in a scene. A destroyed object compares equal to null.</summary>
	public class Object
	{
		internal bool destroyed;
		string objectName = "";
		public virtual string name { get => objectName; set => objectName = value; }
		internal virtual bool alive => !destroyed;

		public static bool operator == (Object a, Object b)
		{
			bool aNull = a is null || !a.alive, bNull = b is null || !b.alive;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) => !(a == b);
		public static implicit operator bool (Object o) => o is not null && o.alive;
		public override bool Equals (object o) => o is Object other ? this == other : o is null && !alive;
		public override int GetHashCode () => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (this);
		public override string ToString () => name;

		internal Object Copy () => (Object)MemberwiseClone ();

		public static void Destroy (Object obj) => Host.Destroy (obj, 0);
		public static void Destroy (Object obj, float delay) => Host.Destroy (obj, delay);
		public static void DontDestroyOnLoad (Object obj)
		{
			GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
			if (go) go.kept = true;
		}
		public static Object Instantiate (Object original) => Host.Clone (original, null, null);
		public static T Instantiate<T> (T original) where T : Object => (T)Host.Clone (original, null, null);
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) => Host.Clone (original, position, rotation);
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object => (T)Host.Clone (original, position, rotation);
		public static T FindObjectOfType<T> () where T : Object => Host.Active ().SelectMany (g => g.components).OfType<T> ().FirstOrDefault (c => c);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool kept, inScene = true;
		bool active = true;
		public string tag { get; set; } = "Untagged";
		public int layer;

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name) : this (name, new Transform ()) { }
		internal GameObject (string name, Transform t)
		{
			this.name = name;
			Attach (t);
			Host.objects.Add (this);
		}

		public Transform transform => (Transform)components [0];
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Unlike Unity, no OnEnable or OnDisable is sent on either change; turning an object on
		/// only wakes behaviours that have not had Awake yet.
		/// </summary>
		public void SetActive (bool value)
		{
			active = value;
			if (value) Host.Wake (this);
		}

		internal Component Attach (Component c)
		{
			c.owner = this;
			components.Add (c);
			Host.InitFields (c);
			return c;
		}

		public T AddComponent<T> () where T : Component => (T)AddComponent (typeof (T));
		public Component AddComponent (Type type)
		{
			if (type == typeof (RectTransform)) {
				if (transform is RectTransform) return transform;
				RectTransform rect = new RectTransform ();
				transform.CopyInto (rect);
				components [0] = rect;
				rect.owner = this;
				return rect;
			}
			Component c = Attach ((Component)Activator.CreateInstance (type));
			Host.Wake (this);
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault (c => (c as Object));
		public Component GetComponent (string type) => components.FirstOrDefault (c => c && c.GetType ().Name == type);
		/// <summary>Searches this object and its children, active ones only.</summary>
		public T GetComponentInChildren<T> ()
		{
			if (!activeInHierarchy) return default;
			T own = GetComponent<T> ();
			if (own as Object) return own;
			foreach (Transform child in transform) {
				T found = child.gameObject.GetComponentInChildren<T> ();
				if (found as Object) return found;
			}
			return default;
		}

		public void SendMessage (string methodName) => SendMessage (methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage (string methodName, SendMessageOptions options) => SendMessage (methodName, null, options);
		public void SendMessage (string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToArray ())
				if (b) received |= Host.Call (b, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + methodName + " has no receiver on " + name);
		}

		/// <summary>
		/// Matches the whole name of an active object; Unity's Find also accepts a path through the
		/// hierarchy, with names split by '/'.
		/// </summary>
		public static GameObject Find (string name) => Host.Active ().FirstOrDefault (g => g.name == name);
		/// <summary>
		/// A tag that no object carries gives null here, while Unity throws when the tag is not
		/// defined in its tag list.
		/// </summary>
		public static GameObject FindWithTag (string tag) => Host.Active ().FirstOrDefault (g => g.tag == tag);
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken, started;
		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name { get => owner.name; set => owner.name = value; }
		public string tag { get => owner.tag; set => owner.tag = value; }
		internal override bool alive => !destroyed && owner is not null && owner.alive;

		public T GetComponent<T> () => owner.GetComponent<T> ();
		public Component GetComponent (string type) => owner.GetComponent (type);
		public T GetComponentInChildren<T> () => owner.GetComponentInChildren<T> ();
		public void SendMessage (string methodName) => owner.SendMessage (methodName);
		public void SendMessage (string methodName, SendMessageOptions options) => owner.SendMessage (methodName, options);
		public void SendMessage (string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) => owner.SendMessage (methodName, value, options);

		/// <summary>Called on a copy made by Instantiate, to give it state of its own.</summary>
		internal virtual void Cloned () { }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain flag in this stub: setting it sends no OnEnable or OnDisable, which Unity does.
		/// </summary>
		public bool enabled { get; set; } = true;
		public bool isActiveAndEnabled => enabled && owner.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine (IEnumerator routine) => Host.StartCoroutine (this, routine);
		public void Invoke (string methodName, float time) => Host.Invoke (this, methodName, time, -1);
		public void InvokeRepeating (string methodName, float time, float repeatRate) => Host.Invoke (this, methodName, time, repeatRate);
		public void CancelInvoke (string methodName) => Host.CancelInvoke (this, methodName);
		public static void print (object message) => Debug.Log (message);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> routines = new Stack<IEnumerator> ();
		internal object waitingFor;
		internal float resumeAt;
		internal int frame;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void CopyInto (Transform t)
		{
			t.parentTransform = parentTransform;
			t.children.AddRange (children);
			foreach (Transform c in children) c.parentTransform = t;
			if (parentTransform) parentTransform.children [parentTransform.children.IndexOf (this)] = t;
			t.localPosition = localPosition; t.localRotation = localRotation; t.localScale = localScale;
		}

		public Transform parent { get => parentTransform; set => SetParent (value, true); }
		public void SetParent (Transform p) => SetParent (p, true);
		public void SetParent (Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentTransform?.children.Remove (this);
			parentTransform = p;
			p?.children.Add (this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				localScale = p ? Div (scale, p.lossyScale) : scale;
			}
			Host.SetInScene (gameObject, p ? p.gameObject.inScene : true);
			Host.Wake (gameObject);
		}

		static float Div (float a, float b) => b == 0 ? 0 : a / b;
		static Vector3 Div (Vector3 a, Vector3 b) => new Vector3 (Div (a.x, b.x), Div (a.y, b.y), Div (a.z, b.z));

		public Vector3 lossyScale => parentTransform ? Vector3.Scale (parentTransform.lossyScale, localScale) : localScale;
		public Vector3 TransformPoint (Vector3 p) => position + rotation * Vector3.Scale (lossyScale, p);
		public Vector3 InverseTransformPoint (Vector3 p) => Div (Quaternion.Inverse (rotation) * (p - position), lossyScale);

		public Vector3 position {
			get => parentTransform ? parentTransform.TransformPoint (localPosition) : localPosition;
			set => localPosition = parentTransform ? parentTransform.InverseTransformPoint (value) : value;
		}
		public Quaternion rotation {
			get => parentTransform ? parentTransform.rotation * localRotation : localRotation;
			set => localRotation = parentTransform ? Quaternion.Inverse (parentTransform.rotation) * value : value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler (value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler (value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public void Translate (Vector3 translation) => position += rotation * translation;
		public void LookAt (Transform target) => LookAt (target.position);
		public void LookAt (Vector3 point) => rotation = Quaternion.LookRotation (point - position, Vector3.up);

		public int childCount => children.Count;
		/// <summary>
		/// Looks at direct children only; Unity's Transform.Find also follows a path of child names
		/// split by '/'.
		/// </summary>
		public Transform Find (string n) => children.FirstOrDefault (c => c && c.name == n);
		public Transform FindChild (string n) => Find (n);
		public IEnumerator GetEnumerator () => children.ToArray ().GetEnumerator ();
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		/// <summary>
		/// Read and written as localPosition's x and y; in Unity it is measured relative to the
		/// anchors, not read straight from localPosition.
		/// </summary>
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3 (value.x, value.y, localPosition.z); }
	}
}
