/*
 * Runs a scrolling credits roll. Start measures the credits panel, puts it at a fixed start
 * position and fills every text field from the localization manager. FixedUpdate then moves the
 * panel up by a fixed step on each physics tick until it reaches a y equal to its own height, and
 * at that point the window closes itself. OnClick_Previous closes the popup and opens the options
 * popup in its place.
 */
using UnityEngine;
using UnityEngine.UI;

using DRAVATRO_Window;

//----------------------------------------------------------------------------------------------
public class CreditsPopup : Window
{
	[SerializeField] public RectTransform m_CreditsTransform;
	[SerializeField] public Text m_CreditsTitle;

	[SerializeField] public Text m_ManagementTitle;
	[SerializeField] public Text m_ManagementLeft;
	[SerializeField] public Text m_ManagementRight;

	[SerializeField] public Text m_ProgrammerTitle;
	[SerializeField] public Text m_ProgrammerLeft;
	[SerializeField] public Text m_ProgrammerRight;

	[SerializeField] public Text m_CreativeTitle;
	[SerializeField] public Text m_CreativeLeft;
	[SerializeField] public Text m_CreativeRight;

	[SerializeField] public Text m_QATitle;
	[SerializeField] public Text m_QALeft;
	[SerializeField] public Text m_QARight;

	//--------------------------------------
    public float m_ScrollingSpeed = 2;
	/// <summary>
	/// The panel's own height, read in Start. It becomes the y the panel must reach before the
	/// window closes, so a taller panel scrolls for longer.
	/// </summary>
	private float m_ScrollingHeight;
	/// <summary>
	/// The anchored start position, 768 units below the anchor, so the roll begins off the bottom
	/// of the view.
	/// </summary>
	private Vector3 m_StartingPos = new Vector3(0f,-768, 0f);
	private Vector3 m_TargetPos;
    /// <summary>
    /// The scroll y is kept apart from the transform so that each tick adds one step to a known
    /// value and the result is written back as a fresh position.
    /// </summary>
    private float m_PosY;


    //--------------------------------------
	protected override void Start 
	( )
	{
        // The height must be read before the target is built from it two lines below.
        m_ScrollingHeight = m_CreditsTransform.sizeDelta.y;
        m_CreditsTransform.anchoredPosition = m_StartingPos;
		m_TargetPos = new Vector3 (0f,m_ScrollingHeight,0f);
        m_PosY = m_StartingPos.y;

		SetCredits();
	}

    //--------------------------------------
	protected override void FixedUpdate ()
	{
        if (m_PosY < m_TargetPos.y) 
        {
            // The step is per physics tick and is not scaled by time. With speed 2 and a height of
            // 1000, y climbs from -768 and reaches 1000 after 884 ticks, and the next tick closes
            // the window.
            m_PosY += m_ScrollingSpeed;
            m_CreditsTransform.anchoredPosition = new Vector2(0f, m_PosY);
		}
        else
        {
            // This runs once y has reached or passed the target, because the test above is
            // strictly less-than.
            CloseWindow(false);
        }
	}

    //--------------------------------------
	void SetCredits()
	{
		// Each section has a title and two columns, and each one is filled from its own
		// localization key.
		m_CreditsTitle.text = Singleton<LocalizationManager>.Instance.GetString("id_Settings_Credits");
		m_ManagementTitle.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Title01");
		m_ManagementLeft.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Left01");
		m_ManagementRight.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Right01");
		
		m_ProgrammerTitle.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Title02");
		m_ProgrammerLeft.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Left02");
		m_ProgrammerRight.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Right02");
		
		m_CreativeTitle.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Title3");
		m_CreativeLeft.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Left03");
		m_CreativeRight.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Right03");
		
		m_QATitle.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Title04");
		m_QALeft.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Left04");
		m_QARight.text = Singleton<LocalizationManager>.Instance.GetString("id_Credits_Right04");
	}

    //--------------------------------------
	public void OnClick_Previous()
    {
        // The credits window is closed before the options popup is pushed, so the options popup
        // takes its place.
        CloseWindow(false);
        Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.OptionPopup);
    }
}
