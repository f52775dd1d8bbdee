/*
 * Keeps a HUD bubble over a followed Transform or over a fixed world point. The point is projected
 * through the gameplay camera into screen space, then back through the main camera. PushNeed sets
 * the target, a vertical lift and the visible icon. LateUpdate then moves the bubble only when the
 * target moved, the camera manager reports a screen update, or a forced refresh is pending.
 * SetContent hides every icon before showing one and decides whether the bubble is held inside the
 * screen. Remove plays an exit trigger and returns the object to the pool; PoolOnStart and
 * PoolOnDestroy clear the target between reuses.
 */
using UnityEngine;
using UnityEngine.UI;
using RenneVan;

public class NeedBubble : MonoBehaviour
{
    /// <summary>
    /// Each value maps to one icon in SetContent; action, patientNeed and elevator also turn on
    /// screen clamping.
    /// </summary>
    public enum icoContent
    {
        destination,
        accurateDestination,
        destinationOutOfBounds,
        elevator,
        action,
        patientNeed
    }

    Transform _transform;
    /// <summary>
    /// When non-null, LateUpdate follows this Transform; when null, it uses _oTargetVector instead.
    /// </summary>
    Transform _oTarget;
    /// <summary>
    /// Last followed position, compared each frame so an unmoved target is not reprojected.
    /// </summary>
    Vector3 _oTargetOldPos;
    Vector3 _oTargetVector;
    Camera _WorldCam;
    Camera _HudCam;
    /// <summary>
    /// Vertical lift picked by PushNeed (2.5, 1.5 or 3.5 units), added together with _oOffset
    /// before projecting.
    /// </summary>
    Vector3 _oPrivateOffset = Vector3.zero;
    public Vector3 _oOffset;

    Vector3 oScreenPos;
    Vector3 oWorldPos;
    Vector3 oLastPos;

    /// <summary>
    /// Set by SetContent; LateUpdate only clamps to the safe zone when this is true, while PushNeed
    /// and UpdatePosition place the bubble unclamped.
    /// </summary>
    bool bAlwaysInScreen;

    public GameObject m_IcoTap;
    public GameObject m_IcoPath;
    public GameObject m_IcoPathAccurate;
    public GameObject m_IcoPathOutBounds;
    public GameObject m_IcoElevator;
    public GameObject m_IcoNeed;
    public GameObject m_Popup;

    /// <summary>
    /// Keeps the animator of the last tap, need or elevator icon shown; Remove fires its exit
    /// trigger only when one was assigned.
    /// </summary>
    Animator m_Animator;

    CharacterBehavior m_Character;

    icoContent mCurrentIco;
    /// <summary>
    /// Set by PushNeed so the next LateUpdate reprojects and clamps even if neither the target nor
    /// the camera changed.
    /// </summary>
    bool bForceUpdatePos;

    public int Depth
    {
        get
        {
            return mDepth;
        }
        set
        {
            mDepth = value;
        }
    }

    /// <summary>
    /// Caches the transform and both cameras; the HUD camera is Camera.main and the world camera
    /// comes from the GameplayManager singleton.
    /// </summary>
    void Awake()
    {
        _transform = transform;
        _HudCam = Camera.main;
        _WorldCam = Singleton<GameplayManager>.Instance.m_GameplayCam;
    }

    /// <summary>
    /// Clears the previous target and re-caches the cameras, so a reused bubble neither follows its
    /// old target nor keeps an old camera reference.
    /// </summary>
    public void PoolOnStart()
    {
        _oTarget = null;
        m_Character = null;
        _oTargetVector = Vector3.zero;
        _oTargetOldPos = Vector3.zero;

        _transform = transform;
        _HudCam = Camera.main;
        _WorldCam = Singleton<GameplayManager>.Instance.m_GameplayCam;
    }

