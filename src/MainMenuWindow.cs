using UnityEngine;
using UnityEngine.UI;
using DRAVATRO_Window;

//----------------------------------------------------------------------------------------------
// Pushed by CameraManager at the end of the intro flight.
public class MainMenuWindow : Window
{
	[SerializeField] public Text m_StartLabel;

	//--------------------------------------
	protected override void Start()
	{
		base.Start();

		m_StartLabel.text = Singleton<LocalizationManager>.Instance.GetString("id_Splash_StartBtn");
	}

	//--------------------------------------
	public void OnClick_Start()
	{
		CloseWindow(false);

		// the intro being done, this pushes the HUD
		Singleton<CameraManager>.Instance.StartIntro();
		Singleton<GameplayManager>.Instance.StartGame();
	}
}
