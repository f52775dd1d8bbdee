/*
 * Nudges a button's first child RectTransform down by mDownValue units while the button is pressed
 * or hovered, and puts it back on release or exit. ButtonDown and ButtonUp share the bIsDown flag,
 * so an enter followed by a down moves the content only once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Btn_RollOverAdjust : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler {

  private Button      _Button;
  private RectTransform _Content;
  private bool        bIsDown = false;
  private Vector3     oOriginalPos;
  private int         mDownValue = 6;

  private void Awake() {
  _Button   = GetComponent<Button>();
  _Content  = transform.GetChild(0).GetComponent<RectTransform>();
  // The position is captured once here, and ButtonUp restores exactly this value.
  oOriginalPos = _Content.anchoredPosition;
  }

  void ButtonDown() {
  if (!bIsDown) {
    bIsDown = true;
    Vector3   oNewPos = _Content.anchoredPosition;
    oNewPos.y -= mDownValue;
    _Content.anchoredPosition = oNewPos;
  }
  }

  void ButtonUp() {
  if (bIsDown) {
    bIsDown = false;
    _Content.anchoredPosition = oOriginalPos;
  }  }

  public void OnPointerDown(PointerEventData eventData) {
  ButtonDown();
  }

  public void OnPointerUp(PointerEventData eventData) {
  ButtonUp();
  }

  public void OnPointerEnter(PointerEventData eventData) {
  ButtonDown();
  }

  public void OnPointerExit(PointerEventData eventData) {
  ButtonUp();
  }
}
