// A stand-in for the Unity engine's legacy animation: states by name, clips that keep their curves.
// Nothing is drawn; the loop only advances the playing state's time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		public readonly List<Keyframe> keys = new List<Keyframe>();

		public int AddKey(Keyframe key)
		{
			keys.Add(key);
			return keys.Count - 1;
		}
	}

	public class AnimationClip : Object
	{
		public bool legacy;
		public readonly Dictionary<(string path, string propertyName), AnimationCurve> curves = new Dictionary<(string, string), AnimationCurve>();

		public float length => curves.Values.SelectMany(c => c.keys).Select(k => k.time).DefaultIfEmpty(0).Max();

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) => curves[(relativePath, propertyName)] = curve;
	}

	public class AnimationState : Object
	{
		public AnimationClip clip;
		public float time;
		public WrapMode wrapMode;
		public float length => clip.length;
		// A zero-length clip counts as played through.
		public float normalizedTime => length > 0 ? time / length : 1;
	}

	public class Animation : Behaviour
	{
		/// <summary>Told each time an Animation starts another state, for the start to show.</summary>
		public static Action<Animation, AnimationState> started;
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState playing;

		public AnimationState this[string name] => name != null && states.TryGetValue(name, out AnimationState s) ? s : null;

		public void AddClip(AnimationClip clip, string newName)
		{
			if (!states.TryGetValue(newName, out AnimationState state)) states[newName] = state = new AnimationState { name = newName };
			state.clip = clip;
		}

		// A state that a script still holds is left as it was.
		public void RemoveClip(string clipName) => states.Remove(clipName);

		// The fade takes no time: the state plays from its start at once.
		public void CrossFade(string animation, float fadeLength = 0.3f)
		{
			AnimationState state = this[animation];
			if (!state)
			{
				Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
				return;
			}
			state.time = 0;
			if (playing == state) return;
			playing = state;
			started?.Invoke(this, state);
		}

		public bool IsPlaying(string name) => playing && playing.name == name;
		public int GetClipCount() => states.Count;

		internal void Advance(float deltaTime)
		{
			if (playing) playing.time += deltaTime;
		}
	}
}
