// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, coroutines. Plain code written from the game's callers; Host.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of every engine object. A destroyed object compares equal to null and is false.</summary>
	public partial class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>Clones a GameObject (or the object of a component) with its whole hierarchy.</summary>
		public static Object Instantiate(Object original) { return Host.instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.instantiate(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Host.instantiate(original, null, null); }
		/// <summary>Destroys at the end of the current frame.</summary>
		public static void Destroy(Object obj) { if ((object)obj != null) Host.pendingDestroy.Add(obj); }
	}

	/// <summary>A scene object: a Transform and a list of components.</summary>
	public partial class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelf = true;
		[NonSerialized] Transform ownTransform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Host.objects.Add(this);
			ownTransform = (Transform)Host.attach(this, typeof(Transform));
		}

		public Transform transform { get { return ownTransform; } }
		/// <summary>Sets only this object's own flag, as old Unity did.</summary>
		public bool active { get { return activeSelf; } set { Host.setActive(this, value, false); } }
		/// <summary>True when it and all its parents are active.</summary>
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed) return false;
				for (Transform t = ownTransform; t != null; t = t.parentTransform)
					if (!t.gameObject.activeSelf) return false;
				return true;
			}
		}
		public void SetActiveRecursively(bool state) { Host.setActive(this, state, true); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = Host.attach(this, type);
			if (!Host.building && activeInHierarchy) Host.wake(this, c);
			return c;
		}
		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T && !c.destroyed) return (T)(object)c;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		/// <summary>Calls the named method on every behaviour of this object; no error if none has it.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Host.call(c, methodName, value, value != null);
		}
	}

	/// <summary>Something attached to a GameObject.</summary>
	public partial class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public Renderer renderer { get { return owner.renderer; } }
		public GUITexture guiTexture { get { return owner.guiTexture; } }
		public GUIText guiText { get { return owner.guiText; } }
		public Animation animation { get { return owner.animation; } }
		public AudioSource audio { get { return owner.audio; } }
		public Camera camera { get { return owner.camera; } }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }

		/// <summary>Called when the object stops being live (deactivated); the stand-in's own hook.</summary>
		internal virtual void onDeactivate() { }
		/// <summary>Copies what plain field copying cannot when this is instantiated.</summary>
		internal virtual void cloneFrom(Component source) { }
	}

	/// <summary>A component that can be switched off.</summary>
	public partial class Behaviour : Component
	{
		public bool enabled = true;
	}

	/// <summary>A game script. Its messages (Awake, Start, Update...) are found by name.</summary>
	public partial class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public static void print(object message) { Host.Log(message == null ? "Null" : message.ToString()); }

		/// <summary>Runs the named IEnumerator method as a coroutine (to its first yield at once).</summary>
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			object r = Host.invoke(this, methodName, value, value != null);
			return r is IEnumerator ? Host.startRoutine(this, methodName, (IEnumerator)r) : null;
		}
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.startRoutine(this, null, routine); }
		/// <summary>Stops the coroutines of that name started by this behaviour.</summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Host.routines) if (c.owner == (object)this && c.name == methodName) c.done = true;
		}
		/// <summary>Calls the named method after that many seconds of scaled time.</summary>
		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add(new Host.PendingInvoke { owner = this, name = methodName, due = Time.time + time });
		}
		public bool IsInvoking(string methodName)
		{
			return Host.invokes.Exists(i => i.owner == (object)this && i.name == methodName);
		}
	}

	/// <summary>A running coroutine.</summary>
	public partial class Coroutine
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal float waitUntil;
		internal int frame;
		internal bool done;
	}

	public partial class YieldInstruction { }

	/// <summary>Yielded by a coroutine: resumes after that many seconds of scaled time.</summary>
	public partial class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Position, rotation and scale. World position is the parent's plus the local one (translation only).</summary>
	public partial class Transform : Component
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>The product of the local scales up the chain.</summary>
		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		/// <summary>Setting it keeps the world position.</summary>
		public Transform parent { get { return parentTransform; } set { Host.setParent(this, value); } }

		/// <summary>Rotates about an axis in local space by an angle in radians (old Unity API).</summary>
		public void RotateAroundLocal(Vector3 axis, float angle)
		{
			localRotation = localRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
		}

		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }
	}
}