    /// <summary>
    /// Clears the target state like PoolOnStart but leaves the cached cameras alone.
    /// </summary>
    public void PoolOnDestroy()
    {
        _oTarget = null;
        m_Character = null;
        _oTargetVector = Vector3.zero;
        _oTargetOldPos = Vector3.zero;
    }

    public void Remove()
    {
        if (m_Animator != null)
        {
            m_Animator.SetTrigger("icoNeed_OUT");
        }
        // Invoke finds DestroyObject by its name string, so renaming that method stops the bubble
        // from returning to the pool.
        Invoke("DestroyObject", 0.6f);
    }

    /// <summary>
    /// Margin in pixels; on a 1920-pixel-wide screen a clamped bubble keeps x between 50 and 1870.
    /// </summary>
    int mSafeZoneSize = 50;

    /// <summary>
    /// Lift for a bubble over a character; furniture and emergency lifts follow.
    /// </summary>
    float mOverCharOffset = 2.5f;
    float mOverFurnitureOffset = 1.5f;
    float mOverEmergencyOffset = 3.5f;

    int mDepth = -20;

    /// <summary>
    /// Runs after Update, so target moves made this frame are picked up before rendering.
    /// </summary>
    void LateUpdate()
    {
        if (_oTarget != null)
        {
            if (_oTargetOldPos != _oTarget.position || Singleton<CameraManager>.Instance.ScreenUpdate || bForceUpdatePos)
            {
                bForceUpdatePos = false;
                // The screen z is the depth from the gameplay camera, and ScreenToWorldPoint
                // reuses it as distance from the HUD camera.
                oScreenPos = _WorldCam.WorldToScreenPoint(_oTarget.position + _oOffset + _oPrivateOffset);

                if (bAlwaysInScreen && oScreenPos.x < mSafeZoneSize)
                    oScreenPos.x = mSafeZoneSize;
                if (bAlwaysInScreen && oScreenPos.x > Screen.width - mSafeZoneSize)
                    oScreenPos.x = Screen.width - mSafeZoneSize;
                if (bAlwaysInScreen && oScreenPos.y < mSafeZoneSize)
                    oScreenPos.y = mSafeZoneSize;
                if (bAlwaysInScreen && oScreenPos.y > Screen.height - mSafeZoneSize)
                    oScreenPos.y = Screen.height - mSafeZoneSize;
                    
                oWorldPos = _HudCam.ScreenToWorldPoint(oScreenPos);

                _oTargetOldPos = _oTarget.position;
                _transform.position = oWorldPos;
                // Zeroing the local z flattens the bubble onto its parent's plane whatever depth
                // the projection produced.
                oLastPos = _transform.localPosition;
                oLastPos.z = 0;
                _transform.localPosition = oLastPos;
            }
        }
        else
        {
            // A fixed point cannot move by itself, so only a camera update or a forced refresh
            // reprojects it here; UpdatePosition moves it directly.
            if (Singleton<CameraManager>.Instance.ScreenUpdate || bForceUpdatePos)
            {
                bForceUpdatePos = false;
                oScreenPos = _WorldCam.WorldToScreenPoint(_oTargetVector + _oOffset + _oPrivateOffset);

                if (bAlwaysInScreen && oScreenPos.x < mSafeZoneSize)
                    oScreenPos.x = mSafeZoneSize;
                if (bAlwaysInScreen && oScreenPos.x > Screen.width - mSafeZoneSize)
                    oScreenPos.x = Screen.width - mSafeZoneSize;
                if (bAlwaysInScreen && oScreenPos.y < mSafeZoneSize)
                    oScreenPos.y = mSafeZoneSize;
                if (bAlwaysInScreen && oScreenPos.y > Screen.height - mSafeZoneSize)
                    oScreenPos.y = Screen.height - mSafeZoneSize;

                oWorldPos = _HudCam.ScreenToWorldPoint(oScreenPos);
                _transform.position = oWorldPos;
                oLastPos = _transform.localPosition;
                oLastPos.z = 0;
                _transform.localPosition = oLastPos;
            }
        }
    }

