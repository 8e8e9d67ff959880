// Stand-in of the Unity engine: legacy Animation. Nothing moves; Play and CrossFade mark the state playing, and a
// clip that plays once stops at its end.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState
	{
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float weight { get; set; }
		public float length { get { return clip != null ? clip.length : 1f; } }
		public bool enabled { get; set; }
		public WrapMode wrapMode { get; set; }
		public int layer { get; set; }
		internal float startTime;
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		[SerializeField] AnimationClip clipValue;
		public AnimationClip clip { get { return clipValue; } set { clipValue = value; } }
		public WrapMode wrapMode { get; set; }
		public bool playAutomatically { get; set; } = true;

		/// <summary>
		/// An unknown name makes and stores a new empty state here, unlike Unity, which returns
		/// null for a name it has no state for.
		/// </summary>
		public AnimationState this[string name] { get { return State(name); } }
		AnimationState State(string name)
		{
			if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
			return s;
		}
		public void AddClip(AnimationClip clip, string newName) { State(newName).clip = clip; }
		public AnimationClip GetClip(string name) { return states.TryGetValue(name, out AnimationState s) ? s.clip : null; }
		public int GetClipCount() { return states.Count; }
		public bool isPlaying { get { return states.Values.Any(Playing); } }
		public bool IsPlaying(string name) { return states.TryGetValue(name, out AnimationState s) && Playing(s); }
		/// <summary>A state whose wrap mode (its own, else its clip's, else the component's) is Once ends after its length.</summary>
		bool Playing(AnimationState s)
		{
			WrapMode wrap = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip != null && s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : wrapMode;
			if (s.enabled && wrap == WrapMode.Once && Time.time - s.startTime >= s.length / s.speed) s.enabled = false;
			return s.enabled;
		}
		public bool Play() { return clipValue != null && Play(clipValue.name); }
		public bool Play(string animation)
		{
			// Stops every state whatever its layer, and the mode overloads below ignore their
			// mode, unlike Unity, whose default StopSameLayer stops only states in the same layer.
			foreach (AnimationState s in states.Values) s.enabled = false;
			AnimationState state = State(animation);
			state.enabled = true;
			state.weight = 1f;
			state.time = 0f;
			state.startTime = Time.time;
			return true;
		}
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation, PlayMode mode) { return Play(animation); }
		/// <summary>
		/// Switches at once with no fade, unlike Unity, which blends the weights over the fade
		/// length.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState s = State(animation);
			s.weight = targetWeight;
			s.enabled = targetWeight > 0f;
		}
		public void Stop() { foreach (AnimationState s in states.Values) s.enabled = false; }
		public void Stop(string name) { State(name).enabled = false; }
		/// <summary>
		/// Does nothing here; in Unity it applies the animation's current state to the object.
		/// </summary>
		public void Sample() { }
		public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	[System.Serializable]
	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	[System.Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].value;
		}
	}
}
