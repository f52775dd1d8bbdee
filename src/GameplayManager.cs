/*
 * Holds the game's pause and start flags and runs the treatment and tutorial flows that lock and
 * unlock the rest of the game. StartTreatment zooms the camera onto the furniture, disables input,
 * pauses, hides the HUD and opens the minigame popup one second later. EndTreatment reports the
 * result to that furniture, credits a saved patient on success and, two seconds later, releases
 * the camera and input and restores the HUD. OpenTutorial shows each section only the first time,
 * records it in ProgressionManager, and pauses the same way until CloseTutorial.
 */
using UnityEngine;
using System.Collections;
using DRAVATRO_Window;
using RenneVan;

public class GameplayManager : Singleton<GameplayManager>
{
	public enum MinigameType
	{
		None,
		Bandages,
		Serum,
		Checkup,
		Hearbeat,
		Mesurements,
		ConnectBones,
		SortingFiles,
		DrawingBlood,
		WashHand,
		RemoveCast,
		FindBrokenBones,
		PrepScanner
	}

	public bool m_win;
	public bool b_isGamePause;
	public Camera m_GameplayCam;
	public bool b_IsGameStart;
	[HideInInspector]
	public FurnitureBehavior _minigameLauncher;
	[HideInInspector]
	public MinigameType _minigameType;

	public bool bInTutorial;
	public HelpPopup.TutoSection mTutoriaPage;

	public bool IsGamePaused
	{
		get {
			return b_isGamePause;
		}
		set
		{
			b_isGamePause = value;
		}
	}

	public bool IsGameStart
	{
		get {
			return b_IsGameStart;
		}
		set
		{
			b_IsGameStart = value;
		}
	}

	public override void Awake ()
	{
		m_DontDestroyOnLoad = false;
		base.Awake ();
	}

	void Start ()
	{
		IntroScreen();
	}

	#region Public API

	public void StartTreatment( FurnitureBehavior _furniture, MinigameType _type )
	{
		_minigameLauncher = _furniture;
		_minigameType = _type;

		// FOV 35 with complete zoom: the camera flies to the furniture and stays there until
		// EndTreatmentDelay calls StopAutoPanTarget.
		CameraManager.Instance.SetAutoPanTarget( _furniture._transform, 35, true );

		InputManager.Instance.DetectionEnable = false;
		CameraManager.Instance.bFollowInput = false;
		IsGamePaused = true;
		HUDWindow.Instance.gameObject.SetActive( false );
		HUDWindow.Instance.RemoveAllHandTuto();

		// The popup appears one second later, while the camera is still moving.
		Invoke( "OpenMinigamePopup", 1 );

		AudioManager.Instance.PauseBank( AudioBankID.Audio_Music );
		AudioManager.Instance.Play( AudioID_Global.mu_pl_minigame );
	}

	private void OpenMinigamePopup()
	{
		WindowsManager.Instance.PushWindow( WindowID.ID.MinigamePresentPopup, 0, null, "Popups", 0 );
	}

	/// <summary>
	/// Needs a prior StartTreatment, since _minigameLauncher is used directly. Gameplay unpauses at
	/// once, but input and camera following return only after the 2-second delay.
	/// </summary>
	public void EndTreatment( bool bSuccess )
	{
		StartCoroutine ( EndTreatmentDelay ( 2 ) );

		IsGamePaused = false;

		_minigameLauncher.EndTreatment( bSuccess );
		
		if ( bSuccess )
		{
			HospitalManager.Instance.SavePatient();
		}

		if ( AudioManager.Instance.IsPlaying( AudioID_Global.mu_pl_minigame ) )
		{
			AudioManager.Instance.Stop(  AudioID_Global.mu_pl_minigame );
		}
		AudioManager.Instance.Play( AudioID_Global.mu_pl_game );
	}

	private IEnumerator EndTreatmentDelay( float _time )
	{
		yield return new WaitForSeconds( _time );
		CameraManager.Instance.StopAutoPanTarget();
		InputManager.Instance.DetectionEnable = true;
		CameraManager.Instance.bFollowInput = true;
		// Cleared only after the delay, so the launcher stays set throughout the close-up exit.
		_minigameLauncher = null;
		HUDWindow.Instance.gameObject.SetActive( true );
	}

	#endregion

	#region Screen intro-outtro
	void IntroScreen()
	{
	}
	public void OutroScreen( WindowID.ID _NextScreen )
	{
	}
	#endregion

	#region StartGame
	/// <summary>
	/// IsGameStart is also what EmergencyManager's timer waits for.
	/// </summary>
	public void StartGame()
	{
		b_IsGameStart = true;
		OpenTutorial( HelpPopup.TutoSection.Movement );
	}

	/// <summary>
	/// Each section's ProgressionManager flag is checked and set in one step, so a repeat call does
	/// nothing; None never opens.
	/// </summary>
	public void OpenTutorial( HelpPopup.TutoSection mPage )
	{
		bool _CanOpen = false;

		switch( mPage )
		{
		case HelpPopup.TutoSection.None:
			break;
		case HelpPopup.TutoSection.Movement:
			if ( !ProgressionManager.Instance.TutoMovement )
			{
				ProgressionManager.Instance.TutoMovement = true;
				_CanOpen = true;
			}
			break;
		case HelpPopup.TutoSection.Treatments:

			if ( !ProgressionManager.Instance.TutoTreatment )
			{
				ProgressionManager.Instance.TutoTreatment = true;
				_CanOpen = true;
			}
			break;
		case HelpPopup.TutoSection.Elevator:

			if ( !ProgressionManager.Instance.TutoElevator )
			{
				ProgressionManager.Instance.TutoElevator = true;
				_CanOpen = true;
			}
			break;
		case HelpPopup.TutoSection.Upgrade:

			if ( !ProgressionManager.Instance.TutoUpgrade )
			{
				ProgressionManager.Instance.TutoUpgrade = true;
				_CanOpen = true;
			}
			break;
		case HelpPopup.TutoSection.OpenDoors:
			
			if ( !ProgressionManager.Instance.TutoOpenDoor )
			{
				ProgressionManager.Instance.TutoOpenDoor = true;
				_CanOpen = true;
			}
			break;
		case HelpPopup.TutoSection.Nurse:
			if ( !ProgressionManager.Instance.TutoNurse )
			{
				ProgressionManager.Instance.TutoNurse = true;
				_CanOpen = true;
			}
			break;
		}

		if ( _CanOpen )
		{
			bInTutorial = true;
			mTutoriaPage = mPage;


			WindowsManager.Instance.PushWindow( WindowID.ID.HelpPopup, 0, null, "Popups", 0 );
			
			//Clean Step
			HospitalManager.Instance.RemoveActivePath();
			
			InputManager.Instance.DetectionEnable = false;
			CameraManager.Instance.bFollowInput = false;
			IsGamePaused = true;
		}
	}

	public void CloseTutorial()
	{
		// Only undoes the lock if a tutorial opened it, so a stray call does not unpause a running
		// treatment.
		if ( bInTutorial )
		{
			bInTutorial = false;
			mTutoriaPage = HelpPopup.TutoSection.None;
			InputManager.Instance.DetectionEnable = true;
			CameraManager.Instance.bFollowInput = true;
			IsGamePaused = false;
		}
	}

	#endregion
}
