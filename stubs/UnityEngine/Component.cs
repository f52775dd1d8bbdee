// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (Invoke, coroutines) and yield instructions.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.m_Transform; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		// The stand-in's own components (Animator, Animation, NavMeshAgent, AudioSource...) do their per-frame work here;
		// PlayerLoop calls it after LateUpdate on every enabled component of the objects active in the scene, as Unity
		// updates only those.
		internal virtual void EngineUpdate()
		{
		}
	}

	public class Behaviour : Component
	{
		internal bool m_IsEnabled = true;
		internal bool m_AwakeCalled;
		internal bool m_StartCalled;

		// OnEnable / OnDisable follow the change when the object is active in the hierarchy.
		public bool enabled
		{
			get { return m_IsEnabled; }
			set
			{
				if (m_IsEnabled == value)
					return;
				m_IsEnabled = value;
				if (m_AwakeCalled && m_GameObject.activeInHierarchy && !m_Destroyed)
					PlayerLoop.CallMessage(this, value ? "OnEnable" : "OnDisable");
			}
		}

		public bool isActiveAndEnabled { get { return m_IsEnabled && m_GameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		// Calls the method after 'time' seconds, also on an inactive object (as the game relies on: SetFurnitureActive(true, delay)).
		public void Invoke(string methodName, float time)
		{
			PlayerLoop.s_Invokes.Add(new PlayerLoop.Invocation { target = this, method = methodName, time = Time.s_Time + time });
		}

		public void CancelInvoke(string methodName)
		{
			PlayerLoop.s_Invokes.RemoveAll(i => i.target == (object)this && i.method == methodName);
		}

		// Runs to the first yield now; as in Unity it cannot start on an object inactive in the hierarchy.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!m_GameObject.activeInHierarchy)
			{
				Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine);
			PlayerLoop.s_Coroutines.Add(coroutine);
			PlayerLoop.Step(coroutine);
			return coroutine;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	// A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly System.Collections.Generic.Stack<IEnumerator> m_Stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object m_Wait;
		internal double m_WaitUntil;
		internal int m_LastFrame;
		internal bool m_Done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Stack.Push(routine);
		}
	}
}
