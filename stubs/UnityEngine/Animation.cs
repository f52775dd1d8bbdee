// Stand-in for the Unity engine: animation clips (a length and events, no curves) and the legacy Animation component.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode
	{
		Loop = 2
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;

		// Calls the event's function on every MonoBehaviour of the object, passing the parameter its signature asks for.
		internal void Send(GameObject target)
		{
			foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
			{
				MethodInfo method = PlayerLoop.FindMethod(behaviour.GetType(), functionName, true);
				if (method == null)
					continue;
				object[] args = null;
				ParameterInfo[] parameters = method.GetParameters();
				if (parameters.Length == 1)
				{
					Type p = parameters[0].ParameterType;
					object arg = null;
					if (p == typeof(string))
						arg = stringParameter;
					else if (p == typeof(float))
						arg = floatParameter;
					else if (p == typeof(int))
						arg = intParameter;
					else if (p == typeof(AnimationEvent))
						arg = this;
					args = new object[] { arg };
				}
				PlayerLoop.Call(behaviour, method, args);
			}
		}
	}

	public class AnimationClip : Object
	{
		List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public float length { get; set; }
		public WrapMode wrapMode { get; set; }

		public void AddEvent(AnimationEvent evt)
		{
			m_Events.Add(evt);
		}

		// Sends the events whose time lies in [from, to), and those at the clip's end once it is reached.
		internal void SendEvents(float from, float to, GameObject target)
		{
			foreach (AnimationEvent evt in m_Events)
			{
				if (evt.time >= from && (evt.time < to || (to >= length && evt.time <= length)))
					evt.Send(target);
			}
		}
	}

	// One clip playing: its time advances by deltaTime * speed; returns false when a non-looping clip has ended.
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;

		internal AnimationState(AnimationClip clip, string name)
		{
			this.clip = clip;
			this.name = name;
		}

		internal bool Advance(float deltaTime, GameObject target)
		{
			float from = time;
			time += deltaTime * speed;
			while (true)
			{
				clip.SendEvents(from, Mathf.Min(time, clip.length), target);
				if (time < clip.length)
					return true;
				if (clip.wrapMode != WrapMode.Loop || clip.length <= 0f)
				{
					time = clip.length;
					return false;
				}
				time -= clip.length;
				from = 0f;
			}
		}
	}

	// Legacy Animation: plays one clip at a time for its length, queued clips after it.
	public class Animation : Behaviour
	{
		public bool playAutomatically = true;

		AnimationClip m_Clip;
		List<AnimationState> m_States = new List<AnimationState>();
		List<AnimationState> m_Queue = new List<AnimationState>();
		AnimationState m_Playing;

		// The default clip; it gets a state of its own name.
		public AnimationClip clip
		{
			get { return m_Clip; }
			set
			{
				m_Clip = value;
				if (value != null && this[value.name] == null)
					AddClip(value, value.name);
			}
		}

		public bool isPlaying { get { return m_Playing != null; } }

		public AnimationState this[string name]
		{
			get { return m_States.Find(s => s.name == name); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			m_States.RemoveAll(s => s.name == newName);
			m_States.Add(new AnimationState(clip, newName));
		}

		public bool Play()
		{
			return m_Clip != null && Play(m_Clip.name);
		}

		// As in Unity, playing the state that already plays does not rewind it.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
				return false;
			if (m_Playing != null && m_Playing != state)
				m_Playing.time = 0f;
			m_Playing = state;
			return true;
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public AnimationState PlayQueued(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
				return null;
			if (m_Playing == null)
				Play(animation);
			else
				m_Queue.Add(state);
			return state;
		}

		// A copy has the same clips in fresh states, none playing.
		internal override void OnCloned()
		{
			m_States = m_States.ConvertAll(s => new AnimationState(s.clip, s.name));
			m_Queue = new List<AnimationState>();
			m_Playing = null;
		}

		// The default clip starts when the component is enabled.
		void OnEnable()
		{
			if (playAutomatically)
				Play();
		}

		internal override void EngineUpdate()
		{
			AnimationState state = m_Playing;
			if (state != null && !state.Advance(Time.deltaTime, gameObject) && m_Playing == state)
			{
				state.time = 0f;
				m_Playing = null;
				if (m_Queue.Count > 0)
				{
					m_Playing = m_Queue[0];
					m_Queue.RemoveAt(0);
				}
			}
		}
	}
}
