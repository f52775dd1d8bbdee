// Stand-in for the Unity engine: EventSystem with its input module, raycasters and ExecuteEvents, driven by Input each frame.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}

	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IBeginDragHandler : IEventSystemHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler : IEventSystemHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}

	public abstract class UIBehaviour : MonoBehaviour
	{
	}

	public class BaseEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton
		{
			/// <summary>
			/// Only Left is defined here, unlike Unity, which also has Right and Middle.
			/// </summary>
			Left = 0
		}

		public Vector2 position;
		public Vector2 delta;
		public Vector2 pressPosition;
		public GameObject pointerEnter;
		public GameObject pointerPress;
		public GameObject pointerDrag;
		public bool eligibleForClick;
		public bool dragging;
		public InputButton button;
	}

	public enum EventTriggerType
	{
		PointerEnter = 0,
		PointerExit = 1,
		PointerDown = 2,
		PointerUp = 3,
		PointerClick = 4,
		Drag = 5,
		BeginDrag = 13,
		EndDrag = 14
	}

	public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
		IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (Entry entry in triggers.ToArray())
			{
				if (entry.eventID == id && entry.callback != null)
					entry.callback.Invoke(eventData);
			}
		}

		public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
		public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
		public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
		public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
		public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }
		public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
		public virtual void OnEndDrag(PointerEventData eventData) { Execute(EventTriggerType.EndDrag, eventData); }
	}

	// Marks a Camera whose view is hit-tested against colliders for pointer events.
	public class PhysicsRaycaster : MonoBehaviour
	{
	}

	// Pointer processing of Unity's EventSystem and touch input module, run from PlayerLoop.Tick whether or not
	// an EventSystem object is in the scene.
	public class EventSystem : UIBehaviour
	{
		/// <summary>
		/// The threshold is fixed here, unlike Unity, which reads it from
		/// EventSystem.pixelDragThreshold (10 by default) and lets it be changed.
		/// </summary>
		const float k_DragThreshold = 10f;

		internal static PointerEventData s_Pointer;

		internal static void Process()
		{
			Vector2 position = Input.mousePosition;
			if (s_Pointer == null && !Input.GetMouseButtonDown(0))
				return;
			GameObject current = RaycastAll(position);
			if (Input.GetMouseButtonDown(0))
			{
				s_Pointer = new PointerEventData();
				s_Pointer.position = position;
				s_Pointer.pressPosition = position;
				HandleEnterAndExit(s_Pointer, current);
				s_Pointer.eligibleForClick = true;
				GameObject pressed = ExecuteHierarchy<IPointerDownHandler>(current, s_Pointer, (h, e) => h.OnPointerDown(e));
				if (pressed == null)
					pressed = GetEventHandler<IPointerClickHandler>(current);
				s_Pointer.pointerPress = pressed;
				s_Pointer.pointerDrag = GetDragHandler(current);
			}

			PointerEventData pointer = s_Pointer;
			pointer.delta = position - pointer.position;
			pointer.position = position;
			if (Input.GetMouseButton(0))
			{
				HandleEnterAndExit(pointer, current);
				if (pointer.pointerDrag != null && pointer.delta.sqrMagnitude > 0f)
				{
					if (!pointer.dragging && (pointer.pressPosition - position).sqrMagnitude >= k_DragThreshold * k_DragThreshold)
					{
						Execute<IBeginDragHandler>(pointer.pointerDrag, pointer, (h, e) => h.OnBeginDrag(e));
						pointer.dragging = true;
					}
					if (pointer.dragging)
					{
						if (pointer.pointerPress != pointer.pointerDrag)
						{
							Execute<IPointerUpHandler>(pointer.pointerPress, pointer, (h, e) => h.OnPointerUp(e));
							pointer.eligibleForClick = false;
							pointer.pointerPress = null;
						}
						Execute<IDragHandler>(pointer.pointerDrag, pointer, (h, e) => h.OnDrag(e));
					}
				}
			}
			else
			{
				Execute<IPointerUpHandler>(pointer.pointerPress, pointer, (h, e) => h.OnPointerUp(e));
				GameObject clickHandler = GetEventHandler<IPointerClickHandler>(current);
				if (pointer.pointerPress != null && pointer.pointerPress == clickHandler && pointer.eligibleForClick)
					Execute<IPointerClickHandler>(pointer.pointerPress, pointer, (h, e) => h.OnPointerClick(e));
				pointer.eligibleForClick = false;
				pointer.pointerPress = null;
				// No drop event is sent in this stub. On release after a drag, Unity also sends
				// OnDrop up the parents of the object under the pointer, before OnEndDrag.
				if (pointer.pointerDrag != null && pointer.dragging)
					Execute<IEndDragHandler>(pointer.pointerDrag, pointer, (h, e) => h.OnEndDrag(e));
				pointer.dragging = false;
				pointer.pointerDrag = null;
				HandleEnterAndExit(pointer, null);
				s_Pointer = null;
			}
		}

		// The topmost UI Graphic under the point, else the nearest collider seen through a camera with a PhysicsRaycaster.
		static GameObject RaycastAll(Vector2 position)
		{
			GameObject ui = RaycastGraphics(position);
			if (ui != null)
				return ui;
			GameObject nearest = null;
			float nearestDistance = float.PositiveInfinity;
			foreach (PhysicsRaycaster raycaster in Object.FindObjectsOfType<PhysicsRaycaster>())
			{
				Camera cam = raycaster.GetComponent<Camera>();
				if (!raycaster.isActiveAndEnabled || cam == null || !cam.isActiveAndEnabled)
					continue;
				RaycastHit hit;
				if (Physics.Raycast(cam.ScreenPointToRay(position), out hit, cam.farClipPlane, ~0) && hit.distance < nearestDistance)
				{
					nearest = hit.collider.gameObject;
					nearestDistance = hit.distance;
				}
			}
			return nearest;
		}

		// A Graphic's screen rectangle is its world rectangle (position +- sizeDelta * lossyScale / 2) seen by Camera.main;
		// the one later in depth-first hierarchy order is drawn on top.
		static GameObject RaycastGraphics(Vector2 position)
		{
			Camera cam = Camera.main;
			if (cam == null)
				return null;
			Graphic top = null;
			List<int> topOrder = null;
			foreach (Graphic graphic in Object.FindObjectsOfType<Graphic>())
			{
				RectTransform rt = graphic.rectTransform;
				if (!graphic.raycastTarget || !graphic.isActiveAndEnabled || rt == null)
					continue;
				Vector3 scale = rt.lossyScale;
				// This is a centred rectangle with no rotation. Unity's raycaster tests the actual
				// RectTransform rectangle, which is offset from position when the pivot is not at
				// the centre.
				Vector3 half = new Vector3(rt.sizeDelta.x * scale.x, rt.sizeDelta.y * scale.y, 0f) * 0.5f;
				Vector3 a = cam.WorldToScreenPoint(rt.position - half);
				Vector3 b = cam.WorldToScreenPoint(rt.position + half);
				if (a.z <= 0f || position.x < Mathf.Min(a.x, b.x) || position.x > Mathf.Max(a.x, b.x)
					|| position.y < Mathf.Min(a.y, b.y) || position.y > Mathf.Max(a.y, b.y))
					continue;
				List<int> order = HierarchyOrder(rt);
				if (top == null || Compare(order, topOrder) > 0)
				{
					top = graphic;
					topOrder = order;
				}
			}
			return top != null ? top.gameObject : null;
		}

		// The sibling indices from the root down to the transform (roots in the order they were made).
		static List<int> HierarchyOrder(Transform t)
		{
			List<int> order = new List<int>();
			for (; t.parent != null; t = t.parent)
				order.Insert(0, t.GetSiblingIndex());
			order.Insert(0, PlayerLoop.s_Objects.IndexOf(t.gameObject));
			return order;
		}

		static int Compare(List<int> a, List<int> b)
		{
			for (int i = 0; i < a.Count && i < b.Count; i++)
			{
				if (a[i] != b[i])
					return a[i].CompareTo(b[i]);
			}
			return a.Count.CompareTo(b.Count);
		}

		// Enter goes to each object newly under the pointer (and its parents), exit to each it left.
		static void HandleEnterAndExit(PointerEventData pointer, GameObject target)
		{
			if (pointer.pointerEnter == target)
				return;
			List<GameObject> oldChain = Chain(pointer.pointerEnter);
			List<GameObject> newChain = Chain(target);
			foreach (GameObject go in oldChain)
			{
				if (!newChain.Contains(go))
					Execute<IPointerExitHandler>(go, pointer, (h, e) => h.OnPointerExit(e));
			}
			pointer.pointerEnter = target;
			foreach (GameObject go in newChain)
			{
				if (!oldChain.Contains(go))
					Execute<IPointerEnterHandler>(go, pointer, (h, e) => h.OnPointerEnter(e));
			}
		}

		static List<GameObject> Chain(GameObject go)
		{
			List<GameObject> chain = new List<GameObject>();
			for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
				chain.Add(t.gameObject);
			return chain;
		}

		// Calls every active and enabled component of the object that handles T.
		static void Execute<T>(GameObject target, PointerEventData eventData, Action<T, PointerEventData> call) where T : class, IEventSystemHandler
		{
			if (target == null)
				return;
			foreach (Component component in target.GetComponents<Component>())
			{
				T handler = component as T;
				if (handler == null || (component is Behaviour && !((Behaviour)component).isActiveAndEnabled))
					continue;
				try
				{
					call(handler, eventData);
				}
				catch (Exception e)
				{
					// As in Unity, a throwing handler does not stop the other components. The stub
					// writes the exception to standard error rather than the Unity log.
					Console.Error.WriteLine(e);
				}
			}
		}

		static bool Handles<T>(GameObject go) where T : class, IEventSystemHandler
		{
			foreach (Component component in go.GetComponents<Component>())
			{
				if (component is T && (!(component is Behaviour) || ((Behaviour)component).isActiveAndEnabled))
					return true;
			}
			return false;
		}

		// The first object from the target up its parents that handles T.
		static GameObject GetEventHandler<T>(GameObject target) where T : class, IEventSystemHandler
		{
			for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
			{
				if (Handles<T>(t.gameObject))
					return t.gameObject;
			}
			return null;
		}

		static GameObject ExecuteHierarchy<T>(GameObject target, PointerEventData eventData, Action<T, PointerEventData> call) where T : class, IEventSystemHandler
		{
			GameObject handler = GetEventHandler<T>(target);
			Execute(handler, eventData, call);
			return handler;
		}

		// Unity drags the first object up the parents with a drag handler (a ScrollRect has all three drag interfaces);
		// with no ScrollRect here, an object handling any of begin-drag, drag or end-drag takes the drag.
		static GameObject GetDragHandler(GameObject target)
		{
			for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
			{
				if (Handles<IDragHandler>(t.gameObject) || Handles<IBeginDragHandler>(t.gameObject) || Handles<IEndDragHandler>(t.gameObject))
					return t.gameObject;
			}
			return null;
		}
	}
}
