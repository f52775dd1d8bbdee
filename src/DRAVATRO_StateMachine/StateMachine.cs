using System.Collections.Generic;

namespace DRAVATRO_StateMachine
{
	// Int states, each with LOAD (on entering), UPDATE (each OnUpdate) and UNLOAD (on leaving) callbacks.
	public class StateMachine
	{
		public enum CallbackType
		{
			LOAD,
			UPDATE,
			UNLOAD
		}

		public delegate void StateMachineCallback();

		Dictionary<int, StateMachineCallback[]> m_States = new Dictionary<int, StateMachineCallback[]>();

		// -1 until the first SetState
		public int CurrentState { get; private set; }

		public StateMachine()
		{
			CurrentState = -1;
		}

		public void AddState(int i_State)
		{
			m_States[i_State] = new StateMachineCallback[3];
		}

		public void AddCallback(int i_State, CallbackType i_Type, StateMachineCallback i_Callback)
		{
			m_States[i_State][(int)i_Type] += i_Callback;
		}

		// Unloads the current state, then loads the new one (also when it is the same state)
		public void SetState(int i_State)
		{
			Call(CurrentState, CallbackType.UNLOAD);
			CurrentState = i_State;
			Call(CurrentState, CallbackType.LOAD);
		}

		public void OnUpdate()
		{
			Call(CurrentState, CallbackType.UPDATE);
		}

		void Call(int i_State, CallbackType i_Type)
		{
			StateMachineCallback[] callbacks;
			if (m_States.TryGetValue(i_State, out callbacks) && callbacks[(int)i_Type] != null)
			{
				callbacks[(int)i_Type]();
			}
		}
	}
}
