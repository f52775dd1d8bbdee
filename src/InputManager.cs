/*
 * Turns a single mouse or touch press, hold and release into raycasts from the detection camera.
 * It dispatches them to character path drawing, elevator dragging and furniture selection. Update
 * picks the phase each frame, and SendInput casts with a phase-specific layer mask. The layer hit
 * on click is kept in m_OnClickLayer and decides how later hold and release hits are read. A
 * dragged character moves to the active-player layer until the gesture ends, and a second touch
 * cancels the gesture.
 */
using UnityEngine;

public class InputManager : Singleton<InputManager>
{
	private static int s_RaycastLenght = 500;
	public static int s_FloorLayer = 12;
	public static int s_ObstacleLayer = 13;
	public static int s_InteractiveLayer = 15;
	public static int s_PlayerLayer = 10;
	public static int s_PlayerActifLayer = 11;
	public static int s_Elevator = 14;

   
	/// <summary>
	/// Layer numbers become single-bit masks; for example, floor layer 12 gives 1 &lt;&lt; 12 =
	/// 4096, and the masks below OR these bits together.
	/// </summary>
	private static int s_CollisionFloor = 1 << s_FloorLayer;
	private static int s_CollisionObstacle = 1 << s_ObstacleLayer;
	private static int s_CollisionInteractive = 1 << s_InteractiveLayer;
	private static int s_CollisionPlayer = 1 << s_PlayerLayer;
	private static int s_CollisionPlayerActive = 1 << s_PlayerActifLayer;
	private static int s_CollisionElevator = 1 << s_Elevator;
	
	public static int s_OnClickMask_noInteractive = s_CollisionFloor | s_CollisionObstacle | s_CollisionPlayer | s_CollisionElevator;
	public static int s_OnClickMask = s_CollisionFloor | s_CollisionObstacle | s_CollisionInteractive | s_CollisionPlayer | s_CollisionElevator;
	/// <summary>
	/// Hold rays test the active-player layer instead of the player layer, so idle characters are
	/// ignored. Release rays test neither player layer, so the dragged character never blocks the
	/// drop point.
	/// </summary>
	public static int s_OnClickMaskHold = s_CollisionFloor | s_CollisionObstacle | s_CollisionInteractive | s_CollisionPlayerActive | s_CollisionElevator;
	public static int s_OnClickMaskRelease = s_CollisionFloor | s_CollisionObstacle | s_CollisionInteractive | s_CollisionElevator;
	
	public Camera m_DetectionCamera;
	private Camera m_HudCamera;
	private Vector3 m_OnClickScreenPos;
	private Vector3 m_OnHoldScreenPos;
	private Vector3 m_OnReleaseScreenPos;

	private bool m_IsDetectionEnable;
	private bool m_Pressed;
	/// <summary>
	/// Layer hit by the last click, or -1 when no gesture is in progress or the click was rejected.
	/// </summary>
	private int  m_OnClickLayer = -1;
	
	public bool m_HotControl;
    #region Public propreties
    /// <summary>
    /// Stays false while no detection camera is assigned; turning it off also drops any press in
    /// progress.
    /// </summary>
    public bool DetectionEnable
	{
		get { return m_IsDetectionEnable; }
		set
		{
			if(m_DetectionCamera == null)
			{
				m_IsDetectionEnable = false;
			}else
			{
				m_IsDetectionEnable = value;

				if(!m_IsDetectionEnable)
				{
					m_Pressed = false;
				}
			}
		}
	}
	
	public Vector3 OnClickScreenPos { get { return m_OnClickScreenPos; } }
	public Vector3 OnHoldScreenPos  { get { return m_OnHoldScreenPos; } }
	public Vector3 OnReleaseScreenPos { get { return m_OnReleaseScreenPos; } }
	#endregion
	
	#region Private Methods

