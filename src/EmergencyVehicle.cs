/*
 * Runs an emergency vehicle (ambulance or helicopter) through its arrive, open and leave cycle,
 * using furniture behaviour from its base class. StartEmergency shows the vehicle and plays its
 * engine sound, then after 2 seconds EmergencyArrive spawns the patient and shows the slide hint.
 * While the vehicle has arrived and is closed, Update turns a leftward mouse drag into the door
 * animation and calls DoorOpen once the slide reaches 1. EndInstruction sends the doctor away and
 * schedules LeaveEmergency, which plays the exit animation. Four seconds later StopEmergency hides
 * the vehicle.
 */
using UnityEngine;
using RenneVan;

public class EmergencyVehicle : FurnitureBehavior
{
	private float mSpeed = 1f;
	/// <summary>
	/// Number of pixels of leftward drag needed to open the door fully.
	/// </summary>
	private int mDoorSlideTODO = 100;
	private bool bIsOpen;
	public Animator oAnim;
	private float mSlidePos;
	
	private bool bDragDoor;
	private Vector3 oAnchorPos;
	
	private bool bIsArrive;
	
	public EmergencyManager.VehicleType m_VehicleType;
	public GameObject mTutoHand;
	public GameObject mFxGyro;
	private NeedBubble oSlideBubble;
	
	private float mTimeWaitingHand;
	/// <summary>
	/// Seconds of waiting, while arrived and closed, before the hand hint is shown again.
	/// </summary>
	private float mTimeWaitingHandTODO = 8f;
	
	private Vector3 mHandOffset = new Vector3(0,1,0);
	
	/// <summary>
	/// Set by EndInstruction. When true, StopEmergency skips notifying EmergencyManager.
	/// </summary>
	private bool bPushLeave;
	
	// Use this for initialization
	public override void Start ()
	{
		base.Start();
		// Registers with the manager so it can find this vehicle and call StartEmergency or
		// ResetEmergency on it.
		EmergencyManager.Instance.mEmergencyVehicle.Add(this);
		bIsOpen = false;
		CanInteract = false;
		CanSpawnPatient = false;
		CanHaveNurse = false;
		m_IsEmergency = true;
		SetFurnitureVisible(false);
		
		if(mTutoHand)
			mTutoHand.SetActive(false);
	}
	
	public void ResetEmergency()
	{
		bIsOpen = false;
		CanInteract = false;
		CanSpawnPatient = false;
		CanHaveNurse = false;
		m_IsEmergency = true;
		SetFurnitureVisible(false);
	}
	
	/// <summary>
	/// Only records IsActive and leaves the GameObject as it is. Visibility is handled by
	/// SetFurnitureVisible.
	/// </summary>
	public override void SetFurnitureActive (bool _active, float mDelay = 0)
	{
		IsActive = _active;
	}
	
	public void SetFurnitureVisible(bool _active)
	{
		_gameObject.SetActive(_active);
	}
	
	public override void ResetFurniture ()
	{
		base.ResetFurniture ();
		
		if(mTutoHand)
			mTutoHand.SetActive(false);

		if( oSlideBubble != null )
		{
			oSlideBubble.Remove();
			oSlideBubble = null;
		}
	}
	
	private void LeaveEmergency()
	{
		switch(m_VehicleType)
		{
			case EmergencyManager.VehicleType.Ambulance:
				AudioManager.Instance.Play( AudioID_Global.mi_pl_amb_close );
				AudioManager.Instance.Stop( AudioID_Global.mi_pl_ambulance );
				break;
			case EmergencyManager.VehicleType.Helicopter:
				AudioManager.Instance.Play( AudioID_Global.mi_pl_heli_close );
				AudioManager.Instance.Stop( AudioID_Global.mi_pl_heli );
				break;
		}
		
		oAnim.SetBool("bOut", true);
		// Four seconds gives the "bOut" animation time to play before StopEmergency hides the
		// vehicle.
		Invoke("StopEmergency",4f);
	}
	
	public void StopEmergency()
	{
		// A normal leave tells the manager the emergency is over. A pushed leave only clears the
		// flag, so the next leave reports as usual.
		if( bPushLeave == false )
			EmergencyManager.Instance.StopEmergency();
		else
			bPushLeave = false;
		
		oAnim.SetBool("bOut", false);
		SetFurnitureVisible(false);
	}
	
	public void StartEmergency()
	{
		HUDWindow.Instance.ShowEmergencyFX(true);
		switch(m_VehicleType)
		{
			case EmergencyManager.VehicleType.Ambulance:
				AudioManager.Instance.Play( AudioID_Global.mi_pl_ambulance );
				break;
			case EmergencyManager.VehicleType.Helicopter:
				AudioManager.Instance.Play( AudioID_Global.mi_pl_heli );
				break;
		}
		
		// Starts with the door closed so that leftover slide from a previous run is not shown.
		mSlidePos = 0;
		SetFurnitureVisible(true);
		
		if(mTutoHand)
			mTutoHand.SetActive(false);
		
		if( oSlideBubble != null )
		{
			oSlideBubble.Remove();
			oSlideBubble = null;
		}
		
		oAnim.SetBool("bOut", false);
		bIsOpen = false;
		CanInteract = false;
		bIsArrive = false;
		
		if(mFxGyro != null)
			mFxGyro.SetActive(true);
		
		// Drag input is ignored until EmergencyArrive sets bIsArrive, so the door cannot be opened
		// while the vehicle is still driving in.
		Invoke("EmergencyArrive",2f);
	}
	
