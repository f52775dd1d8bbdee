/*
 * Start builds one panel per entry of m_Items under m_Content and hands it this window and its
 * item, so the panel can call OnBuy_Item back. OnBuy_Item asks BillingService about the item's
 * name, then opens a MessagePopup titled with that name and holding the localized result text.
 */
using UnityEngine;
using DRAVATRO_Window;
using Billing;

//----------------------------------------------------------------------------------------------
// Template shop: one ShopScrollPanel per item; buying asks the store's billing service.
public class ShopWindow : Window
{
	[System.Serializable]
	public class ShopItem
	{
		public string m_ItemName;
		public string m_ItemDescription;
		public Sprite m_ItemIcon;
	}

	[SerializeField] public ShopItem[] m_Items;
	[SerializeField] public ShopScrollPanel m_PanelPrefab;
	[SerializeField] public Transform m_Content;

	//--------------------------------------
	protected override void Start()
	{
		base.Start();

		foreach (ShopItem _item in m_Items)
		{
			ShopScrollPanel _panel = Instantiate(m_PanelPrefab);
			// Passing false keeps the prefab's local layout instead of its world position, so the
			// content layout places each panel.
			_panel.transform.SetParent(m_Content, false);
			_panel.SetupPanel(this, _item);
		}
	}

	//--------------------------------------
	public void OnBuy_Item(ShopItem _item)
	{
		// The item's name doubles as the store's product id; a false answer picks the
		// "id_Shop_NotPaid" text.
		string _result = BillingService.RequestPurchase(_item.m_ItemName) ? "id_Shop_Purchased" : "id_Shop_NotPaid";

		MessagePopup.LoadPopup(_popup => _popup.SetInfoPopup(_item.m_ItemName, Singleton<LocalizationManager>.Instance.GetString(_result)));
	}
}
