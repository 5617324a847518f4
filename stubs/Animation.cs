// Stand-in for Unity's animation: the Animator keeps its parameters and current state (no clip
// plays, so the host or a test sends an animation event's method by SendMessage, as the animator
// would); AnimationCurve evaluates its keys.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string m_Name;
		public float normalizedTime, length;
		public bool IsName(string name) { return m_Name == name || m_Name != null && m_Name.EndsWith("." + name); }
	}

	// No clip plays, so the animator is never between two states.
	public struct AnimatorTransitionInfo
	{
		public bool IsName(string name) { return false; }
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		[NonSerialized] internal Dictionary<string, object> m_Params = new Dictionary<string, object>();
		[NonSerialized] internal string m_State;
		[NonSerialized] float m_StateStart;

		public void SetTrigger(string name) { m_Params[name] = true; }
		public void SetBool(string name, bool value) { m_Params[name] = value; }
		public void SetFloat(string name, float value) { m_Params[name] = value; }
		public bool GetBool(string name) { object v; return m_Params.TryGetValue(name, out v) && v is bool && (bool)v; }
		public float GetFloat(string name) { object v; return m_Params.TryGetValue(name, out v) && v is float ? (float)v : 0; }

		public void Play(string state) { Play(state, -1, 0); }
		public void Play(string state, int layer) { Play(state, layer, 0); }
		public void Play(string state, int layer, float normalizedTime) { m_State = state; m_StateStart = Time.time - normalizedTime; }
		/// <summary>
		/// The layer is ignored and length is fixed at 1, unlike Unity, which gives the state's
		/// length in seconds, so normalizedTime here is seconds since Play, times speed.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { m_Name = m_State, normalizedTime = (Time.time - m_StateStart) * speed, length = 1 };
		}
		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layer) { return new AnimatorTransitionInfo(); }
	}

	public class Animation : Behaviour
	{
		/// <summary>
		/// A plain field that Play and Stop flip, unlike Unity, where isPlaying is read-only and
		/// follows a clip actually playing.
		/// </summary>
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		// Cubic Hermite between the keys around t, clamped at the ends.
		public float Evaluate(float t)
		{
			if (keys == null || keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			if (t >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
			int i = 0;
			while (keys[i + 1].time < t) i++;
			Keyframe a = keys[i], b = keys[i + 1];
			float d = b.time - a.time, s = (t - a.time) / d, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * d * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * d * b.inTangent;
		}
	}
}
