/*
 * Moves a doctor or nurse character around the hospital using a NavMeshAgent and a small state
 * machine built in Awake. WalkTo records a destination and optional target furniture and switches
 * to moving. Moving either walks to the destination and claims the furniture's doctor or nurse
 * anchor on arrival, or, when the target floor differs, walks to the elevator waiting spot on the
 * current floor. The elevator states pass the character to the ElevatorBehavior singleton, which
 * decides when it may enter and leave; idle then shows treatment prompts or starts nursing. Update
 * runs all of this only while the game is started, unpaused and the character active, and
 * otherwise freezes the animator and agent. The Path methods switch path-preview effects and
 * PathRenderer on and off while a route is drawn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RenneVan;
using DRAVATRO_StateMachine;

public class CharacterBehavior : MonoBehaviour
{
	/// <summary>
	/// The type chooses which anchor slot is claimed (AnchorDoctor or AnchorNurse) and whether
	/// nursing logic runs; CanMove is always false for Nurse.
	/// </summary>
	public enum CharTypes
	{
		Doctor,
		Nurse,
	}

	/// <summary>
	/// Each value is registered as an int with the StateMachine in InitStateMachine, and
	/// CurrentState casts back, so a new state also needs its AddState and callbacks there.
	/// </summary>
	public enum States
	{
		idle = 0,
		moving,
		waitElevator,
		enterElevator,
		idleElevator,
		leaveElevator,
		nursing,
	}

	public CharTypes mTypes;

	private Vector3 oStartRotation = new Vector3 (0f, -90f, 0f);
	private Vector3 oWantedStartPosition = new Vector3 (50, 0, 0);
	public int mCharacterIndex = 0;

	public int mPatientCountActivator = 0;

	public Animator m_PlayerAnimator; // reference to character animator
	/// <summary>
	/// Only SetCharacterActive and DoFurnitureActivate change this; while it is false, Update takes
	/// the pause branch.
	/// </summary>
	private bool m_IsActive = false;

	public bool IsActive {
		get {
			return m_IsActive;
		}
	}

	// TargetFloor is the floor where character want to go 
	public int TargetFloor {
		get {
			return m_TargetFloor;
		}
	}

	// CurrentFloor is a floor where the character is right now
	public int CurrentFloor {
		get {
			return m_CurrentFloor;
		}
	}

	//State machine vars
	private StateMachine m_SM;

	//NavMeshAgent for pathfinding
	private NavMeshAgent m_NavMeshAgent;

	/// <summary>
	/// Set once the pause branch has saved the agent velocity and disabled the agent, so the save
	/// happens only once and the restore happens on the first active frame afterwards.
	/// </summary>
	private bool bIsPause = false;

	private bool bHaveMoveInput = false;

	private bool bPauseNavMesh = false;
	private Vector3 oSavedVelocity = Vector3.zero;
	
	private Vector3 oStartPosition = Vector3.zero;
	private Vector3 oLastPosition = Vector3.zero;

	[HideInInspector]
	public Vector3 oTargetElevator = Vector3.zero;
	/// <summary>
	/// The point the moving state steers to: set by WalkTo, replaced by the furniture's anchor or
	/// nurse position when that slot is claimed, and zeroed by ClearPath.
	/// </summary>
	private Vector3 oTargetDestination = Vector3.zero;
	private Vector3 oCurrentDestination = Vector3.zero;

	/// <summary>
	/// Furniture the character was sent to; it stays set after arrival, so idle can retry WalkTo
	/// when the slot becomes free.
	/// </summary>
	private FurnitureBehavior oTargetFurniture;
	/// <summary>
	/// Furniture whose anchor slot this character currently holds; WalkTo releases the slot before
	/// any new move.
	/// </summary>
	private FurnitureBehavior oAnchorFurniture;
	
	private int m_TargetFloor = 1;
	private int m_CurrentFloor = 1;
	/// <summary>
	/// Height threshold between floors: y strictly above 2 means floor 2, so y = 3.5 gives floor 2
	/// and y = 2 gives floor 1.
	/// </summary>
	private int m_MedianFloor_Y = 2;

    public GameObject fx_ActivePath;
	public GameObject fx_DestinationPath;
	
	//cached transform
	[HideInInspector]
	public Transform _transform;
	private GameObject _gameObject;
	// cached rigidbody
	[HideInInspector]
	public  Rigidbody _rigidbody;
	[HideInInspector]
	public  BoxCollider _Mycollider;
	
	[HideInInspector]
	public  SplineTrailRenderer oTrailRenderer;
	
	static public int s_PlayerLayer = 10;
	static public int s_PlayerActiveLayer = 11;

	/// <summary>
	/// SetOrientation turns toward this rotation at mRotationSpeed degrees per second while
	/// bUpdateRotation is set, so a 180 degree turn at 360 takes half a second.
	/// </summary>
	private Quaternion oRotationToHave;
	
	private float mRotationSpeed = 360f;
	
	/// <summary>
	/// Arrival tolerance for the destination and for leaving the elevator; the short one is used
	/// for reaching the elevator waiting spot and the elevator itself.
	/// </summary>
	private float mDistanceClear = .5f;
	private float mDistanceClearShort = .2f;
	
	private bool bUpdateRotation = false;
	
	/// <summary>
	/// Remembers that "Side" was set, so it is reset to 0 just once when the path has fewer than
	/// two corners.
	/// </summary>
	private bool bOrientationchange = false;
	


	/// <summary>
	/// Pooled bubbles held while shown; state unloads and ResetCharacter remove them and null the
	/// field so a later state can create a new one.
	/// </summary>
	private NeedBubble oElevatorBubble;
	private NeedBubble oTreatmentBubble;

	//Nustring Part
	/*nurse part*/ 
	public FurnitureBehavior oNurseTarget = null;
	/*nurse part*/ private float mTimeNurseDone = 0f;
	[HideInInspector]
	public float mTimeSinceLastNursing = 0f; 
	/// <summary>
	/// The nursing state ends once mTimeNurseDone is strictly greater than this, so it lasts just
	/// over 10 seconds unless ended earlier.
	/// </summary>
	private float mTimeToNurse = 10f;
	/// <summary>
	/// Stops a nurse from starting nursing again at the same furniture; WalkTo without furniture
	/// clears it.
	/// </summary>
	[HideInInspector]
	public FurnitureBehavior oLastFurnitureTarget = null;
	/*nurse part*/ public Vector3 m_NurseWaitPos_modifier = Vector3.zero;

	/// <summary>
	/// Furniture whose fx_ActivePath highlight is on while a path is drawn; the Path methods switch
	/// it off before replacing or clearing it.
	/// </summary>
	[HideInInspector]
	public FurnitureBehavior oPathTarget;
	/// <summary>
	/// On the same floor, mTimeWalking counts up while moving; after mTimeToRun (4 s) the agent
	/// switches from 2 to 3.5 speed and the walk cap on the animator speed is lifted.
	/// </summary>
	private float mTimeWalking = 0;
	private float mWalkSpeed = 2;
	private float mRunSpeed = 3.5f;
	private float mTimeToRun = 4;
	private float mTargetSpeed = 0;
	private float mCurrentSpeed = 0;
	/// <summary>
	/// Rate of change of the animator "Speed" value per second: going from 0 to 0.5 takes 0.25 s.
	/// </summary>
	private float mCurrentSpeed_modifier = 2f;
	private bool bWalkSpeed = true;
	/// <summary>
	/// While set, CanMove is false; entering idle clears it, and other code sets it through
	/// MustCompleteThisMove.
	/// </summary>
	private bool bMustCompleteThisMove = false;

	/// <summary>
	/// Set when idle re-walks to emergency furniture and makes CanMove false; only the
	/// EmergencyVehicule setter clears it.
	/// </summary>
	private bool bEmergencyVehicule = false;

	private Vector3 oSafePos;

	// Use this for initialization:
	void Awake ()
	{
		_transform = transform;
		
		_gameObject = gameObject;

		_rigidbody = GetComponent<Rigidbody>();

		// The as-cast gives null if the collider is not a BoxCollider.
		_Mycollider = GetComponent<Collider> () as BoxCollider;

		m_NavMeshAgent = GetComponent<NavMeshAgent>();

		InitStateMachine ();

		if (m_PlayerAnimator)
			m_PlayerAnimator.SetFloat ("Speed", 0);
		if (m_PlayerAnimator)
			m_PlayerAnimator.SetFloat("Side", 0.5f);

		// The starting floor comes from the spawn height, using the same threshold as WalkTo.
		if (_transform.position.y > m_MedianFloor_Y)
			m_CurrentFloor = 2;

        if (fx_ActivePath != null)
			fx_ActivePath.SetActive (false);

		if (fx_DestinationPath != null)
		{
			// Moving the destination marker under the character's parent keeps it from following
			// the character as it walks.
			fx_DestinationPath.transform.parent = transform.parent;
            fx_DestinationPath.SetActive (false);
		}

		// Every move starts at walk speed; StateMoving_Update raises it and ClearPath lowers it
		// again.
		m_NavMeshAgent.speed = mWalkSpeed;
	}
	
	// Use this for initialization
	void Start ()
	{
		oStartPosition = _transform.position;
		
		// Registration uses the manager singletons, so they must exist before this Start runs.
		HospitalManager.Instance.mCharacterList.Add (this);
		if (mTypes == CharTypes.Nurse)
			NurseManager.Instance.mNurseList.Add (this);
	}
	
	protected void Update ()
	{
		// The state machine runs only when all three conditions hold; any of them failing takes
		// the pause branch.
		if (GameplayManager.Instance.IsGameStart && !GameplayManager.Instance.IsGamePaused && m_IsActive) {
			if (_rigidbody.IsSleeping ()) {
				_rigidbody.WakeUp ();
			}
			// The first active frame after a pause only restores the animator and agent; the state
			// machine resumes on the next frame.
			if (bIsPause) {
				bIsPause = false;
				if (m_PlayerAnimator)
					m_PlayerAnimator.speed = 1;
				// In idleElevator the agent must stay disabled because that state sets the
				// position directly.
				if (CurrentState != States.idleElevator)
					m_NavMeshAgent.enabled = true;
				m_NavMeshAgent.velocity = oSavedVelocity;
				if (bPauseNavMesh)
					m_NavMeshAgent.Stop ();
			} else {
				// The nursing cooldown counts only while the character is actively updated, not
				// during pauses.
				if (mTypes == CharTypes.Nurse) {
					mTimeSinceLastNursing += Time.deltaTime;
				}
				m_SM.OnUpdate ();
				SetWalkValue ();
			}
			if (Input.touchCount < 1 && bHaveMoveInput) {
				bHaveMoveInput = false;
				gameObject.layer = s_PlayerLayer;
			}
		} else {
			// Velocity is saved before the agent is disabled so that the resume branch can restore
			// it.
			if (!bIsPause) {
				bIsPause = true;
				if (m_PlayerAnimator)
					m_PlayerAnimator.speed = 0;
				oSavedVelocity = m_NavMeshAgent.velocity;
				m_NavMeshAgent.enabled = false;
			}
		}
	}

	void SetWalkValue ()
	{
		if (m_NavMeshAgent.enabled)
		{
			// Animator speed is the sum of absolute velocity components divided by 4: moving at 2
			// along x gives 0.5 and at 3.5 gives 0.875.
			mTargetSpeed = (Mathf.Abs (m_NavMeshAgent.velocity.x) + Mathf.Abs (m_NavMeshAgent.velocity.z) + Mathf.Abs (m_NavMeshAgent.velocity.y)) / 4;
			if (mTargetSpeed < 0)
				mTargetSpeed = 0;
			// While still walking, the value is capped at 0.5 so the walk animation plays; after
			// the run switch the cap is 1.
			if (bWalkSpeed && mTargetSpeed > .5f)
				mTargetSpeed = .5f;
			if (mTargetSpeed > 1)
				mTargetSpeed = 1;
			// The displayed speed ramps toward the target at mCurrentSpeed_modifier per second and
			// clamps so it never passes the target.
			if (mCurrentSpeed > mTargetSpeed)
			{
				mCurrentSpeed -= (Time.deltaTime * mCurrentSpeed_modifier);
				if (mCurrentSpeed < mTargetSpeed)
					mCurrentSpeed = mTargetSpeed;
			}
			else if (mCurrentSpeed < mTargetSpeed)
			{
				mCurrentSpeed += (Time.deltaTime * mCurrentSpeed_modifier);
				if (mCurrentSpeed > mTargetSpeed)
					mCurrentSpeed = mTargetSpeed;
			}
			if (m_PlayerAnimator)
				m_PlayerAnimator.SetFloat ("Speed", mCurrentSpeed);

			// "Side" is the angle between facing and the first path segment divided by 90, clamped
			// to 1 and negated when the segment lies to the left: 45 degrees right gives 0.5 and
			// 90 or more to the left gives -1.
			if (m_NavMeshAgent.path.corners.Length >= 2)
			{
				Vector3 oWantedVelocity = m_NavMeshAgent.path.corners [1] - m_NavMeshAgent.path.corners [0];
				float mAngle = Vector3.Angle (_transform.forward, oWantedVelocity);
				float mSide = Vector3.Dot (_transform.right, oWantedVelocity);
				
				float mValue = mAngle / 90f; // max angle = 90
				// need to make value between 0f to 1f
				if (mValue < 0)
					mValue = 0f;
				if (mValue > 1)
					mValue = 1;
				if (mSide < 0)
					mValue *= -1;
				
				if (m_PlayerAnimator)
					m_PlayerAnimator.SetFloat ("Side", mValue);
				bOrientationchange = true;
			}
			else if (bOrientationchange)
			{
				bOrientationchange = false;
				if (m_PlayerAnimator)
					m_PlayerAnimator.SetFloat ("Side", 0);
				
			}
		}
	}

	/// <summary>
	/// Registers every state with its callbacks; moving, enterElevator, leaveElevator and nursing
	/// have no UNLOAD, so they do no cleanup when left.
	/// </summary>
	void InitStateMachine()
	{
		m_SM = new StateMachine();

		m_SM.AddState ((int)States.idle);
		m_SM.AddState ((int)States.moving);
		m_SM.AddState ((int)States.waitElevator);
		m_SM.AddState ((int)States.enterElevator);
		m_SM.AddState ((int)States.idleElevator);
		m_SM.AddState ((int)States.leaveElevator);
		m_SM.AddState ((int)States.nursing);

		m_SM.AddCallback((int)States.idle, StateMachine.CallbackType.LOAD,  new StateMachine.StateMachineCallback(StateIdle_Enter));
		m_SM.AddCallback((int)States.idle, StateMachine.CallbackType.UPDATE,  new StateMachine.StateMachineCallback(StateIdle_Update));
		m_SM.AddCallback((int)States.idle, StateMachine.CallbackType.UNLOAD,  new StateMachine.StateMachineCallback(StateIdle_Unload));

		m_SM.AddCallback((int)States.moving, StateMachine.CallbackType.LOAD,  new StateMachine.StateMachineCallback(StateMoving_Enter));
		m_SM.AddCallback((int)States.moving, StateMachine.CallbackType.UPDATE,  new StateMachine.StateMachineCallback(StateMoving_Update));

		m_SM.AddCallback((int)States.waitElevator, StateMachine.CallbackType.LOAD,  new StateMachine.StateMachineCallback(StateWaitElevator_Enter));
		m_SM.AddCallback((int)States.waitElevator, StateMachine.CallbackType.UNLOAD,  new StateMachine.StateMachineCallback(StateWaitElevator_Unload));
		m_SM.AddCallback((int)States.waitElevator, StateMachine.CallbackType.UPDATE,  new StateMachine.StateMachineCallback(StateWaitElevator_Update));

		m_SM.AddCallback((int)States.enterElevator, StateMachine.CallbackType.LOAD,  new StateMachine.StateMachineCallback(StateEnterElevator_Enter));
		m_SM.AddCallback((int)States.enterElevator, StateMachine.CallbackType.UPDATE,  new StateMachine.StateMachineCallback(StateEnterElevator_Update));

		m_SM.AddCallback((int)States.idleElevator, StateMachine.CallbackType.LOAD,  new StateMachine.StateMachineCallback(StateIdleElevator_Load));
		m_SM.AddCallback((int)States.idleElevator, StateMachine.CallbackType.UPDATE,  new StateMachine.StateMachineCallback(StateIdleElevator_Update));
		m_SM.AddCallback((int)States.idleElevator, StateMachine.CallbackType.UNLOAD,  new StateMachine.StateMachineCallback(StateIdleElevator_Unload));

		m_SM.AddCallback((int)States.leaveElevator, StateMachine.CallbackType.UPDATE,  new StateMachine.StateMachineCallback(StateLeaveElevator_Update));

		m_SM.AddCallback((int)States.nursing, StateMachine.CallbackType.LOAD,  new StateMachine.StateMachineCallback(StateNursing_Load));
		m_SM.AddCallback((int)States.nursing, StateMachine.CallbackType.UPDATE,  new StateMachine.StateMachineCallback(StateNursing_Update));

		m_SM.SetState ((int)States.idle);
	}

	void StateIdle_Enter()
	{
		bMustCompleteThisMove = false;
	}

	void StateIdle_Update()
	{
		// Retries the move when the target's slot is free, covering a character that arrived while
		// another held the slot; WalkTo keeps the same furniture as target.
		if (oTargetFurniture != null)
		{
			if (oTargetFurniture.mFurnitureType != FurnitureBehavior.FurnitureType.Washroom && 
			    			((mTypes == CharTypes.Doctor && oTargetFurniture.AnchorDoctor == null && oTargetFurniture.CanInteract)
				  		  || (mTypes == CharTypes.Nurse && oTargetFurniture.AnchorNurse == null)))
			{
                WalkTo(oTargetFurniture.m_TargetPos.position, oTargetFurniture, false);

				if (oTargetFurniture.m_IsEmergency)
				{
					bEmergencyVehicule = true;
				}
			}
			else if (oTargetFurniture.mFurnitureType == FurnitureBehavior.FurnitureType.Washroom)
			{
				((Bathroom)oTargetFurniture).mWaitingDoor++;
				if (((mTypes == CharTypes.Doctor &&  oTargetFurniture.AnchorDoctor == null  && oTargetFurniture.CanInteract)
					  || (mTypes == CharTypes.Nurse && oTargetFurniture.AnchorNurse == null &&  oTargetFurniture.CanInteract)))
				{
                    WalkTo(oTargetFurniture.m_TargetPos.position, oTargetFurniture, false);
				}
			}
		}
		// Prompts are considered only while an anchor is held and no treatment bubble is already
		// shown.
		if (oAnchorFurniture != null && oTreatmentBubble == null)
		{
			//chek furniture
			if (mTypes == CharTypes.Doctor) {
				// A doctor is prompted at furniture that has a patient, or at a washroom, when no
				// treatment is running and it can interact.
				if (oAnchorFurniture.HavePatient || oAnchorFurniture.mFurnitureType == FurnitureBehavior.FurnitureType.Washroom) {
					if (!oAnchorFurniture.InTreatment && oAnchorFurniture.CanInteract) {
						AudioManager.Instance.Play (AudioID_Global.ch_pl_prompt, null);
						oTreatmentBubble = CreateNeedBubble ();
						oTreatmentBubble.PushNeed (_transform, NeedBubble.icoContent.action, this);
						oRotationToHave = oAnchorFurniture.m_AnchorPos.rotation;
						bUpdateRotation = true;
						if (m_PlayerAnimator)
							m_PlayerAnimator.SetBool ("Active", true);
					}
				}
			}

			if (mTypes == CharTypes.Nurse
				&& oTargetFurniture.mFurnitureType == FurnitureBehavior.FurnitureType.Washroom
		        && oAnchorFurniture.CanInteract) {
				AudioManager.Instance.Play (AudioID_Global.ch_pl_prompt, null);
				oTreatmentBubble = CreateNeedBubble ();
				oTreatmentBubble.PushNeed (_transform, NeedBubble.icoContent.action, this);
				oRotationToHave = oAnchorFurniture.m_NursePos.rotation;
				bUpdateRotation = true;
				if (m_PlayerAnimator)
					m_PlayerAnimator.SetBool ("Active", true);
			}

			// A nurse starts nursing once per furniture with a patient; recording it in
			// oLastFurnitureTarget stops a restart after nursing ends there.
			if (mTypes == CharTypes.Nurse
		           && oAnchorFurniture.HavePatient && oAnchorFurniture != oLastFurnitureTarget) {				
				m_SM.SetState ((int)States.nursing);
				oLastFurnitureTarget = oAnchorFurniture;
				oRotationToHave = oAnchorFurniture.m_NursePos.rotation;
				bUpdateRotation = true;
				if (m_PlayerAnimator)
					m_PlayerAnimator.SetBool ("Active", true);
			}

			// Without a patient, the nurse gives up its claim as the furniture's TargetNurse.
			if (mTypes == CharTypes.Nurse && 
				   		  !oAnchorFurniture.HavePatient && 
				   		  oAnchorFurniture.mFurnitureType != FurnitureBehavior.FurnitureType.Washroom)
			{
				if( oNurseTarget != null) {
					oNurseTarget.TargetNurse = null;
					oNurseTarget = null;
				}

			}
		}
		SetOrientation ();
	}

	/// <summary>
	/// Leaving idle removes the treatment prompt, so it is not left on screen during a move or
	/// nursing.
	/// </summary>
	void StateIdle_Unload()
	{
		if (oTreatmentBubble != null)
		{
			oTreatmentBubble.Remove ();
			oTreatmentBubble = null;
		}
	}

	void StateNursing_Load()
	{
		mTimeNurseDone = 0f;
		// Random.Range with ints excludes the upper bound, so values are 0 to 99 and "> 50" is
		// true for 49 of 100 outcomes.
		if (UnityEngine.Random.Range (0, 100) > 50) {
			if (m_PlayerAnimator)
				m_PlayerAnimator.SetBool ("Gift", true);
		} else {
			if (m_PlayerAnimator)
				m_PlayerAnimator.SetBool ("Play", true);
		}
		if (UnityEngine.Random.Range (0, 100) > 50) {
			if (m_PlayerAnimator)
				m_PlayerAnimator.SetBool ("IdleAnim", true);
		} else {
			if (m_PlayerAnimator)
				m_PlayerAnimator.SetBool ("IdleAnim", false);
		}
		// Gift and Play are cleared after 2 seconds so they act as short one-off animations;
		// IdleAnim keeps its value.
		Invoke ("CloseNursingAnim", 2f);
	}

	void CloseNursingAnim()
	{
		if (m_PlayerAnimator) {
			m_PlayerAnimator.SetBool ("Gift", false);
			m_PlayerAnimator.SetBool ("Play", false);
		}
	}

	void StateNursing_Update()
	{
		mTimeNurseDone += Time.deltaTime;
		// Nursing ends after the time limit, when the nurse target is released, or when the
		// patient leaves; each path clears the target and returns to idle.
		if (mTimeNurseDone > mTimeToNurse || oNurseTarget == null || !oNurseTarget.HavePatient) {
			if (oNurseTarget != null)
			{
				oNurseTarget.TargetNurse = null;
				oNurseTarget = null;
			}
			if (m_PlayerAnimator)
				m_PlayerAnimator.SetBool ("Active", false);
			m_SM.SetState ((int)States.idle);
		}
		SetOrientation ();
	}

	/// <summary>
	/// Walks to the exit point in oTargetElevator; once within 0.5 it exits the elevator and
	/// returns to moving, which now finds both floors equal and heads for the destination.
	/// </summary>
	void StateLeaveElevator_Update()
	{
		m_NavMeshAgent.SetDestination (oTargetElevator);
		if (Vector3.Distance (_transform.position, m_NavMeshAgent.destination) < mDistanceClear)
		{
			ElevatorBehavior.Instance.ExitElevator (this);
			m_SM.SetState ((int)States.moving);
		}
	}

	void StateEnterElevator_Enter()
	{
		ElevatorBehavior.Instance.EnterElevator (this);
	}

	/// <summary>
	/// Uses the short tolerance so the character is well inside before it starts riding.
	/// </summary>
	void StateEnterElevator_Update()
	{
		m_NavMeshAgent.SetDestination (oTargetElevator);
		if (Vector3.Distance (_transform.position, m_NavMeshAgent.destination) < mDistanceClearShort)
		{
			m_SM.SetState ((int)States.idleElevator);
		}
	}

	/// <summary>
	/// Lets other code run the riding step outside this character's own Update.
	/// </summary>
	public void UpdateMoveElevator()
	{
		StateIdleElevator_Update ();
	}

	/// <summary>
	/// The agent is disabled because the riding step moves the transform directly.
	/// </summary>
	void StateIdleElevator_Load()
	{
		m_NavMeshAgent.enabled = false;
		if (m_PlayerAnimator)
			m_PlayerAnimator.SetFloat ("Speed", 0);
		AudioManager.Instance.Play (AudioID_Global.ch_pl_prompt, null);
		oElevatorBubble = CreateNeedBubble ();
		oElevatorBubble.PushNeed (ElevatorBehavior.Instance._transform, NeedBubble.icoContent.elevator, this);
	}
	void StateIdleElevator_Unload()
	{
		m_NavMeshAgent.enabled = true;
		if (oElevatorBubble != null)
		{
			oElevatorBubble.Remove ();
			oElevatorBubble = null;
		}
	}

	/// <summary>
	/// Keeps the character at the elevator's height; m_CurrentFloor is updated before LeaveElevator
	/// so the elevator sees the new floor.
	/// </summary>
	void StateIdleElevator_Update()
	{
		Vector3 oCharacterPosition = _transform.position;
		oCharacterPosition.y = ElevatorBehavior.Instance._transform.position.y;
		_transform.position = oCharacterPosition;
		if (m_TargetFloor == ElevatorBehavior.Instance.CurrentFloor && ElevatorBehavior.Instance.CanLeave ())
		{
			m_CurrentFloor = m_TargetFloor;
			ElevatorBehavior.Instance.LeaveElevator (this);
			m_SM.SetState ((int)States.leaveElevator);
		}
	}

	void StateWaitElevator_Enter()
	{
		// The waiting line is keyed by m_CurrentFloor, which does not change while waiting, so the
		// unload leaves the same line it joined.
		ElevatorBehavior.Instance.EnterWaitingLine (m_CurrentFloor, this);
	}
	void StateWaitElevator_Unload()
	{
		ElevatorBehavior.Instance.LeaveWaitingLine (m_CurrentFloor, this);
		if (oElevatorBubble != null)
		{
			oElevatorBubble.Remove ();
			oElevatorBubble = null;
		}
	}

	void StateWaitElevator_Update()
	{

		// Enters only when the elevator is on this floor and accepts this character; otherwise
		// keeps walking to the waiting point and shows the locked bubble once.
		if (m_CurrentFloor == ElevatorBehavior.Instance.CurrentFloor && ElevatorBehavior.Instance.CanEnter (this))
		{
			m_SM.SetState ((int)States.enterElevator);
		}
		else
		{
			m_NavMeshAgent.SetDestination (oTargetElevator);
			if (oElevatorBubble == null)
			{
				AudioManager.Instance.Play (AudioID_Global.mi_pl_elevator_locked, null);
				oElevatorBubble = CreateNeedBubble ();
				oElevatorBubble.PushNeed (ElevatorBehavior.Instance._transform, NeedBubble.icoContent.elevator, this);
			}
		}
	}

	void StateMoving_Enter()
	{
		// The agent may have been stopped; each new move also restarts the walk-to-run timer.
		m_NavMeshAgent.Resume ();
		bWalkSpeed = true;
		mTimeWalking = 0;
	}

	void StateMoving_Update()
	{
		if (m_TargetFloor == m_CurrentFloor)
		{
			if (mTimeWalking < mTimeToRun)
			{
				mTimeWalking += Time.deltaTime;
				if (mTimeWalking >= mTimeToRun)
				{
					m_NavMeshAgent.speed = mRunSpeed;
					bWalkSpeed = false;
				}
			}
			m_NavMeshAgent.SetDestination (oTargetDestination);
			// On arrival, a free slot is claimed and the destination moves to the anchor or nurse
			// position; on the next arrival the slot holds this character, so bCheckEnd stays true
			// and ClearPath returns to idle.
			if (Vector3.Distance (_transform.position, oTargetDestination) < mDistanceClear)
			{
				bool bCheckEnd = true;
				
				if (oTargetFurniture != null)
				{
					if (mTypes == CharTypes.Doctor && oTargetFurniture.AnchorDoctor == null && oTargetFurniture.CanInteract)
					{
						oTargetFurniture.AnchorDoctor = this;
						oAnchorFurniture = oTargetFurniture;
						oTargetDestination = oTargetFurniture.m_AnchorPos.position;
						bCheckEnd = false;
					}
					if (mTypes == CharTypes.Nurse && oTargetFurniture.AnchorNurse == null)
					{
						// A nurse claims non-washroom furniture even when it cannot interact; a
						// washroom also needs CanInteract.
						if(oTargetFurniture.CanInteract || oTargetFurniture.mFurnitureType != FurnitureBehavior.FurnitureType.Washroom)
						{
							oTargetFurniture.AnchorNurse = this;
							oAnchorFurniture = oTargetFurniture;
							oTargetDestination = oTargetFurniture.m_NursePos.position;
							bCheckEnd = false;
						}
					}
				}

				// When the slot is taken, the move ends here but oTargetFurniture stays set, so
				// idle keeps retrying.
				if(bCheckEnd)
					ClearPath ();
			}
		}
		else
		{
			// On another floor, the character heads to this floor's elevator waiting position, and
			// the run timer stays at zero.
			m_NavMeshAgent.SetDestination ( ElevatorBehavior.Instance.GetWaitingPos (m_CurrentFloor));
			if (Vector3.Distance (_transform.position, m_NavMeshAgent.destination) < mDistanceClearShort)
			{
				m_SM.SetState ((int)States.waitElevator);
			}
			mTimeWalking = 0;
		}
	}

	private void SetOrientation()
	{
		if (bUpdateRotation)
		{			
			float step = mRotationSpeed * Time.deltaTime;
			_transform.rotation = Quaternion.RotateTowards (_transform.rotation, oRotationToHave, step);
		}
	}

	public void ResetCharacter()
	{
		if (oTreatmentBubble != null)
		{
			oTreatmentBubble.Remove ();
			oTreatmentBubble = null;
		}
		if (oElevatorBubble != null)
		{
			oElevatorBubble.Remove ();
			oElevatorBubble = null;
		}
	}
	
	public void SetCharacterActive(bool _active, float mDelay = 0)
	{
		// Only activation with a nonzero delay is deferred through Invoke; deactivation and
		// zero-delay activation apply at once.
		if (_active && mDelay != 0)
		{
			Invoke("DoFurnitureActivate", mDelay);
		}
		else
		{
			m_IsActive = _active;
			_gameObject.SetActive (_active);
		}
	}

	void DoFurnitureActivate()
	{
		m_IsActive = true;
		_gameObject.SetActive (true);
	}

	/// <summary>
	/// Releases any held anchor and nurse claim before recording the new target, so a character
	/// never keeps a slot while walking elsewhere.
	/// </summary>
	public void WalkTo (Vector3 _Path, FurnitureBehavior _Furnituretarget = null, bool bShowBubble = true)
	{
		oTargetDestination = _Path;
		oCurrentDestination = _Path;
		m_SM.SetState ((int)States.moving);

		// The target floor uses the same threshold as Awake: a destination at y = 4 gives floor 2
		// and sends the moving state to the elevator.
		if (_Path.y > m_MedianFloor_Y)
			m_TargetFloor = 2;
		else
			m_TargetFloor = 1;
		
		if (oAnchorFurniture != null)
		{
			if(mTypes == CharTypes.Doctor)
				oAnchorFurniture.AnchorDoctor = null;
			if (mTypes == CharTypes.Nurse)
				oAnchorFurniture.AnchorNurse = null;
			oAnchorFurniture = null;
		}

		if (oNurseTarget != null) {
			oNurseTarget.TargetNurse = null;
			oNurseTarget = null;
		}
		
		bUpdateRotation = false;
		oTargetFurniture = null;

		if (_Furnituretarget != null)
		{
			oTargetFurniture = _Furnituretarget;
			// A nurse also claims the furniture as its TargetNurse at once, before arriving.
			if (mTypes == CharTypes.Nurse)
			{
				oNurseTarget = _Furnituretarget;
				oNurseTarget.TargetNurse = this;
			}
		}
		else
		{
			oLastFurnitureTarget = null;
		}
		
		if (m_PlayerAnimator)
			m_PlayerAnimator.SetBool ("Active", false);

	}

	public void ClearPath ()
	{
		m_NavMeshAgent.speed = mWalkSpeed;
		bWalkSpeed = true;
		oTargetDestination = Vector3.zero;
		oCurrentDestination = Vector3.zero;
		// Setting the destination to its own position stops the agent where it stands.
		m_NavMeshAgent.SetDestination (_transform.position);
		m_SM.SetState ((int)States.idle);
		if (fx_DestinationPath)
			fx_DestinationPath.SetActive (false);
	}

	public void StartPath ()
	{
		// Clears any current move and target before the path preview starts from the character's
		// position.
		ClearPath ();
		oTargetFurniture = null;
        fx_ActivePath.SetActive (true);
		if (fx_DestinationPath)
			fx_DestinationPath.SetActive (true);
		PathRenderer.Instance.StartPath (_transform.position, _transform.position);
		PathRenderer.Instance.UpdateWalkable(true);
	}

	public void PathOnInteractive(Vector3 _Pos, FurnitureBehavior _furniture)
	{
		// Switching to different furniture turns the old highlight off and the new one on, each
		// with its sound; passing the same furniture again plays nothing.
		if (oPathTarget != null && oPathTarget != _furniture)
		{
			AudioManager.Instance.Play (AudioID_Global.ui_pl_arrow_off, null);
			oPathTarget.fx_ActivePath.SetActive (false);
			oPathTarget = null;
		}
		if (oPathTarget != _furniture)
		{
			AudioManager.Instance.Play (AudioID_Global.ui_pl_arrow_on, null);
			oPathTarget = _furniture;
			oPathTarget.fx_ActivePath.SetActive (true);
		}
		if (fx_DestinationPath)
			fx_DestinationPath.SetActive (false);
		PathRenderer.Instance.UpdateWalkable (true);
	}

	public void PathOnTrack(Vector3 _Pos)
	{
		if (oPathTarget != null)
		{
			AudioManager.Instance.Play (AudioID_Global.ui_pl_arrow_off, null);
			oPathTarget.fx_ActivePath.SetActive (false);
			oPathTarget = null;
		}
		
		if (fx_DestinationPath)
		{
			fx_DestinationPath.SetActive (true);
			Vector3 oPathPos = _Pos;
			// The marker is raised 0.15 above the touched ground point.
			oPathPos.y += .15f;
			fx_DestinationPath.transform.position = oPathPos;
		}

		PathRenderer.Instance.UpdateWalkable (true);
		
	}

    public void PathOnElevatorTrack()
    {
        Vector3 oTargetPos = Vector3.zero;
        // Floor 1 uses board station 1 and any other floor uses station 0, each taking its last
        // waiting destination.
        if (m_CurrentFloor == 1)
            oTargetPos = ElevatorBehavior.Instance._BoardStation[1].oWaitingDestination[ElevatorBehavior.Instance._BoardStation[1].oWaitingDestination.Count - 1].position;
        else
            oTargetPos = ElevatorBehavior.Instance._BoardStation[0].oWaitingDestination[ElevatorBehavior.Instance._BoardStation[0].oWaitingDestination.Count - 1].position;

        if (oPathTarget != null)
        {
            AudioManager.Instance.Play(AudioID_Global.ui_pl_arrow_off, null);
            oPathTarget.fx_ActivePath.SetActive(false);
            oPathTarget = null;
        }

        if (fx_DestinationPath)
        {
            fx_DestinationPath.SetActive(true);
            Vector3 oPathPos = oTargetPos;
            oPathPos.y += .35f;
            fx_DestinationPath.transform.position = oPathPos;
        }

        PathRenderer.Instance.UpdateWalkable(true);
        
    }

	public void PathOffTrack()
	{
		if (oPathTarget != null)
		{
			AudioManager.Instance.Play (AudioID_Global.ui_pl_arrow_off, null);
			oPathTarget.fx_ActivePath.SetActive (false);
			oPathTarget = null;
		}
		if (fx_DestinationPath)
			fx_DestinationPath.SetActive (false);
		PathRenderer.Instance.UpdateWalkable (false);
	}

	public void GoInElevator()
	{
		if (m_CurrentFloor == 1)
			WalkTo (ElevatorBehavior.Instance._BoardStation[1].oWaitingDestination[ElevatorBehavior.Instance._BoardStation[1].oWaitingDestination.Count - 1].position, null, false);
		else
			WalkTo (ElevatorBehavior.Instance._BoardStation[0].oWaitingDestination[ElevatorBehavior.Instance._BoardStation[0].oWaitingDestination.Count - 1].position, null, false);
	}

	/// <summary>
	/// Unlike EndPath, this also stops the current move through ClearPath.
	/// </summary>
	public void EndPathOutOfBounds()
	{
		ClearPath ();
        fx_ActivePath.SetActive (false);
		if (oPathTarget != null)
		{
			oPathTarget.fx_ActivePath.SetActive (false);
			oPathTarget = null;
		}
		PathRenderer.Instance.EndPath ();
	}

	public void EndPath()
	{
        fx_ActivePath.SetActive (false);
		if (oPathTarget != null)
		{
			oPathTarget.fx_ActivePath.SetActive (false);
			oPathTarget = null;
		}
		PathRenderer.Instance.EndPath ();
	}

	public void RemovePath()
	{
        fx_ActivePath.SetActive (false);
		if (oPathTarget != null)
		{
			oPathTarget.fx_ActivePath.SetActive (false);
			oPathTarget = null;
		}
		// Unlike EndPath, this also resets the layer and hides the destination marker.
		gameObject.layer = InputManager.s_PlayerLayer;
		PathRenderer.Instance.EndPath ();
		if (fx_DestinationPath)
			fx_DestinationPath.SetActive (false);
	}



	public void StartTreatment()
	{
		// Needs an anchor to be held; TapNeed calls this after removing the prompt.
		oAnchorFurniture.StartTreatment ();
		gameObject.layer = InputManager.s_PlayerLayer;
	}

	public void EndTreatment()
	{
		if (m_PlayerAnimator != null)
		{
			m_PlayerAnimator.SetBool ("Active", false);
			m_PlayerAnimator.SetBool ("Happy", true);
			AudioManager.Instance.Play (AudioID_Global.ch_female_happy, null);
			Invoke ("CloseHappy", 1f);
		}
		// Setting the elapsed time to the limit ends nursing on the next update, whose added
		// deltaTime makes it strictly greater.
		if (mTypes == CharTypes.Nurse && CurrentState == States.nursing)
			mTimeNurseDone = mTimeToNurse;
	}

	public void CloseHappy()
	{
		if (m_PlayerAnimator != null)
		{
			m_PlayerAnimator.SetBool ("Happy", false);
		}
	}

	public States CurrentState
	{
		get{ return (States)m_SM.CurrentState; }
	}

	public FurnitureBehavior NurseTarget
	{
		get{ return oNurseTarget; }
	}

	public bool CanNurse
	{
		get{ 
			bool b = true;
			if (CurrentState == States.nursing 
				|| CurrentState == States.enterElevator 
				|| CurrentState == States.idleElevator 
				|| CurrentState == States.leaveElevator)
				b = false;
			return b;
		}
	}
	
	public bool CanMove
	{
		get{ 
			bool b = true;
			if (CurrentState == States.enterElevator 
				|| CurrentState == States.idleElevator 
				|| CurrentState == States.leaveElevator)
				b = false;

			// Nurses can never be moved through CanMove, whatever their state.
			if (mTypes == CharTypes.Nurse)
				b = false;
			if (bMustCompleteThisMove)
				b = false;
			if (bEmergencyVehicule)
				b = false;
			return b;
		}
	}

	public bool MustCompleteThisMove
	{
		get{ return bMustCompleteThisMove; }
		set{ bMustCompleteThisMove = value; }
	}

	public bool EmergencyVehicule
	{
		get{ return bEmergencyVehicule; }
		set{ bEmergencyVehicule = value; }
	}

	public void TapNeed ()
	{
		if (oTreatmentBubble != null)
		{
			oTreatmentBubble.Remove ();
			oTreatmentBubble = null;
		}
		StartTreatment ();
	}

	NeedBubble CreateNeedBubble()
	{
		GameObject oBubble = PoolManager.Instance.GetObjectForType ("NeedBubble", false);
		// Passing false for worldPositionStays keeps the pooled bubble's local layout under the
		// HUD holder.
		oBubble.transform.SetParent (HUDWindow.Instance.oBubbleHolder, false);
		return oBubble.GetComponent<NeedBubble> ();
	}

	public void HudTap()
	{
	}

	void LoadSetting()
	{
	}

    public List<Vector3> Path 
	{
		get{ return new List<Vector3>(); }
	}
}
