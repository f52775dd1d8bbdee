// Stand-in for the Unity engine: Animator keeps its parameters and the state last played; clips given by the host play with their events.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorControllerParameterType
	{
		Float = 1,
		Int = 3,
		Bool = 4,
		Trigger = 9
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;

		public bool IsName(string name)
		{
			return m_Name == name;
		}
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;

		Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		Dictionary<string, int> m_Integers = new Dictionary<string, int>();
		Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
		string m_State;
		AnimationState m_Playing;

		// Host API: the clip that plays when this state is played or this trigger is set.
		public void AddClip(string stateOrTrigger, AnimationClip clip)
		{
			m_Clips[stateOrTrigger] = clip;
		}

		public void SetFloat(string name, float value)
		{
			m_Floats[name] = value;
		}

		public float GetFloat(string name)
		{
			float value;
			m_Floats.TryGetValue(name, out value);
			return value;
		}

		public void SetInteger(string name, int value)
		{
			m_Integers[name] = value;
		}

		public void SetBool(string name, bool value)
		{
			m_Bools[name] = value;
		}

		// A trigger stays set until a clip given for it consumes it.
		public void SetTrigger(string name)
		{
			m_Bools[name] = true;
			if (m_Clips.ContainsKey(name))
			{
				m_Bools[name] = false;
				Play(name);
			}
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			m_State = stateName;
			AnimationClip clip;
			if (!m_Clips.TryGetValue(stateName, out clip))
			{
				m_Playing = null;
				return;
			}
			m_Playing = new AnimationState(clip, stateName);
			if (!float.IsNegativeInfinity(normalizedTime))
				m_Playing.time = normalizedTime * clip.length;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { m_Name = m_State };
		}

		// As in Unity, a copy starts with the same clips and fresh parameters, in no state.
		internal override void OnCloned()
		{
			m_Clips = new Dictionary<string, AnimationClip>(m_Clips);
			m_Floats = new Dictionary<string, float>();
			m_Integers = new Dictionary<string, int>();
			m_Bools = new Dictionary<string, bool>();
			m_State = null;
			m_Playing = null;
		}

		internal override void EngineUpdate()
		{
			if (m_Playing == null)
				return;
			AnimationState state = m_Playing;
			if (!state.Advance(Time.deltaTime * speed, gameObject) && m_Playing == state)
				m_Playing = null;
		}
	}
}
