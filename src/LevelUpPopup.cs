/*
 * Pauses gameplay and announces what the latest level-up unlocked. A caller uses the static
 * LoadPopup to store one pending callback and push the window. When the window starts, it pauses
 * the game, hands itself to that callback once and clears it. It then reads the hospital manager's
 * newest furniture and character to pick a single item image and label, or a progress-complete
 * view when both are null. Resuming or going back unpauses the game and, if an item was shown,
 * asks the hospital manager to highlight it. Destruction fires callbackEnd.
 */
using UnityEngine;
using UnityEngine.UI;
using DRAVATRO_Window;
using RenneVan;

public class LevelUpPopup : Window
{
    public delegate void LoadedCallback(LevelUpPopup ao_Popup);
    /// <summary>
    /// This is static and shared by every instance. While it holds a value, LoadPopup refuses
    /// further requests until a popup's Start consumes it.
    /// </summary>
    static LoadedCallback m_LoadedCallback;

    public delegate void m_CallbackEnd();
    /// <summary>
    /// This is invoked from OnDestroy, so it runs whichever way the window is removed.
    /// </summary>
    public m_CallbackEnd callbackEnd;

    [SerializeField] public Text m_TitleLabel;
    [SerializeField] public Text m_MessageLabel;
    [SerializeField] public Text m_ItemLabel;

    // Upgrade elements

    [SerializeField] public Image mItem_Ambulance;
    [SerializeField] public Image mItem_BabyBed;
    [SerializeField] public Image mItem_ChildrenBed;
    [SerializeField] public Image mItem_Doctor;
    [SerializeField] public Image mItem_Growth;
    [SerializeField] public Image mItem_Heli;
    [SerializeField] public Image mItem_Nurse;
    [SerializeField] public Image mItem_Scanner;
    [SerializeField] public Image mItem_Surgery;
    [SerializeField] public Image mItem_Wheelchair;
    [SerializeField] public Image mItem_ProgressComplete;

    /// <summary>
    /// Records whether an unlocked item was shown. It is false only for the progress-complete view,
    /// which skips the highlight when the popup closes.
    /// </summary>
    private bool bNewElement = true;

    protected override void Start()
    {
        base.Start();
        // PAUSAR EL JUEGO
        Singleton<GameplayManager>.Instance.IsGamePaused = true;
        // The pending callback receives the instance after the pause is set and before
        // SetUpgradeImage fills the labels, and it is cleared so it fires once.
        if (m_LoadedCallback != null)
        {
            m_LoadedCallback.Invoke(this);
            m_LoadedCallback = null;
        }
        SetUpgradeImage();
    }

