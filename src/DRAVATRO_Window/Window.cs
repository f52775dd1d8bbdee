using UnityEngine;
using DRAVATRO_StateMachine;

namespace DRAVATRO_Window
{
	// A window opened by WindowsManager. m_SM (built in Start): 1 = opened, 3 = closing (closes the window as CloseWindow does).
	public class Window : MonoBehaviour
	{
		const int StateOpened = 1;
		const int StateClosing = 3;

		protected StateMachine m_SM;

		protected virtual void Start()
		{
			m_SM = new StateMachine();
			m_SM.AddState(StateOpened);
			m_SM.AddState(StateClosing);
			m_SM.AddCallback(StateClosing, StateMachine.CallbackType.LOAD, new StateMachine.StateMachineCallback(StateClosing_Load));
			m_SM.SetState(StateOpened);
		}

		protected virtual void Update()
		{
			if (m_SM != null)
			{
				m_SM.OnUpdate();
			}
		}

		protected virtual void FixedUpdate()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		// Called by WindowsManager when the back key is pressed and this window is on top: closes it
		public virtual void OnBackAddedInstruction()
		{
			CloseWindow(false);
		}

		// Takes the window off WindowsManager's stack and destroys it (at the end of the frame);
		// i_Immediate also hides it at once, so it gets no more updates this frame
		public void CloseWindow(bool i_Immediate)
		{
			Singleton<WindowsManager>.Instance.RemoveFromStack(this);
			if (i_Immediate)
			{
				gameObject.SetActive(false);
			}
			Destroy(gameObject);
		}

		void StateClosing_Load()
		{
			CloseWindow(false);
		}
	}
}