	void Start ()
	{
		DetectionEnable = false;
		m_Pressed = false;
	}
	Vector3 m_3DPressedPos;
	void Update()
	{
		if(DetectionEnable && !GameplayManager.Instance.IsGamePaused && !m_HotControl)
		{
			if (Input.GetMouseButtonDown(0) && !m_Pressed && Input.touchCount < 2)
			{
				m_OnClickScreenPos = Input.mousePosition;
				m_OnHoldScreenPos = Vector3.zero;
				m_Pressed = true;
				m_OnClickLayer = -1;
				
				// Before the game starts, clicks may select furniture; afterwards the interactive
				// layer is left out of the click mask.
				if(!GameplayManager.Instance.IsGameStart)
				{
					SendInput(InputType.Click, s_OnClickMask);
				}else{
					SendInput(InputType.Click, s_OnClickMask_noInteractive);
				}
			}
			if(Input.GetMouseButton(0) && m_Pressed && Input.touchCount < 2)
			{
				SendInput(InputType.Hold, s_OnClickMaskHold);
				m_OnHoldScreenPos = Input.mousePosition;
			}
			else if(m_Pressed)
			{
				// Reached once the button is no longer held during a press; the release is sent
				// only while fewer than two touches are down.
				if(Input.GetMouseButtonUp(0) || Input.touchCount < 2)
				{
					m_OnReleaseScreenPos = Input.mousePosition;
					m_Pressed = false;
					
					if(!GameplayManager.Instance.IsGameStart)
				    {
						SendInput(InputType.Release, s_OnClickMask);
					}else{
						SendInput(InputType.Release, s_OnClickMaskRelease);
					}
					
					if(m_CharacterBehavior != null && GameplayManager.Instance.IsGameStart)
					{
						m_CharacterBehavior.EndPath();
					}
				}
			}
			//make it end the path.
			if(Input.touchCount >= 2) 
			{
				// A second finger cancels the gesture: every selection is dropped, and a dragged
				// character gets its path ended and its player layer back.
				m_Pressed = false;
				m_OnClickLayer = -1;
				m_FurnitureBehavior = null;
				m_ElevatorBehavior = null;
				m_EmergencyVehicle = null;
				if(m_CharacterBehavior != null && GameplayManager.Instance.IsGameStart)
				{
					m_CharacterBehavior.EndPath();
					m_CharacterBehavior.gameObject.layer = s_PlayerLayer;
					m_CharacterBehavior = null;
				}
			}
		}
	}
	/// <summary>
	/// Clears every selection before sending the release, so the release raycast finds no gesture
	/// to finish and only updates camera following.
	/// </summary>
	public void ForceRelease() {
		
		m_Pressed = false;
		m_OnClickLayer = -1;
		m_FurnitureBehavior = null;
		m_ElevatorBehavior = null;
		m_EmergencyVehicle = null;
		m_CharacterBehavior = null;
		SendInput(InputType.Release, s_OnClickMask);
	}

	
	[HideInInspector]
	public CharacterBehavior m_CharacterBehavior;
	private FurnitureBehavior m_FurnitureBehavior;
	private ElevatorBehavior m_ElevatorBehavior;
	[HideInInspector]
	public EmergencyVehicle m_EmergencyVehicle;
	
	
	/// <summary>
	/// Casts up to s_RaycastLenght units through the pointer against i_Mask. On a hit, the
	/// collider's layer picks the action; on a miss, only camera following and the path's off-track
	/// or out-of-bounds ending are handled.
	/// </summary>
	private void SendInput(InputType i_InputType, int i_Mask)
	{
		Ray mRay = m_DetectionCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit mRayHit;
		if(Physics.Raycast(mRay, out mRayHit, (float)s_RaycastLenght,  i_Mask))
		{		
			Collider i_Col = mRayHit.collider;
			int layer = i_Col.gameObject.layer;
			
			if(i_InputType == InputType.Click)
			{
				m_OnClickLayer = layer;
			
				if(layer == s_InteractiveLayer)
				{
					m_FurnitureBehavior = i_Col.gameObject.GetComponent<FurnitureBehavior>();
				}else if(layer == s_Elevator)
				{
					if(GameplayManager.Instance.IsGameStart)
					{
					    m_ElevatorBehavior = i_Col.gameObject.GetComponent<ElevatorBehavior>();
						
						if(m_ElevatorBehavior.CanMove())
						{
							CameraManager.Instance.bFollowInput = false;
					    	m_ElevatorBehavior.AnchorMousePos();
						}
					}
				}else if(layer == s_PlayerLayer){
					if(GameplayManager.Instance.IsGameStart)
					{
						m_CharacterBehavior = i_Col.gameObject.GetComponent<CharacterBehavior>();
						
						// A movable character starts a path and moves to the active-player layer
						// so the hold and release masks treat it as dragged. Otherwise the click
						// is voided, so hold and release do nothing for it.
						if(m_CharacterBehavior.CanMove)
						{
							m_CharacterBehavior.StartPath();
							CameraManager.Instance.bFollowInput = false;
					    	m_CharacterBehavior.gameObject.layer = s_PlayerActifLayer;
						}
						else
						{
							m_OnClickLayer = -1;
							m_CharacterBehavior = null;
						}
					}else {
						m_CharacterBehavior = i_Col.gameObject.GetComponent<CharacterBehavior>();
					}
				}
			}
			
			if(i_InputType == InputType.Hold)
			{
				if(m_OnClickLayer == s_PlayerLayer)
				{
					if(GameplayManager.Instance.IsGameStart)
					{
						// Each hold frame extends the path by whatever lies under the pointer: a
						// floor point, an elevator, a furniture's target position, or an obstacle
						// that marks the path off track.
						if(layer == s_FloorLayer)
					    {
					    	m_CharacterBehavior.PathOnTrack(mRayHit.point);
						}
						
						if(layer == s_Elevator)
						{
							m_CharacterBehavior.PathOnElevatorTrack();
						}


						if(layer == s_InteractiveLayer)
						{
							FurnitureBehavior mFurniture_temp =i_Col.transform.gameObject.GetComponent< FurnitureBehavior >();
							if(mFurniture_temp != null)
							{
								m_CharacterBehavior.PathOnInteractive(mFurniture_temp.m_TargetPos.position, mFurniture_temp);
							}
						}
						
						if(layer == s_ObstacleLayer)
						{
							m_CharacterBehavior.PathOffTrack();
						}
					}
					else
                    {
						// Before the game starts, moving more than 10 pixels from the click point
						// drops the character, so only a near-still tap keeps it selected.
						if(Vector3.Distance(m_OnClickScreenPos, Input.mousePosition) > 10)
						{
							m_CharacterBehavior = null;
						}
					}
				}
				else 
				if (m_OnClickLayer ==  s_Elevator)
				{
					if(GameplayManager.Instance.IsGameStart)
					{
						if(m_ElevatorBehavior.CanMove())
						{
							m_ElevatorBehavior.DragElevator();
						}else
                        {
							// An elevator that can no longer move ends the gesture by running the
							// release path with the full click mask.
							SendInput(InputType.Release, s_OnClickMask);
						}
					}
				}else if(m_OnClickLayer == s_InteractiveLayer)
				{
					if(Vector3.Distance(m_OnClickScreenPos, Input.mousePosition) > 10)
					{
						m_FurnitureBehavior = null;
					}
				}
			}
			else if (i_InputType == InputType.Release)
			{
					CameraManager.Instance.bFollowInput = true;
			
				// A character dragged during play walks to the floor point or furniture target, or
				// enters the elevator; drops on any other layer fall through to the cleanup below.
				if(m_OnClickLayer == s_PlayerLayer && GameplayManager.Instance.IsGameStart)
				{
					if(layer == s_FloorLayer)
					{
					    m_CharacterBehavior.WalkTo(mRayHit.point,null, true);
						m_CharacterBehavior.EndPath();
						m_CharacterBehavior.gameObject.layer = s_PlayerLayer;
					}
					else 
					if(layer == s_Elevator)
					{
						m_CharacterBehavior.GoInElevator();
						m_CharacterBehavior.EndPath();
						m_CharacterBehavior.gameObject.layer = s_PlayerLayer;
					}
					else 
					if(layer == s_InteractiveLayer)
					{
						FurnitureBehavior mFurniture_temp = i_Col.transform.gameObject.GetComponent< FurnitureBehavior >();
						if(mFurniture_temp != null)
						{
							m_CharacterBehavior.WalkTo(mFurniture_temp.m_TargetPos.position, mFurniture_temp, true);
						    m_CharacterBehavior.EndPath();
							m_CharacterBehavior.gameObject.layer = s_PlayerLayer;
						}
					}
				}

				// Any character still held is released here, so it never stays on the
				// active-player layer after the gesture.
				if(m_CharacterBehavior != null && GameplayManager.Instance.IsGameStart)
				{
					m_CharacterBehavior.EndPath();
					m_CharacterBehavior.gameObject.layer = s_PlayerLayer;
					m_CharacterBehavior = null;
				}
           				
				m_OnClickLayer = -1;
			}
		}else{
			// On a miss, camera following returns unless an emergency door is opening. It is
			// forced off while the bathroom door is dragged, which overrides the first check.
			if(!EmergencyManager.Instance.OpeningDoor ){
				CameraManager.Instance.bFollowInput = true;
			}
				
			
			if(HospitalManager.Instance.OpeningDoor) {
				CameraManager.Instance.bFollowInput = false;
			}
			
			// A hold over nothing marks the path off track; a release over nothing ends it out of
			// bounds and restores the character's layer.
			if(i_InputType == InputType.Hold) {
				if(m_CharacterBehavior != null && GameplayManager.Instance.IsGameStart) {
					m_CharacterBehavior.PathOffTrack();
				}
				
			}
			if(i_InputType == InputType.Release)
			{
				if(m_CharacterBehavior != null)
				{
					if(GameplayManager.Instance.IsGameStart)
					{
						m_CharacterBehavior.EndPathOutOfBounds();
					}
					m_CharacterBehavior.gameObject.layer = s_PlayerLayer;
					m_CharacterBehavior = null;
				}
				m_OnClickLayer = -1;
			}
		}
	}
	
	#endregion
	
	//DEBUG 3D
	void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(m_3DPressedPos,0.1f);
	}
	
	public enum InputType
	{
		Click = 0,
		Hold = 1,
		Release = 2,
	}
}
