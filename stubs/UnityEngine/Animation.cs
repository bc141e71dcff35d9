// Stand-in for the Unity engine's legacy Animation component, its states, clips and curves.
// Clips carry a name and a length only: nothing is animated, but play state and time advance.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Once,
		Loop
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	[Serializable]
	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float time;
		public float weight;
		public bool enabled;

		public float length
		{
			get { return clip.length; }
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		private readonly List<AnimationState> states = new List<AnimationState>();
		private readonly List<AnimationState> queue = new List<AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState state in states)
				{
					if (state.name == name)
					{
						return state;
					}
				}
				return null;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState state = new AnimationState();
			state.clip = clip;
			state.name = newName;
			states.Add(state);
		}

		/// <summary>
		/// Removes the states that play the clip.
		/// </summary>
		public void RemoveClip(AnimationClip clip)
		{
			states.RemoveAll(delegate(AnimationState state) { return state.clip == clip; });
			queue.RemoveAll(delegate(AnimationState state) { return state.clip == clip; });
		}

		/// <summary>
		/// Plays the animation once the ones playing now have ended.
		/// </summary>
		public void PlayQueued(string animation)
		{
			AnimationState state = this[animation];
			if (state != null)
			{
				queue.Add(state);
			}
		}

		/// <summary>
		/// Stops every other state and the queue, and plays this one from where it is.
		/// </summary>
		public bool Play(string animation)
		{
			AnimationState played = this[animation];
			if (played == null)
			{
				return false;
			}
			queue.Clear();
			foreach (AnimationState state in states)
			{
				if (state != played)
				{
					state.enabled = false;
					state.time = 0;
				}
			}
			played.enabled = true;
			played.weight = 1;
			return true;
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		/// <summary>
		/// Unity poses the object at the states' times; clips here hold no curves to apply.
		/// </summary>
		public void Sample()
		{
		}

		/// <summary>
		/// Playing states advance by the frame time; at their clip's end they loop or stop, and when
		/// none plays the next queued one starts.
		/// </summary>
		private void Update()
		{
			bool playing = false;
			foreach (AnimationState state in states)
			{
				if (state.enabled)
				{
					state.time += Time.deltaTime;
					if (state.time >= state.length)
					{
						state.time = state.clip.wrapMode == WrapMode.Loop ? state.time - state.length : 0;
						state.enabled = state.clip.wrapMode == WrapMode.Loop;
					}
					playing |= state.enabled;
				}
			}
			if (!playing && queue.Count > 0)
			{
				AnimationState next = queue[0];
				queue.RemoveAt(0);
				next.enabled = true;
				next.weight = 1;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return states.ToArray().GetEnumerator();
		}
	}

	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		/// <summary>
		/// Hermite interpolation with flat tangents between the keys around time, held flat outside
		/// them.
		/// </summary>
		public float Evaluate(float time)
		{
			if (time <= keys[0].time)
			{
				return keys[0].value;
			}
			for (int i = 1; i < keys.Length; i++)
			{
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1];
					Keyframe b = keys[i];
					float s = (time - a.time) / (b.time - a.time);
					float s2 = s * s;
					float s3 = s2 * s;
					return (2 * s3 - 3 * s2 + 1) * a.value + (-2 * s3 + 3 * s2) * b.value;
				}
			}
			return keys[keys.Length - 1].value;
		}
	}
}
