/*
 * Drives the gameplay camera: an intro orbit that rises to the resting position and then shows the
 * main menu, followed by per-frame orbiting from mouse or single-touch drags, scroll-wheel
 * field-of-view zoom, and pitch/yaw limits that widen as the view zooms in. Other managers steer
 * it through SetTarget, SetAutoPanTarget and StopAutoPanTarget. An auto-pan turns toward a point
 * and, for a complete zoom, flies the camera near it; once the target is cleared, the camera eases
 * back to oOriginPos. bArrive blocks new auto-pans and scroll zoom until that return trip ends,
 * and ScreenUpdate reports whether the view is still changing.
 */
using UnityEngine;
using DRAVATRO_Window;

public class CameraManager : Singleton<CameraManager>
{
	#region Publics
	/// <summary>
	/// mMaxFOV and mMinFOV bound mCurrentZoom, and DetectZoom divides by their difference, so the
	/// two must differ.
	/// </summary>
	public float mMaxFOV = 75f;
	public float mMinFOV = 30f;

	//All angles are depend of Gameplay Logic
	//I'm aware than all this clamp are Dirty
	public float mBaseYAngle = 90f;
	/// <summary>
	/// These diffs set how far pitch and yaw may stray from the base angles; DetectBounds scales
	/// them by zoom, giving the widest range at full zoom-in.
	/// </summary>
	public float mMinYAngleDiff = 45f;
	public float mMaxYAngleDiff = 45f;

	public float mBaseXAngle = 35f;
	public float mMinXAngleDiff = 15f;
	public float mMaxXAngleDiff = 5f;

	//Gameplay
	private float mPercentFOV;
	
	/// <summary>
	/// When true, LateUpdate orbits from pointer drags; when false and mTarget is set, the camera
	/// tracks the target by screen-edge scrolling instead.
	/// </summary>
	public bool bFollowInput = true;

	/// <summary>
	/// Width in pixels of the screen border that pushes the camera when a followed target enters
	/// it, and degrees turned per pixel of depth into that border.
	/// </summary>
	public float mScrollEdgeZone = 150f;
	public float mScrollEdgeSpeed = 0.005f;

	public float mPanSpeed = 0.4f;
	/// <summary>
	/// Also the Lerp rate for auto-pan rotation and for both position tweens, not only for zoom.
	/// </summary>
	private float mZoomSpeed = 3.5f;

	public Camera OutlineCam;

	public Transform mListenerZoom;
	#endregion

	#region Privates
	//Transform
	Transform _transform;
	Transform mTarget;
	Transform mAutoPanTarget;
	Camera mCamera;
	
	/// <summary>
	/// Current field of view in degrees, clamped to [mMinFOV, mMaxFOV] every gameplay frame in
	/// DetectZoom.
	/// </summary>
	private float mCurrentZoom = 50f;
	private float mSmoothStart = 50f;
	private float mSmoothing;
	
	//Circular Input
	private bool m_Pressed;
	private Vector3 mCurrentEulerAngle = Vector3.zero;
	Vector3 mLastInput = Vector3.zero;

	/// <summary>
	/// FOV that an auto-pan zooms down to; it keeps its previous value when SetAutoPanTarget
	/// receives -1.
	/// </summary>
	private float mAutoZoom = 50f;
	
	private bool bScrollEdgeUpPossible = false;
	private bool bScrollEdgeDownPossible = false;
	private bool bScrollEdgeLeftPossible = false;
	private bool bScrollEdgeRightPossible = false;
	
	//AutoTarget
	Vector3 oPanTargetPos = Vector3.zero;
	
	/// <summary>
	/// False while an auto-pan runs or the camera returns to oOriginPos.
	/// </summary>
	private bool bArrive = true;
	
	/// <summary>
	/// When true, MoveToPosA flies the camera toward the auto-pan target and DetectBounds is
	/// skipped.
	/// </summary>
	private bool bCompleteZoom = false;

	/// <summary>
	/// Per-furniture offset added to the close-up position; zero means no offset.
	/// </summary>
	private Vector3 oPersonal_CloseUpModifier = Vector3.zero;
	