    public void AccurateDestination(bool bAccurate)
    {

    }

    public void HudTap()
    {
    }

    /// <summary>
    /// Always lifts by 2.5 units, or 3.5 for an emergency; the bubble is placed at once without
    /// clamping, and the forced refresh set afterwards lets LateUpdate apply the clamp chosen by
    /// SetContent.
    /// </summary>
    public void PushNeed(Transform _Target, icoContent _ContentType, CharacterBehavior _Character, bool emergency = false)
    {
        m_Character = _Character;
        _oTarget = _Target;

        _oPrivateOffset = Vector3.zero;
        _oPrivateOffset.y = mOverCharOffset;
        if (emergency)
            _oPrivateOffset.y = mOverEmergencyOffset;

        // _Target must be non-null here, since its position is read straight away.
        oScreenPos = _WorldCam.WorldToScreenPoint(_oTarget.position + _oOffset + _oPrivateOffset);
        oWorldPos = _HudCam.ScreenToWorldPoint(oScreenPos);

        _oTargetOldPos = _oTarget.position;
        _transform.position = oWorldPos;
        oLastPos = _transform.localPosition;
        oLastPos.z = 0;
        _transform.localPosition = oLastPos;
        
        SetContent(_ContentType);

        bForceUpdatePos = true;
    }

    /// <summary>
    /// Lift examples: destination with a character gives 0; action with a character gives 2.5;
    /// patientNeed with a null character gives 1.5; action with a null character gives 0; emergency
    /// overrides each of these with 3.5.
    /// </summary>
    public void PushNeed(Vector3 _Position, icoContent _ContentType, CharacterBehavior _Character, bool emergency = false)
    {
        m_Character = _Character;
        _oPrivateOffset = Vector3.zero;
        if (_ContentType != icoContent.destination && _Character != null)
            _oPrivateOffset.y = mOverCharOffset;
        else if (_ContentType == icoContent.patientNeed)
            _oPrivateOffset.y = mOverFurnitureOffset;

        if (emergency)
            _oPrivateOffset.y = mOverEmergencyOffset;

        _oTargetVector = _Position;
        oScreenPos = _WorldCam.WorldToScreenPoint(_Position + _oOffset + _oPrivateOffset);
        oWorldPos = _HudCam.ScreenToWorldPoint(oScreenPos);
        _transform.position = oWorldPos;
        oLastPos = _transform.localPosition;
        oLastPos.z = 0;
        _transform.localPosition = oLastPos;

        SetContent(_ContentType);

        bForceUpdatePos = true;
    }

    /// <summary>
    /// Reprojects the fixed point at once without clamping and without setting the forced refresh,
    /// so the clamp is only applied on the next camera update.
    /// </summary>
    public void UpdatePosition(Vector3 _Position)
    {
        _oTargetVector = _Position;
        oScreenPos = _WorldCam.WorldToScreenPoint(_Position + _oOffset + _oPrivateOffset);
        oWorldPos = _HudCam.ScreenToWorldPoint(oScreenPos);
        _transform.position = oWorldPos;
        oLastPos = _transform.localPosition;
        oLastPos.z = 0;
        _transform.localPosition = oLastPos;
    }

    public void UpdateContent(icoContent _ContentType)
    {
        // Skipping an unchanged type stops the hide and show sounds from replaying.
        if (_ContentType != mCurrentIco)
            SetContent(_ContentType);
    }

