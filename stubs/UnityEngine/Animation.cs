// Stand-in for Unity's Animator (parameters kept for read-back) and legacy Animation (clips played on scaled game time, with a queue).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private readonly Dictionary<string, int> triggerCounts = new Dictionary<string, int>();

		// Not Unity API: how often each trigger was set, so the host can print animation requests.
		public Dictionary<string, int> triggers
		{
			get { return triggerCounts; }
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			bool value;
			bools.TryGetValue(name, out value);
			return value;
		}

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		public float GetFloat(string name)
		{
			float value;
			floats.TryGetValue(name, out value);
			return value;
		}

		public void SetTrigger(string name)
		{
			int count;
			triggerCounts.TryGetValue(name, out count);
			triggerCounts[name] = count + 1;
		}
	}

	public class AnimationClip : Object
	{
		public float length;	// settable here so placeholder clips can be made
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public WrapMode wrapMode;

		public float length
		{
			get { return clip != null ? clip.length : 0f; }
		}
	}

	public class Animation : Behaviour
	{
		[SerializeField] private AnimationClip m_Animation;
		[SerializeField] private List<AnimationClip> m_Clips = new List<AnimationClip>();
		[SerializeField] private List<string> m_Names = new List<string>();
		public WrapMode wrapMode;
		public bool playAutomatically = true;

		private Dictionary<string, AnimationState> states;
		private AnimationState current;
		private readonly List<AnimationState> queue = new List<AnimationState>();
		private float lastTime;
		private bool autoPlayed;

		public AnimationClip clip
		{
			get { return m_Animation; }
			set
			{
				m_Animation = value;
				Find(null);
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				Advance();
				return Find(name);
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			m_Clips.Add(clip);
			m_Names.Add(newName);
			if (states != null)
			{
				Add(newName, clip);
			}
		}

		public bool IsPlaying(string name)
		{
			Advance();
			return current != null && current.name == name;
		}

		public bool Play()
		{
			return m_Animation != null && Play(m_Animation.name);
		}

		public bool Play(string animation)
		{
			Advance();
			AnimationState s = Find(animation);
			if (s == null)
			{
				return false;
			}
			queue.Clear();
			Begin(s);
			return true;
		}

		// The fade is not simulated: the new clip takes over at once.
		public void CrossFade(string animation, float fadeLength = 0.3f)
		{
			Play(animation);
		}

		// Plays when the clips before it have ended (at once if nothing plays).
		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f)
		{
			Advance();
			AnimationState s = Find(animation);
			if (s != null)
			{
				if (current == null)
				{
					Begin(s);
				}
				else
				{
					queue.Add(s);
				}
			}
			return s;
		}

		private AnimationState Find(string name)
		{
			if (states == null)
			{
				states = new Dictionary<string, AnimationState>();
				for (int i = 0; i < m_Clips.Count; i++)
				{
					Add(m_Names[i], m_Clips[i]);
				}
			}
			if (m_Animation != null && !states.ContainsKey(m_Animation.name))
			{
				Add(m_Animation.name, m_Animation);	// the default clip is playable by its name
			}
			AnimationState s;
			states.TryGetValue(name ?? "", out s);
			return s;
		}

		private void Add(string name, AnimationClip clip)
		{
			states[name] = new AnimationState { name = name, clip = clip, wrapMode = clip != null ? clip.wrapMode : WrapMode.Default };
		}

		private void Begin(AnimationState s)
		{
			if (current != s)
			{
				s.time = 0f;
			}
			current = s;
		}

		// Moves the playing clip on by the scaled time since the last call; a clip that is not
		// looping ends after its length and the next queued one starts.
		private void Advance()
		{
			float now = Time.time;
			if (!autoPlayed)
			{
				autoPlayed = true;
				lastTime = now;
				if (playAutomatically && current == null && m_Animation != null)
				{
					Begin(Find(m_Animation.name));
				}
			}
			float dt = now - lastTime;
			lastTime = now;
			while (current != null && dt > 0f)
			{
				WrapMode mode = current.wrapMode != WrapMode.Default ? current.wrapMode : wrapMode;
				float step = dt * current.speed;
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever || current.speed <= 0f || current.time + step < current.length)
				{
					current.time += step;
					break;
				}
				dt -= (current.length - current.time) / current.speed;
				current.time = 0f;
				current = null;
				if (queue.Count > 0)
				{
					current = queue[0];
					current.time = 0f;
					queue.RemoveAt(0);
				}
			}
		}
	}
}
