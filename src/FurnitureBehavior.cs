/*
 * Drives one piece of hospital furniture that holds at most one patient at a time. On Start it
 * registers with both PatientManager and HospitalManager. While the game runs and the furniture is
 * active, Update counts idle time since the last patient and time without a nurse; otherwise it
 * freezes the patient animator. SpawnPatient shows the patient and a need bubble, and assigning
 * AnchorDoctor removes or restores that bubble. StartTreatment picks a minigame by furniture type
 * and hands it to GameplayManager; a successful EndTreatment releases the staff and schedules the
 * patient's exit and the doctor's move with Invoke.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class FurnitureBehavior : MonoBehaviour
{
	/// <summary>
	/// Chooses the minigame pool in StartTreatment and the patient animator bool set in
	/// SpawnPatient; Awake turns off patient spawning for Washroom.
	/// </summary>
	public enum FurnitureType
	{
		Bed = 0,
		Reception,
		Surgery,
		GrowUp,
		BabyBed,
		xRay,
		Wheelchair,
		Ambulance,
		Helicopter,
		Washroom,
	}

	public int mPatientCountActivator = 0;
	public int m_ProceduralIndex = 0;

	bool m_IsInUse = false;
	bool m_IsActive = false;
	bool m_IsUpgrade = false;
	/// <summary>
	/// True from a successful EndTreatment until DeactivatePatient runs 2.5 seconds later, while
	/// the patient plays its healed animation.
	/// </summary>
	bool m_HaveLeaveAnim = false;

	public bool m_IsEmergency = false;

	public GameObject fx_Spawn;
	public GameObject fx_Success_go;
	fxSuccessController fx_Success_Controller;
	private Animator fx_Success;

	[HideInInspector] public Transform _transform;
	[HideInInspector] public GameObject _gameObject;
	/// <summary>
	/// Seconds since the last spawn; it only grows in Update while the game runs and the furniture
	/// is active, and SpawnPatient sets it back to 0.
	/// </summary>
	[HideInInspector] public float mLastPatient;
	/// <summary>
	/// Grows only while a patient is present and no nurse is anchored; SpawnPatient resets it to 0.
	/// </summary>
	[HideInInspector] public float mLastNurseVisit;
	bool m_InTreatment = false;
	bool m_HavePatient = false;

	private bool m_CanInteract = true;
	private bool m_CanSpawnPatient = true;
	private bool m_CanHaveNurse = true;

	public Transform m_TargetPos;
	public Transform m_AnchorPos;
	public Transform m_NursePos;
	public Transform mClearPos;

	public Animator m_FurnitureAnim;
	string mLastAnim = "";

	/// <summary>
	/// Set once in Awake from height: a y of 3.5 is above the median of 2 and gives floor 2, while
	/// a y of exactly 2 stays on floor 1.
	/// </summary>
	private int m_CurrentFloor = 1;
	private int m_MedianFloor_Y = 2;

	public Vector3 m_CloseUpCam_Modifier = Vector3.zero;
	public Vector3 m_PathRoot = Vector3.zero;
	public Vector3 m_NeedBubble_Offest = Vector3.zero;

	public GameObject fx_ActivePath;
	/// <summary>
	/// Records whether the patient animator is currently frozen, so Update changes its speed only
	/// on a pause or resume transition and not every frame.
	/// </summary>
	bool bIsPause = false;

	public GameObject mPatient;
	private Animator mPatientAnimator;

	public CharacterBehavior m_AnchorDoctor;
	public CharacterBehavior m_AnchorNurse;
	public CharacterBehavior m_TargetNurse;
	
	[HideInInspector] public NeedBubble oNeedBubble = null;
	/// <summary>
	/// Keeps the chosen minigame across failed attempts; only a successful EndTreatment clears it,
	/// so a retry replays the same game.
	/// </summary>
	GameplayManager.MinigameType CurrentMinigame = GameplayManager.MinigameType.None;

	public FurnitureType mFurnitureType;

	void Awake()
	{
		_transform = this.transform;
		_gameObject = this.gameObject;

		m_HavePatient = false;
		m_InTreatment = false;

		// The int overload of Random.Range excludes the maximum, so a new furniture starts with an
		// idle time between 1000 and 9999 seconds.
		mLastPatient = UnityEngine.Random.Range(1000, 10000);
		fx_ActivePath.SetActive(false);

		if (_transform.position.y > m_MedianFloor_Y)
		{
			m_CurrentFloor = 2;
		}
		
		if (mFurnitureType == FurnitureType.Washroom)
		{
			m_CanSpawnPatient = false;
		}
	}
	
	public virtual void Start()
	{
		if (fx_Spawn)
			fx_Spawn.SetActive (false);
		
		// fx_Success_go must be assigned, because EndTreatment calls into both components found
		// here without null checks.
		fx_Success = fx_Success_go.GetComponentInChildren<Animator> ();
		fx_Success_Controller = fx_Success_go.GetComponentInChildren<fxSuccessController> ();

		PatientManager.Instance.mFurnitureList.Add(this);
		HospitalManager.Instance.mFurnitureList.Add(this);

		if (mPatient != null)
		{
			// The animator is cached before the patient is hidden; Update, SpawnPatient and the
			// end of treatment all drive it through this reference.
			mPatientAnimator = mPatient.GetComponentInChildren<Animator> ();
			mPatient.SetActive(false);
		}
	}

	public virtual void Update()
	{
		// Timers advance only when all three conditions hold. Any other frame falls through to the
		// pause branch below.
		if (GameplayManager.Instance.IsGameStart && !GameplayManager.Instance.IsGamePaused && m_IsActive)
		{
			if (bIsPause)
			{
				bIsPause = false;
				if (mPatientAnimator)
				{
					mPatientAnimator.speed = 1f;
				}
			}
			mLastPatient += Time.deltaTime;

			// Time without a nurse counts only while a patient waits and m_AnchorNurse is null.
			if (m_HavePatient && m_AnchorNurse == null)
			{
				mLastNurseVisit += Time.deltaTime;
			}
		}
		else if (!bIsPause)
		{
			// Speed 0 freezes the patient mid-animation; the resume branch above sets it back to
			// 1.
			bIsPause = true;
			if (mPatientAnimator)
			{
				mPatientAnimator.speed = 0.0f;
			}
		}
	}

	public virtual void ResetFurniture()
	{
		m_HavePatient = false;
		m_InTreatment = false;

		if (mPatient != null)
		{
			mPatient.SetActive(false);
		}

		if (oNeedBubble != null)
		{
			oNeedBubble.Remove ();
			oNeedBubble = null;
		}
	}

	public virtual void DocReachPosition()
	{
	}

	/// <summary>
	/// Only an activation with a nonzero delay is deferred. A deactivation or a zero delay applies
	/// at once and cancels any pending delayed activation, so an earlier delayed activation cannot
	/// re-enable the furniture after it has been switched off.
	/// </summary>
	public virtual void SetFurnitureActive(bool _active, float mDelay = 0)
	{
		if(_active && mDelay != 0)
		{
			Invoke( "DoFurnitureActivate", mDelay);
		}
		else
		{
			CancelInvoke("DoFurnitureActivate");
			m_IsActive = _active;
			_gameObject.SetActive(_active);
		}
	}

	void DoFurnitureActivate()
	{
		m_IsActive = true;
		_gameObject.SetActive(true);
	}

	/// <summary>
	/// Marks the furniture occupied and restarts both timers before showing the patient.
	/// </summary>
	public void SpawnPatient()
	{
		mLastNurseVisit = 0;
		mLastPatient = 0;
		m_HavePatient = true;

		if (mPatient != null)
			mPatient.SetActive(true);

		if (fx_Spawn)
			fx_Spawn.SetActive (true);
		// The spawn effect shows for 2 seconds and StopSpawn then hides it.
		Invoke("StopSpawn", 2f);

		// No bubble is shown if a doctor is already anchored; the AnchorDoctor setter creates one
		// later if the doctor leaves while the patient is still waiting.
		if (oNeedBubble == null && m_AnchorDoctor == null)
		{
			oNeedBubble = CreateNeedBubble();
			oNeedBubble.PushNeed(_transform.position + m_NeedBubble_Offest, NeedBubble.icoContent.patientNeed, null, m_IsEmergency);
		}

		// Only these three types set a patient animator bool; the other types keep the patient's
		// default animation.
		switch (mFurnitureType)
		{
		case FurnitureType.GrowUp:
			if (mPatientAnimator)
			{
				mPatientAnimator.SetBool("Mesurement", true);
			} 
			break;
		case FurnitureType.Reception:

			if (mPatientAnimator)
			{
				mPatientAnimator.SetBool("Wait", true);
			}
			break;
		case FurnitureType.Wheelchair:
			if (mPatientAnimator)
			{
				mPatientAnimator.SetBool("Chair", true);
			}
			break;
		}
	}

	void StopSpawn()
	{
		if (fx_Spawn)
			fx_Spawn.SetActive (false);
	}

	/// <summary>
	/// Picks a new minigame only when none is pending; a pending one from a failed attempt is
	/// reused as it is.
	/// </summary>
	public void StartTreatment()
	{
		m_InTreatment = true;

		if (CurrentMinigame == GameplayManager.MinigameType.None)
		{
			int mTypeRollRate = UnityEngine.Random.Range(0, 100);
			List<GameplayManager.MinigameType> posibleMinigame = new List<GameplayManager.MinigameType>();
			switch (mFurnitureType)
			{
			case FurnitureType.Ambulance:
				posibleMinigame.Add(GameplayManager.MinigameType.Bandages);
				posibleMinigame.Add(GameplayManager.MinigameType.Serum);
				posibleMinigame.Add(GameplayManager.MinigameType.ConnectBones);
				posibleMinigame.Add(GameplayManager.MinigameType.DrawingBlood);
				posibleMinigame.Add(GameplayManager.MinigameType.FindBrokenBones);
				
				// Removing the previous pick avoids an immediate repeat. For Bed, a last pick of
				// Serum leaves {Bandages, Checkup}; two-item pools therefore alternate strictly.
				// Each pool has at least two entries and loses at most one, so the list passed on
				// is never empty.
				if (mLastAmbulance != GameplayManager.MinigameType.None)
				{
					posibleMinigame.Remove(mLastAmbulance);
				}

				mType = GetRandomMiniGame(posibleMinigame);
				mLastAmbulance = mType;
				
				break;
			case FurnitureType.Washroom:
				// Washroom always gets WashHand, and no mLast field is updated for it.
				mType = GameplayManager.MinigameType.WashHand;
				break;
			case FurnitureType.BabyBed:
				posibleMinigame.Add(GameplayManager.MinigameType.Hearbeat);
				posibleMinigame.Add(GameplayManager.MinigameType.Mesurements);
				
				if (mLastBabyBed != GameplayManager.MinigameType.None)
				{
					posibleMinigame.Remove(mLastBabyBed);
				}
				
				mType = GetRandomMiniGame(posibleMinigame);
				mLastBabyBed = mType;
				
				break;
			case FurnitureType.Bed:
				posibleMinigame.Add(GameplayManager.MinigameType.Bandages);
				posibleMinigame.Add(GameplayManager.MinigameType.Serum);
				posibleMinigame.Add(GameplayManager.MinigameType.Checkup);

				if (mLastBed != GameplayManager.MinigameType.None)
				{
					posibleMinigame.Remove(mLastBed);
				}

				mType = GetRandomMiniGame(posibleMinigame);
				mLastBed = mType;
				
				break;
			case FurnitureType.GrowUp:
				posibleMinigame.Add(GameplayManager.MinigameType.Mesurements);
				posibleMinigame.Add(GameplayManager.MinigameType.Checkup);

				if (mLastGrow != GameplayManager.MinigameType.None)
				{
					posibleMinigame.Remove(mLastGrow);
				}
				
				mType = GetRandomMiniGame(posibleMinigame);
				mLastGrow = mType;
				
				break;
			case FurnitureType.Helicopter:
				posibleMinigame.Add(GameplayManager.MinigameType.Bandages);
				posibleMinigame.Add(GameplayManager.MinigameType.Serum);
				posibleMinigame.Add(GameplayManager.MinigameType.ConnectBones);
				posibleMinigame.Add(GameplayManager.MinigameType.DrawingBlood);
				posibleMinigame.Add(GameplayManager.MinigameType.FindBrokenBones);
				posibleMinigame.Add(GameplayManager.MinigameType.RemoveCast);

				if (mLastHelicopter != GameplayManager.MinigameType.None)
				{
					posibleMinigame.Remove(mLastHelicopter);
				}
				
				mType = GetRandomMiniGame(posibleMinigame);
				mLastHelicopter = mType;
				
				break;
			case FurnitureType.Reception:
				posibleMinigame.Add(GameplayManager.MinigameType.SortingFiles);
				posibleMinigame.Add(GameplayManager.MinigameType.DrawingBlood);
				
				if (mLastReception != GameplayManager.MinigameType.None)
				{
					posibleMinigame.Remove(mLastReception);
				}
				
				mType = GetRandomMiniGame(posibleMinigame);
				mLastReception = mType;
				
				break;
			case FurnitureType.Surgery:
				posibleMinigame.Add(GameplayManager.MinigameType.ConnectBones);
				posibleMinigame.Add(GameplayManager.MinigameType.PrepScanner);
				
				if (mLastSurgery != GameplayManager.MinigameType.None)
				{
					posibleMinigame.Remove(mLastSurgery);
				}
				
				mType = GetRandomMiniGame(posibleMinigame);
				mLastSurgery = mType;
				
				break;
			case FurnitureType.Wheelchair:
				posibleMinigame.Add(GameplayManager.MinigameType.RemoveCast);
				posibleMinigame.Add(GameplayManager.MinigameType.Bandages);

				if (mLastWheelchair != GameplayManager.MinigameType.None)
				{
					posibleMinigame.Remove(mLastWheelchair);
				}
				
				mType = GetRandomMiniGame(posibleMinigame);
				mLastWheelchair = mType;
				
				break;
			case FurnitureType.xRay:
				posibleMinigame.Add(GameplayManager.MinigameType.FindBrokenBones);
				posibleMinigame.Add(GameplayManager.MinigameType.PrepScanner);
				
				if (mLastXray != GameplayManager.MinigameType.None)
				{
					posibleMinigame.Remove(mLastXray);
				}
				
				mType = GetRandomMiniGame(posibleMinigame);
				mLastXray = mType;
				
				break;
			}
			
			CurrentMinigame = mType;
		}
		else
		{
			mType = CurrentMinigame;
		}

		// GameplayManager receives this furniture together with the chosen minigame.
		GameplayManager.Instance.StartTreatment(this, mType);
	}

	/// <summary>
	/// Returns a uniformly random entry: the int Range excludes Count, so the index stays within 0
	/// to Count-1.
	/// </summary>
	private GameplayManager.MinigameType GetRandomMiniGame(List<GameplayManager.MinigameType> _gamePossibilities)
	{
		int mGameTypeRoll = UnityEngine.Random.Range(0, _gamePossibilities.Count);
		return _gamePossibilities[mGameTypeRoll];
	}

	/// <summary>
	/// A failed attempt only clears m_InTreatment. The patient, the anchored staff and
	/// CurrentMinigame stay in place for a retry.
	/// </summary>
	public void EndTreatment(bool bSuccess)
	{
		if (bSuccess)
		{
			fx_Success.SetTrigger ("fxPatientHealed");
			fx_Success_Controller.Play ();

			if (m_AnchorDoctor != null)
			{
				m_AnchorDoctor.EndTreatment();
			}

			m_HavePatient = false;
			// HaveLeaveAnim now reports true until DeactivatePatient clears it.
			m_HaveLeaveAnim = true;

			if (mPatientAnimator)
			{
				mPatientAnimator.SetBool("Healed", true);
			}

			// After 2.5 seconds DeactivatePatient hides the patient; by then the healed animation
			// has had that time to play.
			Invoke("DeactivatePatient", 2.5F);

			if (m_AnchorNurse != null)
			{
				m_AnchorNurse.EndTreatment();
			}

			EndInstruction();

			// Clearing the pending minigame means the next patient rolls a fresh one in
			// StartTreatment.
			CurrentMinigame = GameplayManager.MinigameType.None;
		}

		m_InTreatment = false;
        
	}

	/// <summary>
	/// The base version ignores _PushLeave and only schedules MoveDoctor after mWaitTime seconds;
	/// subclasses may override it.
	/// </summary>
	public virtual void EndInstruction(float mWaitTime = 2f, bool _PushLeave = false)
	{
		Invoke ("MoveDoctor", mWaitTime);
	}

	/// <summary>
	/// Reads AnchorDoctor when the invoke fires, not when it was scheduled, so a doctor released in
	/// the meantime is not moved.
	/// </summary>
	void MoveDoctor()
	{
		if (AnchorDoctor != null && mClearPos != null)
		{
			AnchorDoctor.WalkTo(mClearPos.position, null, false);
		}
	}

	/// <summary>
	/// Reuses the spawn effect as the exit effect and hides it again after 2 seconds. Resetting
	/// Healed lets the next patient start from its normal animation state.
	/// </summary>
	void DeactivatePatient()
	{
		m_HaveLeaveAnim = false;

		if (mPatientAnimator)
		{
			mPatientAnimator.SetBool("Healed", false);
		}

		if (mPatient != null)
			mPatient.SetActive(false);
		
		if (fx_Spawn)
			fx_Spawn.SetActive (true);

		Invoke("StopSpawn", 2f);
	}

	/// <summary>
	/// mLastAnim is recorded here; m_FurnitureAnim must be assigned, because neither this method
	/// nor StopAnim checks it.
	/// </summary>
	public void StartAnim(string _anim)
	{
		mLastAnim = _anim;
		m_FurnitureAnim.SetBool(_anim, true);
	}

	public void StopAnim(string _anim)
	{
		m_FurnitureAnim.SetBool(_anim, false);
	}

	/// <summary>
	/// Takes a pooled bubble and parents it under the HUD holder. Passing false for
	/// worldPositionStays keeps its local layout instead of its world position.
	/// </summary>
	NeedBubble CreateNeedBubble()
	{
		GameObject mBubble = PoolManager.Instance.GetObjectForType("NeedBubble", false);
		mBubble.transform.SetParent(HUDWindow.Instance.oBubbleHolder, false);

		return mBubble.GetComponent<NeedBubble>();
	}

	public bool IsUpgrade
	{
		get
		{ 
			return m_IsUpgrade;
		}
	}

	public bool IsActive
	{
		get
		{
			return m_IsActive;
		}

		set
		{
			m_IsActive = value;
		}
	}

	public bool CanSpawnPatient
	{
		get
		{ 
			return m_CanSpawnPatient;
		}

		set
		{
			m_CanSpawnPatient = value;
		}
	}

	public bool HaveLeaveAnim
	{
		get
		{ 
			return m_HaveLeaveAnim;
		}
	}

	public bool CanInteract
	{
		get
		{ 
			return m_CanInteract;
		}
		set
		{
			m_CanInteract = value;
		}
	}

	public bool CanHaveNurse
	{
		get
		{ 
			return m_CanHaveNurse;
		}
		
		set
		{ 
			m_CanHaveNurse = value;
		}
	}

	public int CurrentFloor
	{
		get
		{ 
			return m_CurrentFloor;
		}
	}

	public bool InTreatment
	{
		get
		{ 
			return m_InTreatment;
		}
	}

	public bool HavePatient
	{
		get
		{ 
			return m_HavePatient;
		}
	}

	/// <summary>
	/// mType holds the latest pick. Each mLast field remembers the previous pick for one furniture
	/// type; since these are instance fields, every furniture avoids only its own last game.
	/// </summary>
	GameplayManager.MinigameType mType = GameplayManager.MinigameType.None;
	GameplayManager.MinigameType mLastBed = GameplayManager.MinigameType.None;
	GameplayManager.MinigameType mLastReception = GameplayManager.MinigameType.None;
	GameplayManager.MinigameType mLastSurgery = GameplayManager.MinigameType.None;
	GameplayManager.MinigameType mLastGrow = GameplayManager.MinigameType.None;
	GameplayManager.MinigameType mLastBabyBed = GameplayManager.MinigameType.None;
	GameplayManager.MinigameType mLastXray = GameplayManager.MinigameType.None;
	GameplayManager.MinigameType mLastWheelchair = GameplayManager.MinigameType.None;
	GameplayManager.MinigameType mLastAmbulance = GameplayManager.MinigameType.None;
	GameplayManager.MinigameType mLastHelicopter = GameplayManager.MinigameType.None;

	public CharacterBehavior AnchorDoctor
	{
		get
		{
			return m_AnchorDoctor;
		}

		// The bubble is removed only while the furniture can be interacted with, and it is
		// recreated when the doctor is cleared with a patient still waiting. DocReachPosition runs
		// before the field is assigned, so an override still sees the previous doctor in
		// m_AnchorDoctor.
		set
		{
			if (value != null &&  oNeedBubble != null && m_CanInteract == true)
			{
				oNeedBubble.Remove();
				oNeedBubble = null;
			}

			if (value == null && m_HavePatient && oNeedBubble == null)
			{
				oNeedBubble = CreateNeedBubble();
				oNeedBubble.PushNeed(_transform.position + m_NeedBubble_Offest, NeedBubble.icoContent.patientNeed, null, m_IsEmergency);
			}

			if (value != null)
			{
				DocReachPosition();
			}

			m_AnchorDoctor = value;
		}
	}

	public CharacterBehavior AnchorNurse
	{
		get
		{
			return m_AnchorNurse;
		}

		set
		{
			m_AnchorNurse = value;
		}
	}

	public CharacterBehavior TargetNurse
	{
		get
		{
			return m_TargetNurse;
		}

		set
		{
			m_TargetNurse = value;
		}
	}
}
