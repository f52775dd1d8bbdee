/*
 * Shows a paged help popup. Each page is a GameObject in m_SectionImage paired with a dot in
 * m_Dots, and m_CurrentPage chooses which pair is highlighted. Start hides the navigation when the
 * gameplay manager reports a tutorial page other than None, and jumps to that page while a
 * tutorial runs. Previous and Next change the index and call SetupPopup again, which refreshes the
 * button states, the localized texts, the fonts and the visible page. Pressing OK or going back
 * ends the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using DRAVATRO_Window;

//----------------------------------------------------------------------------------------------
public class HelpPopup : Window
{
    /// <summary>
    /// Start casts this enum straight to a page index, so the order is the page order: Movement is
    /// page 0 and Nurse is page 5. None is only compared against and is never shown.
    /// </summary>
    public enum TutoSection
    {
        Movement,
        Elevator,
        Treatments,
        OpenDoors,
        Upgrade,
        Nurse,
        None
    }


    //---

    [SerializeField] public Button	m_Button_Prevous;
	[SerializeField] public Button	m_Button_Next;

	/// <summary>
	/// The number of dots sets the page count. m_SectionImage is indexed in step with it, so it
	/// needs at least as many entries.
	/// </summary>
	[SerializeField] public Image[]	m_Dots;
	[SerializeField] public GameObject[]	m_SectionImage;

	[SerializeField] public Sprite	m_SpriteDot_ACTIVE;
	[SerializeField] public Sprite	m_SpriteDot_INACTIVE;

	[SerializeField] public Text	m_Text_CurrentPage;
	[SerializeField] public Text	m_Text_Title;
	
	//---
	int m_CurrentPage;

	int m_PageCount;

	/// <summary>
	/// The highlighted dot is drawn at 47x47 and every other dot at 23x23.
	/// </summary>
	Vector2 mSize_ACTIVE = new Vector2(47,47);
	Vector2 mSize_INACTIVE = new Vector2(23,23);



    //--------------------------------------
	protected override void Start 
	( )
	{
        base.Start();

        // si estamos en tuto, desactivamos la posibilidad de cambiar de sección
        if ( Singleton<GameplayManager>.Instance.mTutoriaPage != TutoSection.None )
        {
            // During a tutorial the buttons and dots are hidden, so the player stays on the page
            // chosen below.
            ActivateNavigation(false);
        }
        else
        {
            ActivateNavigation(true);
        }
                


        // The count must be set before SetupPopup, which uses it for the Next button and the page
        // loop.
        m_PageCount = m_Dots.Length;

        // si estamos en tuto, arrancamos en el punto indicado
        if ( Singleton<GameplayManager>.Instance.bInTutorial )
        {
            // For example, Treatments gives page index 2. Outside a tutorial the index keeps its
            // default of 0.
            m_CurrentPage = (int)Singleton<GameplayManager>.Instance.mTutoriaPage;
        }
        SetupPopup();
    }

    //--------------------------------------
	void SetupPopup()
	{
        // The Previous button is greyed on the first page and Next on the last. Because the click
        // handlers do no bounds check, these states are what keep the index between 0 and the
        // count minus 1.
        if ( m_CurrentPage == 0 )
        {
            m_Button_Prevous.interactable = false;
        }
        else
        {
            m_Button_Prevous.interactable = true;
        }

        if ( m_CurrentPage == m_PageCount-1 )
        {
            m_Button_Next.interactable = false;
        }
        else
        {
            m_Button_Next.interactable = true;
        }

        // The suffix goes only on the body text key. Page index 2 reads "id_Help_Text03_web" and
        // "id_Help_Title03".
        string _Extra = "_web";

		m_Text_CurrentPage.text = Singleton<LocalizationManager>.Instance.GetString("id_Help_Text0"+(m_CurrentPage+1)+_Extra);
        m_Text_Title.text = Singleton<LocalizationManager>.Instance.GetString("id_Help_Title0"+(m_CurrentPage+1));  
        // The font is swapped only when the localization manager returns replacement info for the
        // current font.
        if(Singleton<LocalizationManager>.Instance.GetLanguageNewFontInfo(m_Text_Title.font) != null)
        {
            m_Text_Title.font = Singleton<LocalizationManager>.Instance.GetLanguageNewFontInfo(m_Text_Title.font).m_NewFont;
        }

        if(Singleton<LocalizationManager>.Instance.GetLanguageNewFontInfo(m_Text_CurrentPage.font) != null)
        {
            m_Text_CurrentPage.font = Singleton<LocalizationManager>.Instance.GetLanguageNewFontInfo(m_Text_CurrentPage.font).m_NewFont;
        }

        // Exactly one page object and its dot are switched on; all the others are switched off and
        // shrunk.
        for(int i=0; i<m_PageCount; i++)
        {
            if ( i == m_CurrentPage )
            {
                m_SectionImage[i].SetActive(true);
                m_Dots[i].sprite = m_SpriteDot_ACTIVE;
                m_Dots[i].rectTransform.sizeDelta = mSize_ACTIVE;
            }
            else
            {
                m_SectionImage[i].SetActive(false);
                m_Dots[i].sprite = m_SpriteDot_INACTIVE;
                m_Dots[i].rectTransform.sizeDelta = mSize_INACTIVE;
            }
        }
	}

    //--------------------------------------
    private void ActivateNavigation(bool _active )
    {

        // The buttons are hidden by turning off their GameObjects, while the dots only have their
        // Image component disabled and stay active.
        if ( _active )
        {
            m_Button_Prevous.gameObject.SetActive(true);
            m_Button_Next.gameObject.SetActive(true);

            foreach( Image img in m_Dots)
            {
                img.enabled = true;
            }
        }
        else
        {
            m_Button_Prevous.gameObject.SetActive(false);
            m_Button_Next.gameObject.SetActive(false);

            foreach( Image img in m_Dots)
            {
                img.enabled = false;
            }
        }
    }


   

    //--------------------------------------
    public override void OnBackAddedInstruction()
    {
        // After the base back handling, the tutorial is closed as well.
        base.OnBackAddedInstruction();
        

        // si un pop-up se ha añadido durante el tutorial... lo cerramos, fin del tuto
        Singleton<GameplayManager>.Instance.CloseTutorial();
    }
    

    //--------------------------------------
	public void OnClick_OK()
	{    
        // cuando estamos en tuto, al pulsar el OK, acaba el tuto
        Singleton<GameplayManager>.Instance.CloseTutorial();

        // The window removes itself by its ID through the window manager, after the tutorial has
        // been closed.
        Singleton<WindowsManager>.Instance.RemoveWindow(WindowID.ID.HelpPopup);
    }

    //--------------------------------------
    public void OnClick_Previous()
    {
        // There is no bounds check here; the interactable state set in SetupPopup keeps this from
        // running on page 0.
        m_CurrentPage--;
        SetupPopup();
    }

    //--------------------------------------
    public void OnClick_Next()
    {
        // The greyed Next button on the last page keeps this from going past the final page.
        m_CurrentPage++;
        SetupPopup();
    }
}
