/*
 * Names of the window prefabs: WindowsManager loads each by this name and names the instance after
 * it, so RemoveWindow finds windows through the same text.
 */
namespace DRAVATRO_Window
{
	// The windows WindowsManager opens; each is the prefab Resources "Windows/<ID>"
	public class WindowID
	{
		public enum ID
		{
			StartWindow,
			MainMenuWindow,
			HUDWindow,
			OptionPopup,
			CreditsPopup,
			HelpPopup,
			MessagePopup,
			ConfirmationPopup,
			LevelUpPopup,
			MinigamePresentPopup,
			mgBandages,
			mgSerum,
			mgRoutineCheckupPopup,
			mgHeartBeatPopup,
			mgMesurementPopup,
			mgConnectBones,
			mgSortingFilesPopup,
			mgDrawingBloodPopup,
			mgWashHand,
			mgRemoveCastPopup,
			mgFindBrokenBones,
			mgPrepScanner,
			ShopWindow,
			CharacterSelectorWindow,
			LevelSelectorWindow,
			TestSelectorWindow
		}
	}
}
