/*
 * Treats a short drag over a button as a release of the current ButtonMultiple button.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonScrollHelper : MonoBehaviour, IBeginDragHandler, IEndDragHandler {

	Vector2		m_StartPos;

	public float	m_MaxDistance		= 150.0f;

	public void OnBeginDrag( PointerEventData eventData )
	{
		m_StartPos				= eventData.position;
	}

	public void OnEndDrag( PointerEventData eventData )
	{
		// Squared lengths avoid a square root: with 150 the limit is 22500, so a 100-pixel drag
		// still counts as a press.
		if( Vector2.SqrMagnitude( m_StartPos - eventData.position ) < m_MaxDistance * m_MaxDistance )
		{
			eventData.dragging			= false;
			if( ButtonMultiple.m_CurrentButton != null )
				ButtonMultiple.m_CurrentButton.OnPointerUp( eventData );
		}
	}
}
