// Stand-in for the Unity player loop: the host surface the example and the tests drive (levels,
// frames, input), plus activation, Instantiate, Destroy, messages, coroutines and invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static partial class Host
	{
		internal class PendingInvoke { public MonoBehaviour owner; public string name; public float due; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static bool building;
		internal static int pendingLevel = -1;
		internal static AndroidJavaObject activity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
		static Dictionary<int, Action> levels = new Dictionary<int, Action>();

		/// <summary>Where print, Debug.Log and the activity's calls go.</summary>
		public static Action<string> Log = Console.WriteLine;
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;

		/// <summary>The GameObjects not destroyed, in creation order.</summary>
		public static List<GameObject> Objects { get { return objects.FindAll(o => !o.destroyed); } }
		/// <summary>The first object of that name that is active in hierarchy, or null.</summary>
		public static GameObject Find(string name) { return objects.Find(o => o.name == name && o.activeInHierarchy); }
		/// <summary>Every object of that name not destroyed (active or not).</summary>
		public static List<GameObject> FindAll(string name) { return objects.FindAll(o => o.name == name && !o.destroyed); }

		public static void RegisterLevel(int index, Action build) { levels[index] = build; }

		/// <summary>A fresh device: no objects, input, time, invokes, coroutines or prefs.</summary>
		public static void Reset()
		{
			destroyAll();
			pendingLevel = -1;
			Input.reset();
			Time.reset();
			PlayerPrefs.reset();
			Screen.width = 480; Screen.height = 800;
			Application.loadedLevel = 0;
			Application.platform = RuntimePlatform.Android;
			Profiler.enabled = false;
			QuitRequested = false;
			activity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
		}

		/// <summary>Destroys all objects, builds the level, then wakes every live object in creation order.</summary>
		public static void LoadLevel(int index)
		{
			// All objects are destroyed here, unlike Unity, which keeps the objects marked
			// DontDestroyOnLoad across a level load.
			destroyAll();
			Application.loadedLevel = index;
			building = true;
			try { levels[index](); }
			finally { building = false; }
			foreach (GameObject o in objects.ToArray()) if (o.activeInHierarchy) wake(o);
		}

		/// <summary>One frame of dt unscaled seconds.</summary>
		public static void Frame(float dt)
		{
			Time.advance(dt);
			Input.beginFrame();
			foreach (MonoBehaviour b in runnable(false)) if (usable(b) && !b.started) { b.started = true; call(b, "Start"); }
			foreach (MonoBehaviour b in runnable(true)) if (usable(b)) call(b, "Update");
			stepRoutines();
			foreach (PendingInvoke i in invokes.ToArray())
				if (i.due <= Time.time && invokes.Remove(i) && !i.owner.destroyed) call(i.owner, i.name);
			foreach (Component c in components.ToArray())
			{
				if (c is Animation && live(c)) ((Animation)c).step(Time.deltaTime);
				else if (c is AudioSource && live(c)) ((AudioSource)c).step(dt);
			}
			foreach (MonoBehaviour b in runnable(true)) if (usable(b)) call(b, "LateUpdate");
			// OnGUI is called once per frame here, before OnWillRenderObject. Unity renders the
			// scene first and calls OnGUI after it, once for each GUI event, so at least for a
			// layout and a repaint.
			foreach (MonoBehaviour b in runnable(true)) if (usable(b)) { GUI.matrix = Matrix4x4.identity; call(b, "OnGUI"); }
			foreach (MonoBehaviour b in runnable(true))
			{
				Renderer r = usable(b) ? b.renderer : null;
				if (r != null && r.enabled) call(b, "OnWillRenderObject");
			}
			endFrame();
		}

		/// <summary>Frames of step seconds until that much unscaled time has passed.</summary>
		public static void Run(float seconds, float step = 1 / 30f)
		{
			for (float t = 0; t < seconds - 1e-5f; t += step) Frame(step);
		}

		public static void Touch(Vector2 screenPos) { Input.touch(screenPos); }
		public static void Release() { Input.release(); }
		public static void Tilt(Vector3 acceleration) { Input.acceleration = acceleration; }
		public static void Key(KeyCode k) { Input.pendingKeys.Add(k); }
		public static void Focus(bool focus) { broadcast("OnApplicationFocus", focus); }
		public static void Pause(bool pause) { broadcast("OnApplicationPause", pause); }

		static void broadcast(string message, bool value)
		{
			foreach (MonoBehaviour b in runnable(false)) if (b.awoken && live(b)) call(b, message, value, true);
		}

		static List<MonoBehaviour> runnable(bool startedOnly)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in components)
				if (c is MonoBehaviour && (!startedOnly || ((MonoBehaviour)c).started)) list.Add((MonoBehaviour)c);
			return list;
		}
		static bool live(Component c) { return !c.destroyed && c.owner.activeInHierarchy; }
		static bool usable(MonoBehaviour b) { return b.enabled && b.awoken && live(b); }

		static void endFrame()
		{
			// Objects are destroyed here, after OnGUI. Unity destroys them after the current
			// update loop but before rendering.
			Object[] list = pendingDestroy.ToArray();
			pendingDestroy.Clear();
			foreach (Object o in list)
			{
				if (o is GameObject) destroyTree((GameObject)o);
				else if (o is Component) { o.destroyed = true; ((Component)o).owner.components.Remove((Component)o); components.Remove((Component)o); }
				else o.destroyed = true;
			}
			if (list.Length > 0)
			{
				routines.RemoveAll(r => r.owner.destroyed);
				invokes.RemoveAll(i => i.owner.destroyed);
			}
			Input.endFrame();
			if (pendingLevel >= 0) { int n = pendingLevel; pendingLevel = -1; LoadLevel(n); }
		}

		static void destroyTree(GameObject go)
		{
			if (go.destroyed) return;
			if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
			foreach (GameObject o in collect(go))
			{
				o.destroyed = true;
				objects.Remove(o);
				foreach (Component c in o.components) { c.destroyed = true; components.Remove(c); }
			}
		}

		static void destroyAll()
		{
			foreach (GameObject o in objects) { o.destroyed = true; foreach (Component c in o.components) c.destroyed = true; }
			objects.Clear(); components.Clear(); routines.Clear(); invokes.Clear(); pendingDestroy.Clear();
		}

		// ---- activation ----

		/// <summary>The object and its descendants, depth first in child order.</summary>
		internal static List<GameObject> collect(GameObject go)
		{
			List<GameObject> list = new List<GameObject> { go };
			for (int i = 0; i < list.Count; i++)
				list.InsertRange(i + 1, list[i].transform.children.ConvertAll(t => t.gameObject));
			return list;
		}

		internal static void setActive(GameObject go, bool value, bool recursive)
		{
			List<GameObject> tree = collect(go);
			bool[] was = tree.ConvertAll(o => o.activeInHierarchy).ToArray();
			if (recursive) foreach (GameObject o in tree) o.activeSelf = value;
			else go.activeSelf = value;
			changed(tree, was);
		}

		internal static void setParent(Transform t, Transform parent)
		{
			List<GameObject> tree = collect(t.gameObject);
			bool[] was = tree.ConvertAll(o => o.activeInHierarchy).ToArray();
			Vector3 world = t.position;
			if (t.parentTransform != null) t.parentTransform.children.Remove(t);
			t.parentTransform = parent;
			if (parent != null) parent.children.Add(t);
			t.position = world;
			changed(tree, was);
		}

		/// <summary>Objects that stop being live lose their coroutines and animations; those that become live wake.</summary>
		static void changed(List<GameObject> tree, bool[] was)
		{
			for (int i = 0; i < tree.Count; i++)
			{
				if (!was[i] || tree[i].activeInHierarchy) continue;
				foreach (Component c in tree[i].components) c.onDeactivate();
				routines.RemoveAll(r => r.owner.gameObject == (object)tree[i]);
			}
			if (building) return;
			for (int i = 0; i < tree.Count; i++) if (!was[i] && tree[i].activeInHierarchy) wake(tree[i]);
		}

		/// <summary>Awake for the behaviours not yet awake, and the auto-playing animation.</summary>
		internal static void wake(GameObject o, Component only = null)
		{
			foreach (Component c in o.components.ToArray())
			{
				if (only != null && c != (object)only) continue;
				if (!o.activeInHierarchy) return;
				MonoBehaviour b = c as MonoBehaviour;
				// Only Awake is sent here. Unity follows it with OnEnable, which this method does
				// not send.
				if (b != null && !b.awoken && !b.destroyed) { b.awoken = true; call(b, "Awake"); }
				Animation a = c as Animation;
				if (a != null && a.playAutomatically && a.clip != null) a.Play();
			}
		}

		internal static Component attach(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			components.Add(c);
			return c;
		}

		// ---- Instantiate ----

		internal static Object instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject root = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> source = collect(root);
			List<GameObject> copies = new List<GameObject>();
			foreach (GameObject s in source)
			{
				GameObject c = new GameObject(s == root ? s.name + "(Clone)" : s.name);
				c.activeSelf = s.activeSelf;
				map[s] = c;
				map[s.transform] = c.transform;
				copies.Add(c);
				Transform st = s.transform, ct = c.transform;
				if (s == root)
				{
					ct.localPosition = position ?? st.position;
					ct.localRotation = rotation ?? st.rotation;
				}
				else
				{
					ct.parentTransform = (Transform)map[st.parentTransform];
					ct.parentTransform.children.Add(ct);
					ct.localPosition = st.localPosition;
					ct.localRotation = st.localRotation;
				}
				ct.localScale = st.localScale;
				foreach (Component sc in s.components)
					if (!(sc is Transform)) map[sc] = attach(c, sc.GetType());
			}
			foreach (GameObject s in source)
				foreach (Component sc in s.components)
				{
					if (sc is Transform) continue;
					Component cc = (Component)map[sc];
					// Every instance field not marked [NonSerialized] is copied, private ones
					// included. Unity copies only serialized fields, so in Unity a private field
					// without [SerializeField] starts at its default in the copy.
					for (Type t = sc.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
#pragma warning disable SYSLIB0050 // [NonSerialized] marks the stand-in's own bookkeeping
							if ((f.Attributes & FieldAttributes.NotSerialized) == 0) f.SetValue(cc, copyValue(f.GetValue(sc), map));
#pragma warning restore SYSLIB0050
					cc.cloneFrom(sc);
				}
			if (!building) foreach (GameObject c in copies) if (c.activeInHierarchy) wake(c);
			return (Object)map[original];
		}

		/// <summary>References into the copied hierarchy point at the copies; arrays and lists are copied.</summary>
		static object copyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) a.SetValue(copyValue(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(copyValue(e, map));
				return l;
			}
			// Any other reference value, such as an instance of a [Serializable] class, is shared
			// with the original here. Unity gives the copy its own copy of such a value.
			return v;
		}

		// ---- messages ----

		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>The instance method of that name (any access, base classes too) with 0 or 1 parameters, preferring 1 when an argument is given.</summary>
		internal static MethodInfo method(Type type, string name, bool withArg)
		{
			MethodInfo m;
			var key = (type, name, withArg ? 1 : 0);
			if (methods.TryGetValue(key, out m)) return m;
			MethodInfo none = null, one = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name != name) continue;
					int n = mi.GetParameters().Length;
					if (n == 0 && none == null) none = mi;
					if (n == 1 && one == null) one = mi;
				}
			m = withArg ? (one ?? none) : (none ?? one);
			methods[key] = m;
			return m;
		}

		/// <summary>Calls the method and returns its result (null if there is none).</summary>
		internal static object invoke(Component target, string name, object arg, bool withArg)
		{
			MethodInfo m = method(target.GetType(), name, withArg);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { convert(arg, ps[0].ParameterType) };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
		}
		internal static void call(Component target, string name, object arg = null, bool withArg = false) { invoke(target, name, arg, withArg); }

		static object convert(object arg, Type type)
		{
			if (arg == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(arg)) return arg;
			if (arg is AnimationEvent)
			{
				AnimationEvent e = (AnimationEvent)arg;
				if (type == typeof(int)) return e.intParameter;
				if (type == typeof(float)) return e.floatParameter;
				if (type == typeof(string)) return e.stringParameter;
				return convert(null, type);
			}
			return Convert.ChangeType(arg, type);
		}

		// ---- coroutines ----

		internal static Coroutine startRoutine(MonoBehaviour owner, string name, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, name = name, routine = routine, frame = Time.frameCount };
			routines.Add(c);
			advance(c);
			return c;
		}

		static void advance(Coroutine c)
		{
			if (!c.routine.MoveNext()) { c.done = true; return; }
			// Any yield value other than WaitForSeconds resumes on the next frame, a yielded
			// Coroutine included. Unity waits for a yielded Coroutine to finish first.
			WaitForSeconds w = c.routine.Current as WaitForSeconds;
			c.waitUntil = w != null ? Time.time + w.seconds : 0;
			c.frame = Time.frameCount;
		}

		static void stepRoutines()
		{
			foreach (Coroutine c in routines.ToArray())
				if (!c.done && c.frame < Time.frameCount && Time.time >= c.waitUntil && live(c.owner)) advance(c);
			routines.RemoveAll(c => c.done);
		}
	}
}
