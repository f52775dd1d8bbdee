/*
 * A two-floor elevator car that the player drags vertically; its y is clamped between mLowestPos
 * and mHighestPos, and when released between them it drifts to one end after a short delay.
 * Characters queue per floor in _BoardStation, board up to four at a time, and are moved with the
 * car through UpdateMoveElevator. Every queue or rider change reruns CheckArrow, whose up/down
 * flags drive a tutorial hand in Update. Floors are 1-based and index arrays as floor-1. CanEnter,
 * CanLeave and CanMove gate characters by car position, time since arrival, capacity and rider
 * states.
 */
using UnityEngine;
using System.Collections.Generic;
using RenneVan;

public class ElevatorBehavior : Singleton<ElevatorBehavior>
{
	#region Public Members
	
	[HideInInspector]
	public Transform _transform;
	
	private float mLowestPos = 0.02f;
	private float mMedianPos = 2f;
	private float mHighestPos = 3.8f;
	
	private float mAutoMoveSpeed = 1f;
	
	/// <summary>
	/// Starts as 2, the floor at mHighestPos; DetectBounds sets 1 at the lowest end, 2 at the
	/// highest, and leaves it unchanged in between.
	/// </summary>
	private int mCurrentFloor = 2;
	
	public int CurrentFloor
	{ get { return mCurrentFloor; } }
	
	private GameObject _gameObject;
	
	private float mTimeWaitingHandTODO = 8f;
	
	private Vector3 mHandOffset = new Vector3(0,1,0);
	
	public Vector3 HandOffset
	{ get { return mHandOffset; } }
	
	/// <summary>
	/// DetectBounds sets the counter to 3 and each unpaused Update decrements it, so it stays
	/// non-zero for a few frames after the car last moved.
	/// </summary>
	public int MoveRecent
	{ get { return MoveThisFrame; } }
	
	#endregion

	#region Private Members
	
	/// <summary>
	/// Riders in boarding order; a rider's slot is the oUserDestination entry matching its index
	/// when it boarded.
	/// </summary>
	private List<CharacterBehavior> UserList;
	
	public List<Transform> oUserDestination;
	public Transform oExitNode;
	public BoardStation[] _BoardStation;
	
	private Vector2 mAnchorPos;
	
	private Camera mCamera;
	
	#endregion
	
	#region Class BoardStation
	
	[System.Serializable]
	public class BoardStation
	{
		/// <summary>
		/// Queue order; element i is sent to oWaitingDestination[i], so there must be at least as
		/// many destinations as queued characters.
		/// </summary>
		public List<CharacterBehavior> WaitingList;
		public List<Transform> oWaitingDestination;
	}
	
	#endregion
	
	public override void Awake()
	{
		base.Awake();
		
		_transform 	= transform;
		_gameObject = gameObject;
		
		UserList 	= new List<CharacterBehavior>();
	}
	
	// Use this for initialization
	void Start()
	{
		mCamera = GameplayManager.Instance.m_GameplayCam;
		
		DetectBounds();
		
		mArrowDown.SetActive(false);
		mArrowUp.SetActive(false);
	}
	
	private float mTimeArrive;
	public GameObject mArrowDown;
	public GameObject mArrowUp;
	
