/*
 * Instruction popup shown before a minigame. Start turns GameplayManager's minigame type into an
 * index shared by two parallel tables: one gives the localization key part, the other the minigame
 * window. The start button closes it and pushes that window on the Popups layer; the close button
 * and the back key call EndTreatment(false).
 */
using UnityEngine;
using UnityEngine.UI;
using DRAVATRO_Window;

//----------------------------------------------------------------------------------------------
// Pushed by GameplayManager.StartTreatment: the instructions of the chosen minigame, then the minigame.
public class MinigamePresentPopup : Window
{
	// Both in the order of GameplayManager.MinigameType, after None.
	static readonly string[] m_InstructionNames =
	{
		"Bandages", "Serum", "Routine", "Heartbeat", "Measurements", "Bones",
		"SortFiles", "DrawBlood", "WashHands", "RemoveCast", "XRay", "PrepareScanner"
	};
	static readonly WindowID.ID[] m_MinigameWindows =
	{
		WindowID.ID.mgBandages, WindowID.ID.mgSerum, WindowID.ID.mgRoutineCheckupPopup, WindowID.ID.mgHeartBeatPopup,
		WindowID.ID.mgMesurementPopup, WindowID.ID.mgConnectBones, WindowID.ID.mgSortingFilesPopup, WindowID.ID.mgDrawingBloodPopup,
		WindowID.ID.mgWashHand, WindowID.ID.mgRemoveCastPopup, WindowID.ID.mgFindBrokenBones, WindowID.ID.mgPrepScanner
	};

	[SerializeField] public Text m_TitleLabel;
	[SerializeField] public Text m_MessageLabel;
	[SerializeField] public Text m_StartLabel;

	int m_Minigame;

	//--------------------------------------
	protected override void Start()
	{
		base.Start();

		// Minus 1 skips None, so the first type after it is index 0; None itself would give -1,
		// out of range of both tables.
		m_Minigame = (int)Singleton<GameplayManager>.Instance._minigameType - 1;

		// Keys are built as id_Instruction_<name>_Title and _Text, for example
		// id_Instruction_Serum_Title for index 1.
		m_TitleLabel.text = Singleton<LocalizationManager>.Instance.GetString("id_Instruction_" + m_InstructionNames[m_Minigame] + "_Title");
		m_MessageLabel.text = Singleton<LocalizationManager>.Instance.GetString("id_Instruction_" + m_InstructionNames[m_Minigame] + "_Text");
		m_StartLabel.text = Singleton<LocalizationManager>.Instance.GetString("id_Instruction_StartBtn");
	}

	//--------------------------------------
	public void OnClick_Start()
	{
		CloseWindow(false);
		// This popup has already left the stack, so the minigame becomes the top window that gets
		// the back key.
		Singleton<WindowsManager>.Instance.PushWindow(m_MinigameWindows[m_Minigame], 0, null, "Popups", 0);
	}

	//--------------------------------------
	public void OnClick_Close()
	{
		CloseWindow(false);
		Singleton<GameplayManager>.Instance.EndTreatment(false);
	}

	//--------------------------------------
	public override void OnBackAddedInstruction()
	{
		// The base closes the popup; the treatment is then ended as with the close button.
		base.OnBackAddedInstruction();
		Singleton<GameplayManager>.Instance.EndTreatment(false);
	}
}