	/// <summary>
	/// Resting position captured in Awake; the intro ends on it and MoveToPosB returns to it.
	/// </summary>
	private Vector3 oOriginPos;
	private Vector3 oDestinationPos;
	private Vector3 oTweenPos;
	
	//Intro
	private Vector3 oIntroPos;
	/// <summary>
	/// Seconds before the intro orbit starts; a click or touch skips the wait.
	/// </summary>
	private float mIntroWAIT = 4f;
	
	private float m_RotateHeight = 2f;
	private float mRotateTODO = 0f;
	/// <summary>
	/// Total intro orbit in degrees; mRotateTODO counts down the part still to turn.
	/// </summary>
	private float m_RotationTODO = 200f;
	
	/// <summary>
	/// Pivot of the intro orbit; its y drops linearly to 0 as the orbit finishes.
	/// </summary>
	private Vector3 m_RotateAround = new Vector3(0, 2f, 12f);
	private float mRotateSPEED = 90f;
	/// <summary>
	/// Intro starts this far below oOriginPos (5 units lower with defaults) and rises linearly back
	/// to it.
	/// </summary>
	private float mAdded_Y = -5f;
	/// <summary>
	/// bIntroStart runs the orbit, bIntro enables gameplay control once it ends, and bIntroDONE
	/// makes later StartIntro calls go straight to the HUD.
	/// </summary>
	private bool bIntro = false;
	private bool bIntroStart = false;
	private bool bIntroDONE = false;

	private float EaseInOut = 0.1f;

	/// <summary>
	/// Frames left during which ScreenUpdate stays true; ForceUpdateNeed sets it to 3 and each
	/// gameplay frame decrements it.
	/// </summary>
	private int mForceUpdateNeedBubble = 0;
    #endregion

    #region Listener
    /// <summary>
    /// Distance mListenerZoom moves forward at full zoom-in.
    /// </summary>
    public float mListenerModifier = 10f;
	private Vector3 mListenerPos = Vector3.zero;
	#endregion

	#region Screens
	/// <summary>
	/// Multiplies drag rotation; only Awake assigns it.
	/// </summary>
	private float mScreenFactor = 1f;
	#endregion

	public override void Awake()
	{
		base.Awake ();
		mCamera = GetComponent<Camera>();
		_transform = transform;
		
		// The resting position must be read before the camera is lowered for the intro.
		oOriginPos = _transform.position;
		
		oIntroPos = _transform.position;
		oIntroPos.y = oOriginPos.y + mAdded_Y;
		_transform.position = oIntroPos;
		
		mScreenFactor = 1f;
	}
	void Start()
	{
		// Input stays off until the intro orbit completes.
		InputManager.Instance.DetectionEnable = false;
		
		// Turns the camera back by the full orbit around the pivot; the intro then turns it
		// forward by the same total. mRotateTODO at 0 keeps the orbit idle until StartIntro.
		_transform.RotateAround( m_RotateAround, Vector3.up, -m_RotationTODO );
		_transform.LookAt( m_RotateAround );
		
		mRotateTODO = 0f;
	}	
	
	/// <summary>
	/// The first call arms the orbit; after the intro has finished, a call pushes the HUD window
	/// instead.
	/// </summary>
	public void StartIntro()
	{
		if ( !bIntroDONE )
		{
			mRotateTODO = m_RotationTODO;
			bIntroStart = true;
		}
		else
		{
			WindowsManager.Instance.PushWindow( WindowID.ID.HUDWindow );
		}
	}
	
