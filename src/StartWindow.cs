using UnityEngine;
using UnityEngine.UI;
using DRAVATRO_Window;

//----------------------------------------------------------------------------------------------
// The splash: it starts the intro flight; CameraManager removes it (on a tap, or after its wait)
// and pushes the MainMenuWindow once the flight is done.
public class StartWindow : Window
{
	[SerializeField] public Text m_TitleLabel;
	[SerializeField] public Text m_TapToStartLabel;

	//--------------------------------------
	protected override void Start()
	{
		base.Start();

		m_TitleLabel.text = Singleton<LocalizationManager>.Instance.GetString("id_Splash_Title");
		m_TapToStartLabel.text = Singleton<LocalizationManager>.Instance.GetString("id_Splash_TapToStart_web");

		Singleton<CameraManager>.Instance.StartIntro();
	}
}
