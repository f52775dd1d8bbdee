/*
 * Places a pooled tutorial hand over a world point and plays a swipe animation in the given
 * direction. It projects the target through the gameplay camera into screen space, then back
 * through the main camera. PushTutoHand sets the target and forces a refresh. LateUpdate
 * re-projects the target when the camera reports a screen update, a refresh is pending, or the
 * elevator has moved recently; for an Elevator location it follows the elevator plus its
 * HandOffset.
 */
using UnityEngine;

public class TutoHandScript: MonoBehaviour {

	private Transform _transform;
	private Vector3 _oTargetVector = new Vector3();
	
	private Camera _WorldCam;
	private Camera _HudCam;
	
	private Vector3 oScreenPos;
	private Vector3 oWorldPos;
	private Vector3 oLastPos;
	private bool bAlwaysInScreen = false;
	
	/// <summary>
	/// Pixel margin used by the clamp in SetPosition when bAlwaysInScreen is set; on a screen 1080
	/// pixels wide, x stays between 50 and 1030.
	/// </summary>
	private int mSafeZoneSize = 50;
	private float mOverCharOffset = 2.5f;
	private float mOverFurnitureOffset = 1.5f;
	private float mOverEmergencyOffset = 3.5f;
	
	public Animator m_Animator;
	
	bool bForceUpdatePos = false;
	
	public enum tutoLocation
	{
		Elevator,
		Ambulance,
		Helicopter,
		Bathroom
	}
	
	public enum HandDirection
	{
		Up,
		Left,
		Right,
		Down
	}
	
	public tutoLocation mCurrentLocation = tutoLocation.Elevator;
	public HandDirection mCurrentDirection = HandDirection.Up;
	
	void Awake()
	{
		_transform = gameObject.transform;
		_HudCam = Camera.main;
		_WorldCam = GameplayManager.Instance.m_GameplayCam;
	}
	
	/// <summary>
	/// Pooled objects can be reused without Awake running again, so the transform and cameras are
	/// fetched again here.
	/// </summary>
	public void PoolOnStart()
	{
		_oTargetVector = Vector3.zero;
		
		_transform = gameObject.transform;
		_HudCam = Camera.main;
		_WorldCam = GameplayManager.Instance.m_GameplayCam;
	}
	
	public void PoolOnDestroy()
	{
		_oTargetVector = Vector3.zero;
	}

	void LateUpdate()
	{
		if (CameraManager.Instance.ScreenUpdate || bForceUpdatePos || (mCurrentLocation == tutoLocation.Elevator && ElevatorBehavior.Instance.MoveRecent > 0))
		{
			bForceUpdatePos = false;
			if (mCurrentLocation == tutoLocation.Elevator)
			{
				_oTargetVector = ElevatorBehavior.Instance._transform.position + ElevatorBehavior.Instance.HandOffset;
			}
			SetPosition();
		}
	}
	
	public void PushTutoHand(Vector3 _Position, tutoLocation _Location, HandDirection _Direction)
	{
		mCurrentLocation = _Location;
		
		_oTargetVector = _Position;
		SetPosition();
		
		// Forces the next LateUpdate to re-project even if the camera and the elevator have not
		// moved.
		bForceUpdatePos = true;

		switch(_Direction)
		{
		case HandDirection.Up:
				m_Animator.SetTrigger("Swipe_Up");
				break;
		case HandDirection.Left:
				m_Animator.SetTrigger("Swipe_Left");
				break;
		case HandDirection.Right:
				m_Animator.SetTrigger("Swipe_Right");
				break;
		case HandDirection.Down:
				m_Animator.SetTrigger("Swipe_Down");
				break;
		}
				
	}
	
	void SetPosition()
	{
		oScreenPos = _WorldCam.WorldToScreenPoint(_oTargetVector);
		if (bAlwaysInScreen &&oScreenPos.x < mSafeZoneSize)
		{
			oScreenPos.x = mSafeZoneSize;
		}
		if (bAlwaysInScreen &&oScreenPos.x > Screen.width - mSafeZoneSize)
		{
			oScreenPos.x = Screen.width - mSafeZoneSize;
		}
		if (bAlwaysInScreen &&oScreenPos.y < mSafeZoneSize)
		{
			oScreenPos.y = mSafeZoneSize;
		}
		if (bAlwaysInScreen &&oScreenPos.y > Screen.height - mSafeZoneSize)
		{
			oScreenPos.y = Screen.height - mSafeZoneSize;
		}

        oWorldPos = _HudCam.ScreenToWorldPoint(oScreenPos);

        _transform.position = oWorldPos;
        
		
		// Zeroing z in local space keeps the hand on its parent's plane, whatever depth
		// ScreenToWorldPoint produced.
		oLastPos = _transform.localPosition;
		
		
		oLastPos.z = 0;

		_transform.localPosition = oLastPos;
    }
	
	/// <summary>
	/// Returns the hand to the pool for reuse instead of destroying it.
	/// </summary>
	public void DestroyObject()
	{
		PoolManager.Instance.PoolObject(gameObject);
	}
}
