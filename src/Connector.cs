/*
 * Lets the player drag a non-receiver connector with the pointer; on release it plays a sound and
 * hands itself to m_Serum to check the drop. Connect snaps it to a world position and locks it
 * against further drags, while ResetPosition returns it to the local position it had in Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using RenneVan;

public class Connector : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public enum Type
	{
		Red,
		Green,
		Yellow
	}

	public Type m_Type;
	public mgSerum m_Serum;
	public bool m_IsReceiver = false;

	bool bConnected = false;
	bool bDragging = false;
	Vector3 oStartPos;

	void Awake()
	{
		oStartPos = transform.localPosition;
	}

	public bool IsConnected
	{
		get { return bConnected; }
	}

	public void Connect(Vector3 _Pos)
	{
		bConnected = true;
		transform.position = _Pos;
	}

	public void ResetPosition()
	{
		transform.localPosition = oStartPos;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (!m_IsReceiver && !bConnected)
		{
			bDragging = true;
			AudioManager.Instance.Play(AudioID_Global.mg02_pl_connect_up);
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (bDragging)
		{
			// Follows Input.mousePosition rather than eventData; z is kept so the connector stays
			// in its own plane.
			Vector3 oPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			oPos.z = transform.position.z;
			transform.position = oPos;
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (bDragging)
		{
			bDragging = false;
			AudioManager.Instance.Play(AudioID_Global.mg02_pl_connect_down);
			m_Serum.CheckConnectorConnection(this);
		}
	}
}
