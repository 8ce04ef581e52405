// Stand-in for the Unity engine's object model: objects, the hierarchy, components, the engine's
// calls made by name (Awake, OnEnable, Start, ...), Invoke on the frame clock, and a small host
// that runs the frames for the example and the tests. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator == (Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object o)
		{
			return ReferenceEquals (this, o);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public static void Destroy (Object obj)
		{
			Host.dying.Add (obj);
		}

		/// <summary>
		/// Does nothing: Host.reset destroys these objects as well, where Unity keeps them through
		/// a scene load.
		/// </summary>
		public static void DontDestroyOnLoad (Object obj)
		{
		}

		/// <summary>
		/// Only a GameObject can be copied: a component throws InvalidCastException here, while
		/// Unity copies its object and returns the copied component; the copy also keeps the name
		/// as it is, without Unity's (Clone) suffix.
		/// </summary>
		public static Object Instantiate (Object original)
		{
			return ((GameObject)original).copy ();
		}

		public static T Instantiate<T> (T original) where T : Object
		{
			return (T)Instantiate ((Object)original);
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool prefab;

		public Transform transform { get; private set; }

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf { get; private set; }

		public bool activeInHierarchy {
			get { return activeSelf && !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject (string name = "New Game Object", params Type[] types)
		{
			this.name = name;
			activeSelf = true;
			transform = types.Contains (typeof (RectTransform)) ? new RectTransform () : new Transform ();
			attach (transform);
			Host.objects.Add (this);
			foreach (Type t in types) {
				if (!typeof (Transform).IsAssignableFrom (t)) {
					AddComponent (t);
				}
			}
		}

		void attach (Component c)
		{
			c._gameObject = this;
			components.Add (c);
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
			Host.refresh (this);
		}

		public Component AddComponent (Type t)
		{
			Component c = (Component)Activator.CreateInstance (t);
			attach (c);
			Host.refresh (this);
			return c;
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof (T));
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public static GameObject Find (string name)
		{
			return Host.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}

		/// <summary>
		/// A method name that no script has is skipped without a word; Unity's default,
		/// RequireReceiver, logs an error.
		/// </summary>
		public void SendMessage (string methodName, object value)
		{
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour> ().ToArray ()) {
				Host.call (mb, methodName, value);
			}
		}

		// Instantiate: copies the tree with its components; fields that point into the tree are
		// pointed at the copies, and events start with no listeners, as in Unity.
		internal GameObject copy ()
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject root = copyTree (this, null, map);
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component) {
					copyFields (pair.Key, pair.Value, map);
				}
			}
			Host.refresh (root);
			return root;
		}

		static GameObject copyTree (GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject (src.name, src.transform.GetType ());
			go.activeSelf = src.activeSelf;
			go.transform.link (parent);
			map [src] = go;
			map [src.transform] = go.transform;
			foreach (Component c in src.components.Skip (1)) {
				Component n = (Component)Activator.CreateInstance (c.GetType ());
				go.attach (n);
				map [c] = n;
			}
			foreach (Transform child in src.transform.children) {
				copyTree (child.gameObject, go.transform, map);
			}
			return go;
		}

		static void copyFields (object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType (); t != typeof (Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					bool serialized = f.IsPublic || t.Assembly == typeof (Object).Assembly;
					if (!serialized || (f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof (Events.UnityEventBase).IsAssignableFrom (f.FieldType)) {
						continue;
					}
					object v = f.GetValue (src);
					Array ary = v as Array;
					if (ary != null && typeof (Object).IsAssignableFrom (ary.GetType ().GetElementType ())) {
						Array n = Array.CreateInstance (ary.GetType ().GetElementType (), ary.Length);
						for (int i = 0; i < ary.Length; i++) {
							n.SetValue (remap (ary.GetValue (i), map), i);
						}
						v = n;
					}
					f.SetValue (dst, remap (v, map));
				}
			}
		}

		static object remap (object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			return (object)o != null && map.ContainsKey (o) ? map [o] : v;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject _gameObject;

		public GameObject gameObject {
			get { return _gameObject; }
		}

		public Transform transform {
			get { return _gameObject.transform; }
		}

		public override string name {
			get { return _gameObject.name; }
			set { _gameObject.name = value; }
		}

		public T GetComponent<T> ()
		{
			return _gameObject.GetComponent<T> ();
		}
	}

	/// <summary>
	/// Has no enabled flag: every script on an active object gets Update, where Unity skips a
	/// disabled Behaviour.
	/// </summary>
	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, enabledNow, started;

		public void Invoke (string methodName, float time)
		{
			Host.invokes.Add (new Host.Call { target = this, method = methodName, time = Time.time + time });
		}

		public bool IsInvoking (string methodName)
		{
			return Host.invokes.Exists (c => c.target == this && c.method == methodName);
		}

		public void CancelInvoke (string methodName)
		{
			Host.invokes.RemoveAll (c => c.target == this && c.method == methodName);
		}
	}

	public class Transform : Component
	{
		[NonSerialized] Transform _parent;
		[NonSerialized] internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return _parent; }
		}

		public Vector3 position {
			// Adds only the parents' positions, ignoring their scale and rotation: a child at
			// local (1,0,0) under a parent at (1,0,0) with scale 2 is at x 2 here, at x 3 in
			// Unity.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild (int index)
		{
			return children [index];
		}

		/// <summary>
		/// localPosition is kept, so the child moves with its new parent; Unity's SetParent keeps
		/// the world position by default.
		/// </summary>
		public void SetParent (Transform p)
		{
			link (p);
			Host.refresh (gameObject);
		}

		internal void link (Transform p)
		{
			if (_parent != null) {
				_parent.children.Remove (this);
			}
			_parent = p;
			if (p != null) {
				p.children.Add (this);
			}
		}

		// "a/b" walks down by name; inactive children are found too, as in Unity.
		public Transform FindChild (string path)
		{
			Transform t = this;
			foreach (string n in path.Split ('/')) {
				t = t.children.Find (c => c.name == n);
				if (t == null) {
					return null;
				}
			}
			return t;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public static class Time
	{
		public static float time;

		public static float realtimeSinceStartup {
			// Follows the frame clock; Unity's counts real time since start, whatever the time
			// scale.
			get { return time; }
		}
	}

	/// <summary>
	/// The engine's side for the example and the tests: runs the frames, sends pause and quit,
	/// holds the prefabs, and clears the scene.
	/// </summary>
	public static class Host
	{
		public const int framesPerSecond = 10;

		internal class Call
		{
			public MonoBehaviour target;
			public string method;
			public float time;
		}

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Call> invokes = new List<Call> ();
		internal static List<Object> dying = new List<Object> ();
		static List<Action> later = new List<Action> ();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();
		static int frames;

		/// <summary>Marks a tree as a prefab: it takes no part in the scene; a name makes it loadable through Resources.</summary>
		public static GameObject prefab (GameObject go, string name = null)
		{
			go.prefab = true;
			if (name != null) {
				prefabs [name] = go;
			}
			return go;
		}

		// A service's answer, given on the next frame.
		internal static void nextFrame (Action a)
		{
			later.Add (a);
		}

		public static void frame ()
		{
			frames++;
			Time.time = (float)frames / framesPerSecond;
			List<MonoBehaviour> all = behaviours ();
			foreach (MonoBehaviour mb in all) {
				if (!mb.started && !mb.destroyed && mb.gameObject.activeInHierarchy) {
					mb.started = true;
					call (mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in behaviours ()) {
				call (mb, "Update");
			}
			foreach (Call c in invokes.ToArray ()) {
				if (c.time <= Time.time + 0.001f && invokes.Remove (c) && !c.target.destroyed) {
					call (c.target, c.method);
				}
			}
			Action[] now = later.ToArray ();
			later.Clear ();
			foreach (Action a in now) {
				a ();
			}
			foreach (Object o in dying.ToArray ()) {
				destroy (o);
			}
			dying.Clear ();
		}

		/// <summary>Runs the frames of the given seconds.</summary>
		public static void run (float seconds)
		{
			for (int i = Mathf.RoundToInt (seconds * framesPerSecond); i > 0; i--) {
				frame ();
			}
		}

		public static void pause (bool paused)
		{
			foreach (MonoBehaviour mb in behaviours ()) {
				call (mb, "OnApplicationPause", paused);
			}
		}

		public static void quit ()
		{
			foreach (MonoBehaviour mb in behaviours ()) {
				call (mb, "OnApplicationQuit");
			}
		}

		public static void drawGizmos ()
		{
			foreach (MonoBehaviour mb in behaviours ()) {
				call (mb, "OnDrawGizmos");
			}
		}

		/// <summary>Unloads the scene and the services' state, as a new start of the program would.</summary>
		public static void reset ()
		{
			foreach (GameObject go in objects.ToArray ()) {
				if (go.transform.parent == null) {
					destroy (go);
				}
			}
			objects.Clear ();
			invokes.Clear ();
			later.Clear ();
			dying.Clear ();
			prefabs.Clear ();
			frames = 0;
			Time.time = 0;
			AudioListener.volume = 1;
			Gizmos.cubes.Clear ();
			Social.reset ();
			Vungle.reset ();
			ChartboostSDK.Chartboost.reset ();
			admob.Admob.reset ();
			com.ixberix.iapppaywrap.IapppayWrap.reset ();
			I2.Loc.LocalizationManager.reset ();
		}

		static List<MonoBehaviour> behaviours ()
		{
			return objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components).OfType<MonoBehaviour> ().ToList ();
		}

		// Awake, OnEnable and OnDisable for the tree whose active state may have changed.
		internal static void refresh (GameObject go)
		{
			bool active = go.activeInHierarchy;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour> ().ToArray ()) {
				if (active && !mb.awoken) {
					mb.awoken = true;
					call (mb, "Awake");
				}
				if (active != mb.enabledNow) {
					mb.enabledNow = active;
					call (mb, active ? "OnEnable" : "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray ()) {
				refresh (child.gameObject);
			}
		}

		static void destroy (Object o)
		{
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			if (go.destroyed) {
				return;
			}
			foreach (Transform child in go.transform.children.ToArray ()) {
				destroy (child.gameObject);
			}
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour> ()) {
				if (mb.enabledNow) {
					call (mb, "OnDisable");
				}
				if (mb.awoken) {
					call (mb, "OnDestroy");
				}
				mb.destroyed = true;
			}
			go.transform.link (null);
			go.destroyed = true;
			objects.Remove (go);
		}

		// The engine calls a script's method by name, private ones too; an exception is logged and
		// the frame goes on, as in Unity.
		internal static void call (object target, string method, params object[] args)
		{
			MethodInfo m = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) {
				return;
			}
			try {
				// A method declared to return IEnumerator only builds its iterator here, so none
				// of its body runs; Unity runs such a Start as a coroutine.
				m.Invoke (target, m.GetParameters ().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException.ToString ());
			}
		}
	}
}