    /// <summary>
    /// Each visible icon that gets hidden plays its own end sound, so switching from one icon to
    /// another plays an end sound and then a bubble sound.
    /// </summary>
    void SetContent(icoContent _ContentType)
    {
        bAlwaysInScreen = false;
        if (m_IcoTap && m_IcoTap.activeSelf) { m_IcoTap.SetActive(false); RenneVan.AudioManager.Instance.Play(AudioID_Global.ui_pl_interaction_end); }
        if (m_IcoPath && m_IcoPath.activeSelf) { m_IcoPath.SetActive(false); RenneVan.AudioManager.Instance.Play(AudioID_Global.ui_pl_interaction_end); }
        if (m_IcoElevator && m_IcoElevator.activeSelf) { m_IcoElevator.SetActive(false); RenneVan.AudioManager.Instance.Play(AudioID_Global.ui_pl_interaction_end); }
        if (m_Popup && m_Popup.activeSelf) { m_Popup.SetActive(false); RenneVan.AudioManager.Instance.Play(AudioID_Global.ui_pl_interaction_end); }
        if (m_IcoPathAccurate && m_IcoPathAccurate.activeSelf) { m_IcoPathAccurate.SetActive(false); RenneVan.AudioManager.Instance.Play(AudioID_Global.ui_pl_interaction_end); }
        if (m_IcoPathOutBounds && m_IcoPathOutBounds.activeSelf) { m_IcoPathOutBounds.SetActive(false); RenneVan.AudioManager.Instance.Play(AudioID_Global.ui_pl_interaction_end); }
        if (m_IcoNeed && m_IcoNeed.activeSelf) { m_IcoNeed.SetActive(false); RenneVan.AudioManager.Instance.Play(AudioID_Global.ui_pl_interaction_end); }
        mCurrentIco = _ContentType;
        switch (_ContentType)
        {
            case icoContent.action: 
                // The popup is shown only for action; any other type leaves it hidden.
                if (m_Popup) { m_Popup.SetActive(true); }
                if (m_IcoTap)
                {
                    m_IcoTap.SetActive(true);
                    m_Animator = m_IcoTap.GetComponent<Animator>();
                    RenneVan.AudioManager.Instance.Play(AudioID_Global.ui_pl_bubble);
                }
                bAlwaysInScreen = true;
                break;
            case icoContent.destination:
                if (m_IcoPath) { m_IcoPath.SetActive(true); RenneVan.AudioManager.Instance.Play(AudioID_Global.ui_pl_bubble); }
                break;
            case icoContent.accurateDestination:
                if (m_IcoPathAccurate) { m_IcoPathAccurate.SetActive(true); RenneVan.AudioManager.Instance.Play(AudioID_Global.ui_pl_bubble); }
                break;
            case icoContent.destinationOutOfBounds:
                if (m_IcoPathOutBounds) { m_IcoPathOutBounds.SetActive(true); RenneVan.AudioManager.Instance.Play(AudioID_Global.ui_pl_bubble); }
                break;
            case icoContent.patientNeed: 
                if (m_IcoNeed) 
                {
                    m_IcoNeed.SetActive(true);
                    m_Animator = m_IcoNeed.GetComponent<Animator>();
                    RenneVan.AudioManager.Instance.Play(AudioID_Global.ui_pl_bubble);
                }
                bAlwaysInScreen = true;
                break;
            case icoContent.elevator:
                if (m_IcoElevator) 
                {
                    m_IcoElevator.SetActive(true);
                    m_Animator = m_IcoElevator.GetComponent<Animator>();
                    RenneVan.AudioManager.Instance.Play(AudioID_Global.ui_pl_bubble);
                }
                bAlwaysInScreen = true;
                break;
        }
    }

    /// <summary>
    /// Forwards the tap to the character; it does nothing when the bubble was pushed with a null
    /// character.
    /// </summary>
    public void Tap()
    {
        if (m_Character != null)
        {
            m_Character.TapNeed();
        }
    }

    /// <summary>
    /// Returns the object to the PoolManager instead of destroying it; Remove calls it by name
    /// after its 0.6 second delay.
    /// </summary>
    void DestroyObject()
    {
        Singleton<PoolManager>.Instance.PoolObject(gameObject);
    }
}