	// Update is called once per frame
	void Update()
	{
		if( GameplayManager.Instance.IsGamePaused == false &&
			GameplayManager.Instance.IsGameStart == true )
		{
			if( MoveThisFrame > 0 ) MoveThisFrame--;
			
			// Drags and arrivals reset mTimeArrive to 0, so the drift starts only after 0.25 s
			// without either.
			if( mTimeArrive > 0.25f )
			{
				// Exact comparisons hold because DetectBounds assigns the limit values exactly,
				// which stops the drift.
				if(	_transform.position.y != mLowestPos &&
					_transform.position.y != mHighestPos )
				{
					Vector3 mPos = _transform.position;
						
					// Example: released at y = 1.5, below 2, the car sinks at 1 unit/s and reaches
					// 0.02 after about 1.48 s, where it is clamped to floor 1.
					if( _transform.position.y < mMedianPos ) mPos.y -= mAutoMoveSpeed * Time.deltaTime;
					else mPos.y += mAutoMoveSpeed * Time.deltaTime;
										
					_transform.position = mPos;
						
					DetectBounds();
					ReplacePassager();
				}
			}
			
			mTimeArrive += Time.deltaTime;
			
			// After 8 s with a direction pending, a hand pointing that way appears over the car; a
			// change of direction removes the opposite hand and restarts the timer. Up wins when
			// both flags are set.
			if(bGoUp)
			{
				if(bHandPresentDown && bGoDown == false)
				{
					HUDWindow.Instance.RemoveHandTuto(TutoHandScript.tutoLocation.Elevator);
					bHandPresentDown = false;
					mTimeWaitingHand=0;
				}
				
				mTimeWaitingHand+=Time.deltaTime;
				if(bHandPresentUp==false && mTimeWaitingHand>mTimeWaitingHandTODO)
				{
					HUDWindow.Instance.AddHandTuto(_transform.position + mHandOffset,TutoHandScript.tutoLocation.Elevator,TutoHandScript.HandDirection.Up);
					mTimeWaitingHand=0;
					bHandPresentUp = true;
				}
			}
			else if(bGoDown)
			{
				if(bHandPresentUp && bGoUp == false)
				{
					HUDWindow.Instance.RemoveHandTuto(TutoHandScript.tutoLocation.Elevator);
					bHandPresentUp = false;
					mTimeWaitingHand=0;
				}
				
				mTimeWaitingHand+=Time.deltaTime;
				if(bHandPresentDown==false && mTimeWaitingHand>mTimeWaitingHandTODO)
				{
					HUDWindow.Instance.AddHandTuto(_transform.position + mHandOffset,TutoHandScript.tutoLocation.Elevator,TutoHandScript.HandDirection.Down);
					mTimeWaitingHand=0;
					bHandPresentDown = true;
				}
				
			}else
			{
				mTimeWaitingHand = 0;
				
				if(bHandPresentUp || bHandPresentDown)
				{
					HUDWindow.Instance.RemoveHandTuto(TutoHandScript.tutoLocation.Elevator);
					bHandPresentUp = false;
					bHandPresentDown = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Clears the flags without calling HUDWindow, so Update can add the hand again after the next
	/// wait.
	/// </summary>
	public void RemoveHandTuto()
	{
		bHandPresentUp = false;
		bHandPresentDown = false;
	}
	
	#region Elevator Tools
	
	public Vector3 GetWaitingPos(int _floor)
	{
		// Slot just past the last waiter, where the next arrival will stand: with two waiting on
		// floor 1 this is _BoardStation[0].oWaitingDestination[2].
		return _BoardStation[_floor-1].oWaitingDestination[_BoardStation[_floor-1].WaitingList.Count].position;
	}
	
	public void EnterWaitingLine(int _floor, CharacterBehavior _chars)
	{
		_BoardStation[_floor-1].WaitingList.Add(_chars);
		_chars.oTargetElevator = _BoardStation[_floor-1].oWaitingDestination[_BoardStation[_floor-1].WaitingList.Count-1].position;
		CheckArrow();
	}
	
	public void LeaveWaitingLine(int _floor, CharacterBehavior _chars)
	{
		_BoardStation[_floor-1].WaitingList.Remove(_chars);
		
		// Every remaining waiter is moved to the slot for its new index so the queue closes up.
		for(int i=0; i<_BoardStation[_floor-1].WaitingList.Count; i++)
		{
			_BoardStation[_floor-1].WaitingList[i].oTargetElevator = _BoardStation[_floor-1].oWaitingDestination[i].position;
		}
		
		CheckArrow();
	}
	
	public void EnterElevator(CharacterBehavior _chars)
	{
		UserList.Add(_chars);
		_chars.oTargetElevator = oUserDestination[UserList.Count-1].position;
		CheckArrow();
	}
	
	public void LeaveElevator(CharacterBehavior _chars)
	{
		// The rider stays in UserList until ExitElevator, so CanEnter still checks its state
		// meanwhile.
		_chars.oTargetElevator = oExitNode.position;
		CheckArrow();
	}
	
	/// <summary>
	/// Down is useful when the car is above the bottom and a rider targets floor 1 or floor 1's
	/// queue is non-empty; up mirrors this for floor 2. Either opens the elevator tutorial popup.
	/// </summary>
	private void CheckArrow()
	{
		bGoDown = false;
		// CHECK ARROW DOWN
		if( _transform.position.y > mLowestPos)
		{
			foreach(CharacterBehavior _chars in UserList)
			{
				if(_chars.TargetFloor==1)
					bGoDown = true;
			}
			
			if(_BoardStation[0].WaitingList.Count>0)
				bGoDown = true;
		}
		
		
		// CHECK ARROW UP
		bGoUp = false;
		if( _transform.position.y < mHighestPos)
		{
			foreach(CharacterBehavior _chars in UserList)
			{
				if(_chars.TargetFloor==2)
					bGoUp = true;
			}
			
			if(_BoardStation[1].WaitingList.Count>0)
				bGoUp = true;
		}
		
		
		
		if(bGoUp || bGoDown)
		{
			GameplayManager.Instance.OpenTutorial(HelpPopup.TutoSection.Elevator);
		}
	}
	
	public void ExitElevator(CharacterBehavior _chars)
	{
		UserList.Remove(_chars);
	}
	
	#endregion
	
	#region Dragging
	
	public void AnchorMousePos()
	{
		mAnchorPos.x = Input.mousePosition.x;
		mAnchorPos.y = Input.mousePosition.y;
	}
	
	private int MoveThisFrame;
	private bool bGoDown;
	private bool bGoUp;
	private float mTimeWaitingHand;
	private bool bHandPresentUp;
	private bool bHandPresentDown;
	
	/// <summary>
	/// Needs AnchorMousePos at drag start. Moves the car by anchor y minus pointer y in world
	/// space: a pointer going from world y 1.0 to 1.3 changes the car's y by -0.3.
	/// </summary>
	public void DragElevator()
	{
		mTimeArrive = 0;
		Vector3 mPos 		= new Vector3();
		Vector3 mScreenPos 	= new Vector3();
		Vector3 mAnchorPos2 = new Vector3();
		
		mScreenPos.x = Input.mousePosition.x;
		mScreenPos.y = Input.mousePosition.y;
		// Depth passed to ScreenToWorldPoint, the camera-to-car distance along z, so both points
		// fall on the car's plane.
		mScreenPos.z = mCamera.transform.position.z - _transform.position.z;
		
		mAnchorPos2.x = mAnchorPos.x;
		mAnchorPos2.y = mAnchorPos.y;
		mAnchorPos2.z = mCamera.transform.position.z - _transform.position.z;
		
		mScreenPos = mCamera.ScreenToWorldPoint(mScreenPos);
		
		
		
		mAnchorPos2 = mCamera.ScreenToWorldPoint(mAnchorPos2);
		
		mPos.y = _transform.position.y + (mAnchorPos2.y - mScreenPos.y);
		mPos.x = _transform.position.x;
		mPos.z = _transform.position.z;
		
		_transform.position = mPos;
		// Re-anchoring makes each call apply only the motion since the previous call.
		mAnchorPos.x = Input.mousePosition.x;
		mAnchorPos.y = Input.mousePosition.y;
		
		DetectBounds();
		ReplacePassager();
	}
	
	/// <summary>
	/// Reaching an end zeroes mTimeArrive, so boarding waits 0.25 s after arrival.
	/// </summary>
	private void DetectBounds()
	{
		Vector3 mPos = _transform.position;
		
		if( mPos.y <= mLowestPos)
		{
			mTimeArrive = 0f;
			mPos.y = mLowestPos;
			mCurrentFloor = 1;
		}
		if( mPos.y >= mHighestPos)
		{
			mTimeArrive = 0f;
			mPos.y = mHighestPos;
			mCurrentFloor = 2;
		}
		
		
		
		_transform.position = mPos;
		
		MoveThisFrame = 3;
	}
	
	#endregion
	
	private void ReplacePassager()
	{
		foreach(CharacterBehavior _chars in UserList)
		{
			_chars.UpdateMoveElevator();
		}
	}
	
	#region Authorizations to Move
	
	/// <summary>
	/// True when empty; any rider not in idleElevator blocks movement.
	/// </summary>
	public bool CanMove()
	{
		bool bCanMove = true;
		foreach(CharacterBehavior _chars in UserList)
		{
			if(_chars.CurrentState != CharacterBehavior.States.idleElevator)
				bCanMove = false;
		}
		return bCanMove;
	}
	
	public bool CanLeave()
	{
		bool bCanLeave = false;
		
		if( _transform.position.y == mLowestPos ||
			_transform.position.y == mHighestPos )
		{
			bCanLeave = true;
		}
		
		return bCanLeave;
	}
	
	public bool CanEnter(CharacterBehavior _chars)
	{
		bool bCanEnter = false;
		
		if( _transform.position.y == mLowestPos ||
			_transform.position.y == mHighestPos )
		{
			// Only the head of the current floor's queue may board.
			if( _BoardStation[mCurrentFloor-1].WaitingList[0] == _chars )
			{
				bCanEnter = true;
			}
		}
		
		if( mTimeArrive < 0.25f )
			bCanEnter = false;
		
		// At most four riders.
		if( UserList.Count >= 4 )
			bCanEnter = false;

		foreach(CharacterBehavior _charsElevator in UserList)
		{
			if(_charsElevator.CurrentState == CharacterBehavior.States.leaveElevator)
				bCanEnter = false;
		}
		
		return bCanEnter;
	}
	
	#endregion
}
