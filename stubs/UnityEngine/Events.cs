// Stand-in for the Unity engine: UnityEvent and UnityAction. Object.Instantiate copies the listeners, as Unity copies those
// set in the editor; a listener that is a method of an object in the copied hierarchy then calls the copy's method.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		List<UnityAction> m_Listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			m_Listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in m_Listeners.ToArray())
				call();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0>
	{
		List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			m_Listeners.Add(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in m_Listeners.ToArray())
				call(arg0);
		}
	}
}
