// Stand-in for Unity's legacy Animation: clips with a length and events, states with time and
// speed. Nothing is animated; the time runs and the events are sent to the object's scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// This stub's WrapMode has only Default, Once and Loop, unlike Unity, which also has Clamp,
	/// PingPong and ClampForever.
	/// </summary>
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	/// <summary>Sent as gameObject.SendMessage(functionName, parameter) when its time passes.</summary>
	public partial class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
		public float floatParameter;
		public string stringParameter;
	}

	public partial class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public partial class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1;
		public float time;
		public WrapMode wrapMode;
		internal bool playing, fresh;
		internal int plays;
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
		/// <summary>
		/// In this stub, enabled is read-only and tells only whether the state is playing, unlike
		/// Unity, where enabled can also be set to start or stop the state.
		/// </summary>
		public bool enabled { get { return playing; } }
	}

	public partial class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		[NonSerialized] List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null) states.Add(s = new AnimationState { name = newName });
			s.clip = clip;
		}
		public bool isPlaying { get { return states.Exists(s => s.playing); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.playing; }

		/// <summary>Plays the default clip.</summary>
		public bool Play()
		{
			if (clip == null) return false;
			AnimationState s = states.Find(x => x.clip == clip);
			if (s == null) AddClip(clip, clip.name);
			return Play(s == null ? clip.name : s.name);
		}
		/// <summary>Stops the others; starts from the state's current time. False if there is no such clip.</summary>
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in states) if (o != s) stop(o);
			if (!s.playing) { s.playing = true; s.fresh = true; s.plays++; }
			return true;
		}
		/// <summary>Stops and rewinds every state.</summary>
		public void Stop() { foreach (AnimationState s in states) stop(s); }
		static void stop(AnimationState s) { s.playing = false; s.time = 0; }

		internal override void onDeactivate() { Stop(); }
		internal override void cloneFrom(Component source)
		{
			foreach (AnimationState s in ((Animation)source).states)
				states.Add(new AnimationState { name = s.name, clip = s.clip, speed = s.speed, wrapMode = s.wrapMode });
		}

		/// <summary>Advances the playing states and sends the events passed.</summary>
		internal void step(float dt)
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.playing || s.clip == null) continue;
				float len = s.clip.length, from = s.time, to = from + dt * s.speed;
				bool loop = (s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : wrapMode) == WrapMode.Loop;
				bool fresh = s.fresh;
				int plays = s.plays;
				s.fresh = false;
				bool ended = !loop && (s.speed >= 0 ? to >= len : to <= 0);
				s.time = loop && len > 0 ? ((to % len) + len) % len : to;
				List<AnimationEvent> due = s.clip.events.FindAll(e => s.speed >= 0
					? (fresh ? e.time >= from : e.time > from) && (e.time <= to || loop && to > len && e.time <= to - len)
					: (fresh ? e.time <= from : e.time < from) && e.time >= to);
				due.Sort((a, b) => s.speed >= 0 ? a.time.CompareTo(b.time) : b.time.CompareTo(a.time));
				foreach (AnimationEvent e in due)
					if (!destroyed && gameObject.activeInHierarchy) Host.sendEvent(gameObject, e);
				if (ended && s.playing && s.plays == plays) stop(s);
			}
		}
	}

	public static partial class Host
	{
		internal static void sendEvent(GameObject go, AnimationEvent e)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) call(c, e.functionName, e, true);
		}
	}
}
