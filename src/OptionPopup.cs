/*
 * Options popup that sets GameplayManager.IsGamePaused in Start and clears it when closed through
 * Close or the back key. Labels are filled from localization once; the sound and music icons are
 * redrawn from OptionsManager after each toggle. Restart goes through a ConfirmationPopup whose
 * accept callback resets progression, the level, emergencies and each furniture item, then closes
 * this popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DRAVATRO_Window;

//----------------------------------------------------------------------------------------------
// Opened from the HUD; the game is paused while it is open.
public class OptionPopup : Window
{
	[SerializeField] public Text m_TitleLabel;
	[SerializeField] public Text m_SoundLabel;
	[SerializeField] public Text m_MusicLabel;
	[SerializeField] public Text m_HelpLabel;
	[SerializeField] public Text m_CreditsLabel;
	[SerializeField] public Text m_RestartLabel;

	[SerializeField] public Image m_SoundIcon;
	[SerializeField] public Image m_MusicIcon;
	[SerializeField] public Sprite m_SpriteOn;
	[SerializeField] public Sprite m_SpriteOff;

	//--------------------------------------
	protected override void Start()
	{
		base.Start();

		Singleton<GameplayManager>.Instance.IsGamePaused = true;

		m_TitleLabel.text = Singleton<LocalizationManager>.Instance.GetString("id_Settings_Option");
		m_SoundLabel.text = Singleton<LocalizationManager>.Instance.GetString("id_Settings_Sound");
		m_MusicLabel.text = Singleton<LocalizationManager>.Instance.GetString("id_Settings_Music");
		m_HelpLabel.text = Singleton<LocalizationManager>.Instance.GetString("id_Settings_Help");
		m_CreditsLabel.text = Singleton<LocalizationManager>.Instance.GetString("id_Settings_Credits");
		m_RestartLabel.text = Singleton<LocalizationManager>.Instance.GetString("id_Settings_Reset");

		ShowToggles();
	}

	//--------------------------------------
	void ShowToggles()
	{
		// The icons are read back from OptionsManager, so they show what the manager holds after a
		// toggle, not a local flag.
		m_SoundIcon.sprite = Singleton<OptionsManager>.Instance.SoundsActive ? m_SpriteOn : m_SpriteOff;
		m_MusicIcon.sprite = Singleton<OptionsManager>.Instance.MusicActive ? m_SpriteOn : m_SpriteOff;
	}

	//--------------------------------------
	void Close()
	{
		Singleton<GameplayManager>.Instance.IsGamePaused = false;
		CloseWindow(false);
	}

	//--------------------------------------
	public void OnClick_Sound()
	{
		Singleton<OptionsManager>.Instance.SoundsActive = !Singleton<OptionsManager>.Instance.SoundsActive;
		ShowToggles();
	}

	//--------------------------------------
	public void OnClick_Music()
	{
		Singleton<OptionsManager>.Instance.MusicActive = !Singleton<OptionsManager>.Instance.MusicActive;
		ShowToggles();
	}

	//--------------------------------------
	public void OnClick_Help()
	{
		// Help is pushed on top without closing this popup, so the game stays paused while Help is
		// shown.
		Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.HelpPopup, 0, null, "Popups", 0);
	}

	//--------------------------------------
	public void OnClick_Credits()
	{
		// CreditsPopup comes back here with its Previous, or goes back to the game when it has scrolled
		Close();
		// Pushed on the default Windows layer, after this popup has left the stack and unpaused
		// the game.
		Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.CreditsPopup);
	}

	//--------------------------------------
	public void OnClick_Restart()
	{
		// LoadPopup is given SetupRestartPopup, which fills the popup's texts and sets Restart as
		// its accept callback.
		ConfirmationPopup.LoadPopup(SetupRestartPopup);
	}

	//--------------------------------------
	void SetupRestartPopup(ConfirmationPopup _popup)
	{
		_popup.SetInfoPopup(Singleton<LocalizationManager>.Instance.GetString("id_Restart_Title"), Singleton<LocalizationManager>.Instance.GetString("id_Restart_Text"));
		_popup.callback_Accept = Restart;
	}

	//--------------------------------------
	void Restart()
	{
		Singleton<ProgressionManager>.Instance.ResetData();
		Singleton<HospitalManager>.Instance.ResetLevel();
		Singleton<EmergencyManager>.Instance.ResetEmergency();

		foreach (FurnitureBehavior _furniture in Singleton<HospitalManager>.Instance.mFurnitureList)
		{
			_furniture.ResetFurniture();
		}

		// Close also unpauses, so play resumes with the reset state.
		Close();
	}

	//--------------------------------------
	public void OnClick_Close()
	{
		Close();
	}

	//--------------------------------------
	public override void OnBackAddedInstruction()
	{
		// The base closes through CloseWindow, which bypasses Close, so the pause has to be
		// cleared here.
		base.OnBackAddedInstruction();
		Singleton<GameplayManager>.Instance.IsGamePaused = false;
	}
}