	/// <summary>
	/// After the intro, each frame applies drag or target following, then the auto-pan or the
	/// return trip, then zoom, then the angle limits, in that order. Before that, while bIntroStart
	/// is set, only the intro orbit runs.
	/// </summary>
	void LateUpdate()
	{
		if ( bIntro )
		{
			if ( mForceUpdateNeedBubble > 0 )
			{
				mForceUpdateNeedBubble --;
			}
			
			if( bFollowInput )
			{
				FollowInput();
			}
			else if( mTarget != null )
			{
				// Following a target cancels any auto-pan.
				mAutoPanTarget = null;
				FollowTarget();
			}
			
			if( mAutoPanTarget != null )
			{
				if( mCurrentZoom > mAutoZoom )
				{
					// Zooms in at mZoomSpeed × 10 degrees per second, 35 with defaults, until
					// reaching mAutoZoom.
					mCurrentZoom -= mZoomSpeed * Time.deltaTime * 10;
				}
				
				if( bCompleteZoom )
				{
					MoveToPosA();
				}
				
				AutoPanTarget();
				
			}
			else
			{
				MoveToPosB();
			}
			
			DetectZoom();
			
			// During a complete-zoom close-up the angle limits are skipped, so AutoPanTarget's
			// rotation is not constrained.
			if( !bCompleteZoom )
			{
				DetectBounds();
			}
		}
		else if ( bIntroStart )
		{
			// f is the fraction still to turn and EaseInOut = f - 2 × max(f - 0.5, 0) + 0.1: f = 1
			// gives 0.1, f = 0.5 gives 0.6, f = 0 gives 0.1, so the orbit is fastest midway.
			float f = mRotateTODO / m_RotationTODO;
			float mm = 0;
			
			if ( f > 0.5f )
			{
				mm = f - 0.5f;
			}
			
			EaseInOut = ( f - mm * 2 ) + 0.1f;
			
			// A click or touch removes the start window, skips the remaining wait and speeds the
			// orbit from 90 to 360 degrees per second.
			if ( Input.GetMouseButtonDown(0) || Input.touchCount > 0 )
			{
				WindowsManager.Instance.RemoveWindow( WindowID.ID.StartWindow );
				
				mIntroWAIT = 0;
				mRotateSPEED = 360;
			}
			
			if ( mIntroWAIT <= 0 )
			{
				if ( mRotateTODO > 0 )
				{
					mRotateTODO -= mRotateSPEED * Time.deltaTime * EaseInOut;
					
					oIntroPos = _transform.position;
					// Height and pivot scale with the remaining fraction: with defaults and 100
					// degrees left, the camera sits 2.5 below origin and the pivot at y 1.
					oIntroPos.y = oOriginPos.y + ( ( mAdded_Y / m_RotationTODO ) * ( mRotateTODO ) );
					
					m_RotateAround.y = 0 + ( ( m_RotateHeight / m_RotationTODO ) * ( mRotateTODO ) );
					
					_transform.position = oIntroPos;
					
					// On finishing, the camera snaps exactly to oOriginPos, input and gameplay
					// control turn on, and the main menu opens.
					if ( mRotateTODO <= 0 )
					{
						InputManager.Instance.DetectionEnable = true;
						
						bIntro = true;
						bIntroDONE = true;
						_transform.position = oOriginPos;
						WindowsManager.Instance.PushWindow( WindowID.ID.MainMenuWindow );
					}
					else
					{
						_transform.RotateAround( m_RotateAround, Vector3.up, mRotateSPEED * Time.deltaTime * EaseInOut );
					}
					
					_transform.LookAt( m_RotateAround );
				}
			}
			else
			{
				mIntroWAIT -= Time.deltaTime;
				
				if ( mIntroWAIT <= 0 )
				{
					WindowsManager.Instance.RemoveWindow( WindowID.ID.StartWindow );
				}
			}
		}
	}
	
	/// <summary>
	/// Drag deltas in pixels × 0.1 × mPanSpeed give degrees: a 100-pixel horizontal drag turns yaw
	/// by 4. Two or more touches, a pause or disabled detection end the drag.
	/// </summary>
	void FollowInput()
	{
		if( Input.touchCount < 2 && !GameplayManager.Instance.IsGamePaused && InputManager.Instance.DetectionEnable )
		{
			// A new press cancels any auto-pan and records the pointer. Zeroing oPanTargetPos also
			// stops MoveToPosB from re-aiming.
			if( Input.GetMouseButtonDown(0) && !m_Pressed )
			{
				m_Pressed = true;
				oPanTargetPos = Vector3.zero;
				mAutoPanTarget = null;
				mLastInput = Input.mousePosition;
			}
			if( Input.GetMouseButton(0) && m_Pressed )
			{
				float MoveX = ( ( mLastInput.x - Input.mousePosition.x ) * 0.1f * mPanSpeed );
				float MoveY = ( ( Input.mousePosition.y - mLastInput.y ) * 0.1f * mPanSpeed );
				if( MoveX != 0f )
				{
					moveXAxis( MoveX );
					mAutoPanTarget = null;
				}
				if( MoveY != 0f )
				{
					mAutoPanTarget = null;
					moveYAxis( MoveY );
				}
				mLastInput = Input.mousePosition;
			}
			else if( Input.GetMouseButtonUp( 0 ) || ( Input.touchCount == 0 ) )
			{
				// With a mouse, touchCount is 0, so the drag ends as soon as the button is no
				// longer held.
				m_Pressed = false;
			}
		}
		else
		{
			m_Pressed = false;
		}
	}

