// Stand-in for the Unity engine: legacy Animation, Animator and the audio components. No bones move
// and no sound is heard; states keep their time, weight and layer, and a clip never added is a
// blank placeholder of length 1 s. Sources keep clip, volume, pitch and whether they play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum AnimationBlendMode { Blend, Additive }

	public class TrackedReference
	{
		public static implicit operator bool(TrackedReference r) { return !ReferenceEquals(r, null); }
	}

	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode;
	}

	public class AnimationState : TrackedReference
	{
		public string name;
		public float speed = 1, weight, time, length = 1;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		public AnimationClip clip;
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
		public void AddMixingTransform(Transform mix) { }
		public void AddMixingTransform(Transform mix, bool recursive) { }
		/// <summary>Playing: a Once clip until its end, a looping or ClampForever one until stopped.</summary>
		internal bool Running { get { return enabled && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || time < length); } }
	}

	public class Animation : Behaviour
	{
		public List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = states.Find(x => x.name == name);
				if (s == null)
				{
					s = new AnimationState { name = name, wrapMode = wrapMode };
					states.Add(s);
				}
				return s;
			}
		}
		public void AddClip(AnimationClip c, string newName)
		{
			AnimationState s = this[newName];
			s.clip = c;
			if (c != null) { s.length = c.length; if (c.wrapMode != WrapMode.Default) s.wrapMode = c.wrapMode; }
		}

		/// <summary>Plays a state from its start unless it is running; the others of its layer stop.</summary>
		public bool Play(string name) { Start(this[name]); return true; }
		public bool Play() { return Play(clip != null ? clip.name : states.Count > 0 ? states[0].name : "default"); }
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Stop() { foreach (AnimationState s in states) Halt(s); }
		public void Stop(string name) { Halt(this[name]); }

		void Start(AnimationState s)
		{
			foreach (AnimationState other in states)
				if (other != s && other.layer == s.layer && other.blendMode == s.blendMode) Halt(other);
			if (!s.Running) s.time = 0;
			s.enabled = true;
			s.weight = 1;
		}
		static void Halt(AnimationState s) { s.enabled = false; s.weight = 0; s.time = 0; }

		internal override void EngineUpdate(float deltaTime)
		{
			if (!enabled) return;
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += deltaTime * s.speed;
				if ((s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong) && s.length > 0 && s.time >= s.length) s.time %= s.length;
			}
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		public void SetInteger(string name, int value) { parameters[name] = value; }
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, time;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>The last sound started on this source and the volume it was started at.</summary>
		public AudioClip lastPlayed { get; private set; }
		public float lastVolume { get; private set; }

		public void Play() { isPlaying = clip != null; time = 0; Played(clip, volume); }
		public void Stop() { isPlaying = false; time = 0; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
		public void PlayOneShot(AudioClip c, float volumeScale) { Played(c, volume * volumeScale); }
		void Played(AudioClip c, float v) { lastPlayed = c; lastVolume = v; }

		internal override void EngineUpdate(float deltaTime)
		{
			if (!isPlaying || clip == null) return;
			time += deltaTime * pitch;
			if (time >= clip.length) { if (loop) time %= clip.length; else Stop(); }
		}
	}

}

namespace UnityEngine
{
	/// <summary>Kept as a type only: the game holds curves in fields and never evaluates them.</summary>
	[Serializable]
	public class AnimationCurve { }
}