    private void SetUpgradeImage()
    {
        FurnitureBehavior _Furniture = Singleton<HospitalManager>.Instance.NewFurniture;
        CharacterBehavior _Char = Singleton<HospitalManager>.Instance.NewChars;
        // The flag is reset here, so each fill decides it anew.
        bNewElement = true;

        // Every item image is hidden first, so at most one is visible after the switches below.
        mItem_Ambulance.enabled = false;
        mItem_BabyBed.enabled = false;
        mItem_ChildrenBed.enabled = false;
        mItem_Doctor.enabled = false;
        mItem_Growth.enabled = false;
        mItem_Heli.enabled = false;
        mItem_Nurse.enabled = false;
        mItem_Scanner.enabled = false;
        mItem_Surgery.enabled = false;
        mItem_Wheelchair.enabled = false;
        mItem_ProgressComplete.enabled = false;

        // Each label's font is replaced only when the localization manager has a replacement for
        // it.
        if(Singleton<LocalizationManager>.Instance.GetLanguageNewFontInfo(m_TitleLabel.font) != null)
        {
            m_TitleLabel.font = Singleton<LocalizationManager>.Instance.GetLanguageNewFontInfo(m_TitleLabel.font).m_NewFont;
        }
        if(Singleton<LocalizationManager>.Instance.GetLanguageNewFontInfo(m_MessageLabel.font) != null)
        {
            m_MessageLabel.font = Singleton<LocalizationManager>.Instance.GetLanguageNewFontInfo(m_MessageLabel.font).m_NewFont;
        }
        if(Singleton<LocalizationManager>.Instance.GetLanguageNewFontInfo(m_ItemLabel.font) != null)
        {
            m_ItemLabel.font = Singleton<LocalizationManager>.Instance.GetLanguageNewFontInfo(m_ItemLabel.font).m_NewFont;
        }

        // A character is shown only when there is no new furniture. If both are set, the next
        // branch wins and the furniture is shown.
        if (_Char != null && _Furniture == null)
        {
            m_TitleLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Upgrade_Title);
            m_MessageLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Upgrade_Text);
            // Character types other than Doctor and Nurse enable no image and leave the item label
            // as it was.
            switch (_Char.mTypes)
            {
                case CharacterBehavior.CharTypes.Doctor:
                    mItem_Doctor.enabled = true;
                    m_ItemLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Upgrade_Doctor);
                    break;
                case CharacterBehavior.CharTypes.Nurse:
                    mItem_Nurse.enabled = true;
                    m_ItemLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Upgrade_Nurse);
                    break;
            }
        }
        else if (_Furniture != null)
        {
            m_TitleLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Upgrade_Title);
            m_MessageLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Upgrade_Text);
            // Furniture types not listed here enable no image and leave the item label as it was.
            switch (_Furniture.mFurnitureType)
            {
                case FurnitureBehavior.FurnitureType.BabyBed:
                    mItem_BabyBed.enabled = true;
                    m_ItemLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Upgrade_BabyBed);
                    break;
                case FurnitureBehavior.FurnitureType.Ambulance:
                    mItem_Ambulance.enabled = true;
                    m_ItemLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Upgrade_Ambulance);
                    break;
                case FurnitureBehavior.FurnitureType.Bed:
                    mItem_ChildrenBed.enabled = true;
                    m_ItemLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Upgrade_ChildBed);
                    break;
                case FurnitureBehavior.FurnitureType.GrowUp:
                    mItem_Growth.enabled = true;
                    m_ItemLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Upgrade_GrowthStation);
                    break;
                case FurnitureBehavior.FurnitureType.Helicopter:
                    mItem_Heli.enabled = true;
                    m_ItemLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Upgrade_Helicopter);
                    break;
                case FurnitureBehavior.FurnitureType.Surgery:
                    mItem_Surgery.enabled = true;
                    m_ItemLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Upgrade_Surgery);
                    break;
                case FurnitureBehavior.FurnitureType.Wheelchair:
                    mItem_Wheelchair.enabled = true;
                    m_ItemLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Upgrade_Wheelchair);
                    break;
                case FurnitureBehavior.FurnitureType.xRay:
                    mItem_Scanner.enabled = true;
                    m_ItemLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_Upgrade_Scanner);
                    break;
            }
        }
        else if (_Char == null && _Furniture == null)
        {
            bNewElement = false;
            mItem_ProgressComplete.enabled = true;
            m_TitleLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_UpgradeMax_Title);
            m_MessageLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_UpgradeMax_Text);
            // The item label is emptied because there is no item to name.
            m_ItemLabel.text = string.Empty;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // callbackEnd is only invoked when something has been assigned to it.
        if (callbackEnd != null)
        {
            callbackEnd.Invoke();
        }
    }

    public override void OnBackAddedInstruction()
    {
        // Going back does the same as the resume button: it unpauses the game and highlights the
        // new element if there is one.
        base.OnBackAddedInstruction();
        //REANUDAR EL JUEGO
        Singleton<GameplayManager>.Instance.IsGamePaused = false;

        if (bNewElement)
        {
            Singleton<HospitalManager>.Instance.HighLightNewElement();
        }
    }

    public void OnClick_Resume()
    {

        // Closing is requested through the state machine, and the unpause and highlight follow
        // straight after on the same call.
        m_SM.SetState(StateClosing);
        //REANUDAR EL JUEGO
        Singleton<GameplayManager>.Instance.IsGamePaused = false;
        Singleton<AudioManager>.Instance.Play(AudioID_Global.ui_pl_clic);
        
        if (bNewElement)
        {
            Singleton<HospitalManager>.Instance.HighLightNewElement();
        }
    }

    /// <summary>
    /// Lets the loaded callback set the title and message text directly.
    /// </summary>
    public void SetInfoPopup(string _Title, string _message)
    {
        m_TitleLabel.text = _Title;
        m_MessageLabel.text = _message;
    }

    /// <summary>
    /// Returns false, without pushing a window, when a callback is already pending or the window
    /// manager is destroyed. Two calls before the first popup starts give true and then false. A
    /// null callback still pushes the window but does not block later calls.
    /// </summary>
    public static bool LoadPopup(LoadedCallback ao_Callback)
    {
        if (m_LoadedCallback == null && !Singleton<WindowsManager>.IsDestroyed())
        {
            m_LoadedCallback = ao_Callback;
            Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.LevelUpPopup);
            return true;
        }

        return false;
    }
}