	public void EmergencyArrive()
	{
		bIsArrive = true;
		SpawnPatient();
		
		oSlideBubble = CreateNeedBubble();
		oSlideBubble.PushNeed(_transform, NeedBubble.icoContent.elevator, null, false);
		
		if(mTutoHand)
			mTutoHand.SetActive(true);
		
		GameplayManager.Instance.OpenTutorial(HelpPopup.TutoSection.OpenDoors);
	}
	
	public void DoorOpen()
	{
		HUDWindow.Instance.ShowEmergencyFX(false);
		switch(m_VehicleType)
		{
			case EmergencyManager.VehicleType.Ambulance:
				AudioManager.Instance.Play( AudioID_Global.mi_pl_amb_open );
				break;
			case EmergencyManager.VehicleType.Helicopter:
				AudioManager.Instance.Play( AudioID_Global.mi_pl_heli_open );
				break;
		}
		
		CanInteract = true;
		bIsOpen = true;
		// Ends the drag so that Update stops reading the mouse. Update skips all door logic once
		// bIsOpen is true anyway.
		bDragDoor = false;
		
		if(mTutoHand)
			mTutoHand.SetActive(false);
		
		if( oSlideBubble != null )
		{
			oSlideBubble.Remove();
			oSlideBubble = null;
		}
		
		TutoHandScript.tutoLocation tutoLoc = TutoHandScript.tutoLocation.Ambulance;
		if(m_VehicleType == EmergencyManager.VehicleType.Helicopter){
			tutoLoc = TutoHandScript.tutoLocation.Helicopter;
		}
		HUDWindow.Instance.RemoveHandTuto(tutoLoc);
	}
	
	public override void DocReachPosition ()
	{
		base.DocReachPosition ();
		if(mFxGyro != null)
			mFxGyro.SetActive(false);
	}
	
	public override void EndInstruction (float mWaitTime = 3f, bool _PushLeave = false)
	{
		if(mPatient != null)
			mPatient.SetActive(false);
		
		ResetFurniture();
		if( AnchorDoctor != null )
		{
			AnchorDoctor.EmergencyVehicule = false;
			AnchorDoctor.MustCompleteThisMove = true;
			AnchorDoctor.WalkTo(mClearPos.position);
		}
		if(oNeedBubble != null){
			oNeedBubble.Remove ();
			oNeedBubble = null;
		}
		// Stored here and read by StopEmergency after the LeaveEmergency delay plus a further 4
		// seconds.
		bPushLeave = _PushLeave;
		
		bIsOpen = false;
		CanInteract = false;
		bIsArrive = false;
		Invoke("LeaveEmergency", mWaitTime);
	}
	
	public bool IsOpen
	{
		get{ return bIsOpen; }	
	}

	public bool DragDoor
	{
		get{ return bDragDoor; }	
	}
	
	public void StartDragDoor()
	{
		if(!bIsOpen && bIsArrive)
		{
			bDragDoor = true;
			// The drag is measured from this mouse position. Camera follow is turned off so that
			// the same drag does not also pan the view.
			oAnchorPos = Input.mousePosition;
			CameraManager.Instance.bFollowInput = false;
			Singleton<InputManager>.Instance.m_EmergencyVehicle = this;
		}
	}
	
	public void StopDragDoor()
	{
		// After the door opens, bDragDoor is already false, so this only cancels an unfinished
		// drag.
		if(!bIsOpen)
		{
			bDragDoor = false;
		}
	}
	
	// Update is called once per frame
	public override void Update ()
	{
		base.Update();
		
		if( GameplayManager.Instance.IsGameStart == true &&
			GameplayManager.Instance.IsGamePaused == false &&
			IsActive == true )
		{
			if(!bIsOpen)
			{
				if(bIsArrive)
				{
					mTimeWaitingHand+=Time.deltaTime;
					if(mTimeWaitingHand>mTimeWaitingHandTODO)
					{
						TutoHandScript.tutoLocation tutoLoc = TutoHandScript.tutoLocation.Ambulance;
						if(m_VehicleType == EmergencyManager.VehicleType.Helicopter){
							tutoLoc = TutoHandScript.tutoLocation.Helicopter;
						}
				
						// Shows the hint hand and restarts the timer, so it reappears every 8
						// seconds until the door is opened.
						HUDWindow.Instance.AddHandTuto(transform.position + mHandOffset,tutoLoc,TutoHandScript.HandDirection.Left);
						mTimeWaitingHand=0;
					}
				}
				
				if(bDragDoor && bIsArrive)
				{
					// Only leftward movement opens the door. For example, a 50 px drag left gives
					// -(-50/100) = 0.5, and 100 px left gives 1. A drag to the right becomes
					// negative and is clamped to 0.
					mSlidePos = -((Input.mousePosition.x - oAnchorPos.x) / mDoorSlideTODO);
					
					if(mSlidePos<0)
						mSlidePos = 0;
					
					if(mSlidePos>1)
					{
						mSlidePos = 1;
						// The slide is clamped to 1 before DoorOpen runs, so the animation shows
						// the door fully open.
						DoorOpen();
					}
				
					oAnim.SetFloat("Door", mSlidePos);
				}else
				{
					// When the drag is released, the door slides back shut at mSpeed per second,
					// so a half-open door (0.5) closes in 0.5 seconds.
					mSlidePos -= mSpeed * Time.deltaTime;
					
					if(mSlidePos<0)
						mSlidePos = 0;
					
					oAnim.SetFloat("Door", mSlidePos);
				}
			}
		}
	}
	
	private NeedBubble CreateNeedBubble()
	{
		// Takes a pooled bubble and parents it under the HUD bubble holder with worldPositionStays
		// false, so it keeps its local layout there.
		GameObject _new = PoolManager.Instance.GetObjectForType("NeedBubble", false);
		_new.transform.SetParent(HUDWindow.Instance.oBubbleHolder, false);
		return _new.GetComponent<NeedBubble>();
	}
}
