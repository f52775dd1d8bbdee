/*
 * Shows one shop item and forwards its buy click to the owning ShopWindow. SetupPanel must run
 * before Start, because Start reads m_Data to fill the name, description and icon, and OnClick_Buy
 * needs m_Window.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopScrollPanel : MonoBehaviour {

  public Text     m_NameLabel;
  public Text     m_DescriptionLabel;
  public Button   m_BtnBuy;
  public Text     m_PriceLabel;
  public Image    m_Icon;
  [HideInInspector]
  public ShopWindow.ShopItem  m_Data;
  [HideInInspector]
  public GameObject m_Gameobject;

  ShopWindow    m_Window;

  void Start()
  {
    m_Gameobject  = gameObject;

    // If no data is set, the labels and icon keep their prefab values.
    if(m_Data != null)
    {
      m_NameLabel.text          = m_Data.m_ItemName;
      m_DescriptionLabel.text   = m_Data.m_ItemDescription;
      m_Icon.sprite             = m_Data.m_ItemIcon;

      bool    bAvailable  = true;
      if( !bAvailable )
      {
        m_PriceLabel.text   = "Unavailable";
      }
    }
  }


  public void SetupPanel( ShopWindow _window, ShopWindow.ShopItem _data )
  {
    m_Window  = _window;
    m_Data    = _data;
  }


  public void OnClick_Buy()
  {
    m_Window.OnBuy_Item( m_Data );
  }

}
