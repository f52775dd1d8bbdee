using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// A button of a scrolling list: it clicks on pointer up. Once a drag of the list has begun, the EventSystem sends the
// pointer up while dragging and no click; ButtonScrollHelper then sends the pointer up again, not dragging, when the
// drag stayed short, and the button pressed by that same press (m_CurrentButton) clicks.
public class ButtonMultiple : Button
{
	public static ButtonMultiple m_CurrentButton;

	Vector2 m_PressPosition;

	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown(eventData);
		m_CurrentButton = this;
		m_PressPosition = eventData.pressPosition;
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		base.OnPointerUp(eventData);
		if (!eventData.dragging && m_CurrentButton == this && eventData.pressPosition == m_PressPosition)
		{
			m_CurrentButton = null;
			if (interactable)
			{
				onClick.Invoke();
			}
		}
	}

	// the click is made in OnPointerUp
	public override void OnPointerClick(PointerEventData eventData)
	{
	}
}
