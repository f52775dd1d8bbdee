// Stand-in for the Unity engine: uGUI components (they keep their settings; EventSystem hit-tests the Graphics).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class Font : Object
	{
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public bool raycastTarget = true;

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		float m_FillAmount = 1f;

		public Sprite sprite;

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}

		// The size of the sprite in pixels.
		public void SetNativeSize()
		{
			if (sprite != null)
				rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
		public Font font;
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
	{
		public bool interactable = true;

		// Unity changes the look of the control here (colour tint, sprite swap); nothing is drawn in this stand-in.
		public virtual void OnPointerDown(PointerEventData eventData)
		{
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[System.Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left && isActiveAndEnabled && interactable)
				onClick.Invoke();
		}
	}

	public class LayoutElement : UIBehaviour
	{
		public virtual float minWidth { get; set; } = -1f;
	}
}