	/// <summary>
	/// Adds to local yaw; DetectBounds applies the limits later in the same frame.
	/// </summary>
	void moveXAxis( float _MoveX )
	{	
		mCurrentEulerAngle = _transform.localEulerAngles;
		
		mCurrentEulerAngle.y += _MoveX * mScreenFactor;
		
		_transform.localEulerAngles = mCurrentEulerAngle;
	}

	/// <summary>
	/// Adds to local pitch; DetectBounds applies the limits later.
	/// </summary>
	void moveYAxis( float _MoveY )
	{
		mCurrentEulerAngle = _transform.localEulerAngles;
		
		mCurrentEulerAngle.x += _MoveY * mScreenFactor;
		
		_transform.localEulerAngles = mCurrentEulerAngle;
	}
	
	/// <summary>
	/// Rotates in proportion to how far the target's screen point lies inside a border. For
	/// example, x = 50 with zone 150 and speed 0.005 turns yaw by -0.5 that frame. Each edge
	/// activates only after the target has been seen outside it since SetTarget.
	/// </summary>
	void FollowTarget()
	{
		Vector3 _ScreenPos = mCamera.WorldToScreenPoint( mTarget.transform.position );
		
		//Horizontal Edges Go Left
		if ( _ScreenPos.x < mScrollEdgeZone && bScrollEdgeLeftPossible )
		{
			moveXAxis( ( _ScreenPos.x - mScrollEdgeZone ) * mScrollEdgeSpeed );
		}
		else if ( _ScreenPos.x > mScrollEdgeZone )
		{
			bScrollEdgeLeftPossible = true;
		}
		//Horizontal Edges Go Right
		if ( _ScreenPos.x > Screen.width-mScrollEdgeZone && bScrollEdgeRightPossible )
		{
			moveXAxis( ( _ScreenPos.x - ( Screen.width-mScrollEdgeZone) ) * mScrollEdgeSpeed );
		}
		else if ( _ScreenPos.x < Screen.width - mScrollEdgeZone )
		{
			bScrollEdgeRightPossible = true;
		}
		
		//Vertical Edges Go Down
		if ( _ScreenPos.y < mScrollEdgeZone && bScrollEdgeDownPossible )
		{
			moveYAxis( ( mScrollEdgeZone-_ScreenPos.y ) * mScrollEdgeSpeed );
		}
		else if ( _ScreenPos.y > mScrollEdgeZone )
		{
			bScrollEdgeDownPossible = true;
		}
		//Vertical Edges Go UP
		if ( _ScreenPos.y > Screen.height-mScrollEdgeZone && bScrollEdgeUpPossible )
		{
			moveYAxis( (Screen.height-mScrollEdgeZone - _ScreenPos.y ) * mScrollEdgeSpeed );
		}
		else if ( _ScreenPos.y < Screen.height-mScrollEdgeZone )
		{
			bScrollEdgeUpPossible = true;
		}
	}
	
	/// <summary>
	/// Each frame closes a fraction mZoomSpeed × deltaTime of the remaining rotation toward
	/// oPanTargetPos, giving an eased turn.
	/// </summary>
	void AutoPanTarget()
	{
		Quaternion oTargetRotation = Quaternion.LookRotation( oPanTargetPos - _transform.position );
		
		_transform.rotation = Quaternion.Lerp( _transform.rotation, oTargetRotation, ( mZoomSpeed * Time.deltaTime ) );
	}
	
	/// <summary>
	/// Scrolling up lowers the FOV. The clamped value goes to both cameras and becomes mPercentFOV,
	/// 0 at min and 1 at max. The listener moves forward by (1 - percent) × mListenerModifier; for
	/// example, FOV 52.5 gives 0.5 and 5 units. It stays at 0 during an auto-pan.
	/// </summary>
	void DetectZoom()
	{
		if( !GameplayManager.Instance.IsGamePaused && InputManager.Instance.DetectionEnable && bArrive )
		{
			if( Input.GetAxis( "Mouse ScrollWheel") != 0f )
			{
				mCurrentZoom -= Input.GetAxis( "Mouse ScrollWheel") * Time.deltaTime * mZoomSpeed * 250f ;
				mAutoPanTarget = null;
				oPersonal_CloseUpModifier = Vector3.zero;
			}
		}
		
		mCurrentZoom = Mathf.Clamp( mCurrentZoom, mMinFOV, mMaxFOV );
		
		mCamera.fieldOfView = mCurrentZoom;
		
		if ( OutlineCam != null )
		{
			OutlineCam.fieldOfView = mCamera.fieldOfView;
		}
		
		mPercentFOV = ( mCurrentZoom-mMinFOV ) / ( mMaxFOV-mMinFOV );
		
		if( mAutoPanTarget == null )
		{
			mListenerPos.z = ( 1 - mPercentFOV ) * mListenerModifier;
		}
		else
		{
			mListenerPos.z = 0f;
		}
		
		mListenerZoom.localPosition = mListenerPos;
	}
	
	/// <summary>
	/// Limits widen as zoom tightens. With defaults at full zoom-in: pitch 20 to 40, yaw limits 45
	/// and 135. At full zoom-out: pitch fixed at 35, yaw limits 67.5 and 90. Roll is forced to 0.
	/// </summary>
	void DetectBounds()
	{
		float CamOffsetFactor = 1f - ( mPercentFOV / 2f );
		
		//Max
		float _MaxYAngle = mBaseYAngle + ( 1f - mPercentFOV ) * mMaxYAngleDiff;
		float _MaxXAngle = mBaseXAngle + ( 1f - mPercentFOV ) * mMaxXAngleDiff;
		
		//Min
		float _MinYAngle = mBaseYAngle - CamOffsetFactor * mMinYAngleDiff;	
		float _MinXAngle = mBaseXAngle - ( 1f - mPercentFOV ) * mMinXAngleDiff;
		
		mCurrentEulerAngle = _transform.localEulerAngles;
		
		mCurrentEulerAngle.z = 0f;
		
		if( mCurrentEulerAngle.x < _MinXAngle )
		{
			mCurrentEulerAngle.x = _MinXAngle;
		}
		else if( mCurrentEulerAngle.x > _MaxXAngle )
		{
			mCurrentEulerAngle.x = _MaxXAngle;
		}
		// Euler yaw reads in [0, 360). Readings above 180 are set to 360 + _MinYAngle, the same
		// heading as _MinYAngle. Readings below 180 but above _MaxYAngle drop to _MaxYAngle.
		if( mCurrentEulerAngle.y > 180f && mCurrentEulerAngle.y < 360f + ( _MinYAngle ) )
		{
			mCurrentEulerAngle.y = 360f + ( _MinYAngle );
		}
		else if( mCurrentEulerAngle.y < 180f && mCurrentEulerAngle.y > ( _MaxYAngle ) )
		{
			mCurrentEulerAngle.y = _MaxYAngle;
		}
			
		_transform.localEulerAngles = mCurrentEulerAngle;
	}
	
	/// <summary>
	/// Aims 1.8 above the target, shifting z by ((origin.z - target.z) / 10 - 50) / 10. For
	/// example, origin z 0 and target z -20 give -4.8. The per-furniture offset is then added.
	/// </summary>
	void MoveToPosA()
	{
		oDestinationPos = mAutoPanTarget.transform.position;
		oDestinationPos.y += 1.8f;
		oDestinationPos.z += ( ( oOriginPos.z - mAutoPanTarget.transform.position.z ) / 10 - 50 ) / 10;
		

		if ( oPersonal_CloseUpModifier != Vector3.zero )
		{
			oDestinationPos += oPersonal_CloseUpModifier;
		}
		
		oTweenPos 		= Vector3.Lerp( _transform.position, oDestinationPos, Time.deltaTime * mZoomSpeed );
		_transform.position  	= oTweenPos;
	}
	
	/// <summary>
	/// Within 1 unit of origin, the camera snaps there, sets bArrive and requests three frames of
	/// ScreenUpdate. Until then it keeps aiming at oPanTargetPos unless a drag cleared it.
	/// </summary>
	void MoveToPosB()
	{
		if ( !bArrive )
		{
			oTweenPos 		= Vector3.Lerp( _transform.position, oOriginPos, Time.deltaTime * mZoomSpeed );
			
			_transform.position = oTweenPos;
			
			if ( Vector3.Distance( oOriginPos, _transform.position ) < 1f )
			{
				_transform.position = oOriginPos;
				bArrive = true;
				
				ForceUpdateNeed();
			}
		
			if ( oPanTargetPos != Vector3.zero )
			{
				AutoPanTarget();
			}
		}
	}
	
	/// <summary>
	/// Called by name 3 seconds after a non-complete auto-pan, or by GameplayManager; MoveToPosB
	/// then brings the camera home.
	/// </summary>
	public void StopAutoPanTarget()
	{
		mAutoPanTarget = null;
		bCompleteZoom = false;
		oPersonal_CloseUpModifier = Vector3.zero;
		m_Pressed = false;
	}
	
	#region Set / Get Target
	public void SetTarget( Transform _Target )
	{
		mTarget 				= _Target;
		// Clearing the edge flags means each edge activates only once the new target has been seen
		// outside its border.
		bScrollEdgeUpPossible 	= false;
		bScrollEdgeDownPossible = false;
		bScrollEdgeLeftPossible = false;
		bScrollEdgeRightPossible = false;
	}
	/// <summary>
	/// Returns false without changes until the previous return trip ends. The aim point is raised
	/// 0.5 for characters and 0.75 otherwise.
	/// </summary>
	public bool SetAutoPanTarget( Transform _Target, float _AutoZoom, bool _CompleteZoom )
	{
		if( !bArrive ) 
			return false;
		
		mAutoPanTarget  = _Target;
		
		oPanTargetPos 	= _Target.position;
		
		if ( _Target.GetComponent<CharacterBehavior>() != null )
		{
			oPanTargetPos.y += 0.5f;
		}
		else
		{
			oPanTargetPos.y += 0.75f;
		}
		
		bArrive = false;
		
		FurnitureBehavior _FURN = _Target.GetComponent<FurnitureBehavior>();
		
		if ( _FURN != null )
		{
			oPersonal_CloseUpModifier = _FURN.m_CloseUpCam_Modifier;
		}
					
		if( _AutoZoom != -1 )
			mAutoZoom = _AutoZoom;
			
		// Cancelling any pending stop first keeps an earlier timer from cutting this pan short.
		CancelInvoke( "StopAutoPanTarget" );
		
		if( _CompleteZoom ) 
		{
			bCompleteZoom = true;
		}
		else 
		{
			Invoke( "StopAutoPanTarget", 3f );
		}
		
		return true;
	}
	#endregion
	
	public void ForceUpdateNeed()
	{
		mForceUpdateNeedBubble = 3;
	}
	
	/// <summary>
	/// True while dragging, scrolling, travelling, or during the forced frames.
	/// </summary>
	public bool ScreenUpdate
	{
		get
		{
			bool _UPDATE = m_Pressed;
			
			if( Input.GetAxis( "Mouse ScrollWheel") != 0f )
			{
				_UPDATE = true;
			}
			if( !bArrive )
			{
				_UPDATE = true;
			}
			if ( mForceUpdateNeedBubble > 0 )
			{
				_UPDATE = true;
			}

			return _UPDATE;
		}
	}
}
