/*
 * A two-stage drag minigame. In stage one the player circles the pointer around an anchor to turn
 * a leg and a gear from -80 to -10 degrees. In stage two the player drags scissors onto a series
 * of cast dots in array order. Update sends each frame to the stage picked by mPage, and InitPage
 * resets that stage's state, including world-space drag bounds taken from the main camera. The
 * pointer handlers only set flags, angles and offsets, which the per-frame methods then read. Each
 * stage ends by setting bDone, showing the complete effect and invoking NextPage or EndMinigame
 * after mCompleteFxShow seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using RenneVan;

public class mgRemoveCastPopup : MinigameBasePopup
{

    /// <summary>
    /// Set once the current stage is finished; while true, the per-frame stage logic skips all
    /// input handling until InitPage clears it for the next page.
    /// </summary>
    bool bDone;

    //top tuto hand
    public GameObject m_TutoHand;
    public Animator m_TutoHandAnimator;
    /// <summary>
    /// Seconds without dragging in stage one before the tutorial hand appears; RemoveTutoHand
    /// restarts the countdown from this value.
    /// </summary>
    public float m_TutoHandDelay = 3f;
    float m_TutoTimer;
    bool m_IsHandActive;

    //part 1
    public RectTransform m_Legs1;
    public RectTransform m_RotationAnchor; // turn leg toward anchor to pull
    public RectTransform m_Gear;
    /// <summary>
    /// Fraction of the pointer's sweep around the anchor that is applied to the leg, so a full
    /// 360-degree circle moves the leg 90 degrees.
    /// </summary>
    float mCurrentAngleMultiplier = 0.25f;
    float mCurrentAngle = -80f;
    /// <summary>
    /// Pointer angle around the anchor from the previous frame; each frame's sweep is measured
    /// against it.
    /// </summary>
    float mAnchorAngle;
    float mAngle;
    /// <summary>
    /// With the 0.25 multiplier, the 70-degree range from -80 to -10 takes 280 degrees of net
    /// pointer sweep to complete.
    /// </summary>
    int mMinAngle = -80;
    int mMaxAngle = -10;
    bool bMouseDown;
    Vector3 oLegRot;
    Vector3 ClickPos;


    //part 2 scissor
    public Animator m_ScissorAnimator;
    public RectTransform m_Scissor;
    /// <summary>
    /// Targets the scissors must reach, taken in array order through mCastIndex; the array must not
    /// be empty, or stage two indexes past its end.
    /// </summary>
    public RectTransform[] m_CastDotPos;
    /// <summary>
    /// Screen-space gap between the pointer and the scissors at drag start, so the grabbed point
    /// stays under the pointer instead of the scissors jumping to it.
    /// </summary>
    Vector3 oAnchorOffset;
    bool bDragScissor;
    float mMinScissorPos_x;
    float mMaxScissorPos_x;
    float mMinScissorPos_y;
    float mMaxScissorPos_y;
    float m_Scissor_z;
    /// <summary>
    /// Scissors stay inside the middle 10%–90% of the screen on each axis; InitPage converts these
    /// fractions to world bounds.
    /// </summary>
    float mMinScissorPosPercent = 0.1f;
    float mMaxScissorPosPercent = 0.9f;
    /// <summary>
    /// A dot counts as reached when |dx| + |dy| between scissors and dot is under this many world
    /// units.
    /// </summary>
    float mBuffer = 1.25f;
    int mCastIndex;


    protected override void Start()
    {
        base.Start();
        m_TutoTimer = m_TutoHandDelay;
        m_IsHandActive = false;
        ShowPage(0);
    }

    protected override void Update()
    {
        switch (mPage)
        {
            case 0:
                UpdatePart1();
                break;
            case 1:
                UpdatePart2();
                break;
        }
    }

    public override void InitPage()
    {
        base.InitPage();
        bDone = false;
        m_Complete.SetActive(false);

        switch (mPage)
        {
            case 0:
                // Leg starts at its lowest angle on each entry to stage one.
                mCurrentAngle = mMinAngle;
                break;
            case 1:
                //positions
                Vector3 _min1 = new Vector3(mMinScissorPosPercent * Screen.width, 0f, 0f);
                Vector3 _max1 = new Vector3(mMaxScissorPosPercent * Screen.width, 0f, 0f);
                Vector3 _min2 = new Vector3(0f, mMinScissorPosPercent * Screen.height, 0f);
                Vector3 _max2 = new Vector3(0f, mMaxScissorPosPercent * Screen.height, 0f);
                // Each screen point is converted through the main camera and only its relevant
                // axis is kept; the bounds are fixed at page init, so later screen size changes
                // are not picked up.
                mMinScissorPos_x = Camera.main.ScreenToWorldPoint(_min1).x;
                mMaxScissorPos_x = Camera.main.ScreenToWorldPoint(_max1).x;
                mMinScissorPos_y = Camera.main.ScreenToWorldPoint(_min2).y;
                mMaxScissorPos_y = Camera.main.ScreenToWorldPoint(_max2).y;
                // Scissors depth is kept so dragging changes only x and y.
                m_Scissor_z = m_Scissor.position.z;
                break;
        }

    }
    public void UpdatePart1()
    {
        //tuto
        m_TutoTimer -= Time.deltaTime;
        if(m_TutoTimer <= 0f && !m_IsHandActive)
        {
            ShowTutoHand();
        }

        if (!bDone)
        {
            if (bMouseDown)
            {
                RemoveTutoHand();
                //SFX
                if (!AudioManager.Instance.IsPlaying(AudioID_Global.mg10_pl_cog))
                {
                    AudioManager.Instance.Play( AudioID_Global.mg10_pl_cog );
                }

                // Angle of the vector from pointer to anchor, in degrees within (-180, 180];
                // counterclockwise motion around the anchor raises it.
                ClickPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                float dirx = m_RotationAnchor.position.x - ClickPos.x;
                float diry = m_RotationAnchor.position.y - ClickPos.y;
                float nextAngle = Mathf.Atan2(diry, dirx) * Mathf.Rad2Deg;
                mAngle = nextAngle - mAnchorAngle;
                // Wrap the frame's sweep into [-180, 180] so crossing the Atan2 seam is not read
                // as a near-full turn: going from 170 to -170 gives -340, wrapped to +20.
                if (mAngle > 180f)
                {
                    mAngle -= 360f;
                }
                if (mAngle < -180f)
                {
                    mAngle += 360f;
                }
                mAnchorAngle = nextAngle;
                mCurrentAngle += mAngle * mCurrentAngleMultiplier;
                // Backward sweeps clamp at the minimum; reaching the maximum finishes the stage
                // and stops further rotation through bDone and bMouseDown.
                if (mCurrentAngle < mMinAngle)
                {
                    mCurrentAngle = mMinAngle;

                }
                else if (mCurrentAngle >= mMaxAngle)
                {
                    //SFX
                    AudioManager.Instance.Play( AudioID_Global.mg10_pl_leg );
                    mCurrentAngle = mMaxAngle;
                    bDone = true;
                    ShowComplete();
                    bMouseDown = false;
                    Invoke("NextPage", mCompleteFxShow);
                }
                oLegRot = m_Legs1.localEulerAngles;
                oLegRot.z = mCurrentAngle;
                m_Legs1.localEulerAngles = oLegRot;

                // Gear takes the leg's full Euler angles, so both turn together.
                m_Gear.localEulerAngles = oLegRot;
            }
        }

    }

    public void OnStart_LiftLeg()
    {
        bMouseDown = true;
        // Seed the reference angle at press time so the first frame's sweep is measured from the
        // press and not from an old angle.
        ClickPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        float dirx = m_RotationAnchor.position.x - ClickPos.x;
        float diry = m_RotationAnchor.position.y - ClickPos.y;
        mAnchorAngle = Mathf.Atan2(diry, dirx) * Mathf.Rad2Deg;

    }

    public void OnStop_LiftLeg()
    {
        // Release stops the cog sound and rotation; the leg keeps its current angle.
        if (AudioManager.Instance.IsPlaying(AudioID_Global.mg10_pl_cog))
        {
            AudioManager.Instance.Stop(AudioID_Global.mg10_pl_cog);
        }
        bMouseDown = false;
    }

    void ShowTutoHand()
    {
        m_TutoHand.SetActive(true);
        m_TutoHandAnimator.SetTrigger("Swipe_Right");
        m_IsHandActive = true;
    }

    void RemoveTutoHand()
    {
        // Called every dragging frame, so the hand returns only after m_TutoHandDelay seconds with
        // no drag.
        m_TutoTimer = m_TutoHandDelay;
        m_TutoHand.SetActive(false);
        m_IsHandActive = false;
    }


    public void UpdatePart2()
    {
        if (!bDone)
        {
            if (bDragScissor)
            {
                // Offset is removed in screen space before converting, matching how it was
                // captured in OnStartDrag_Scissor.
                Vector3 _pos = Camera.main.ScreenToWorldPoint(Input.mousePosition - oAnchorOffset);
                _pos.z = m_Scissor_z;
                if (_pos.x < mMinScissorPos_x)
                {
                    _pos.x = mMinScissorPos_x;
                }
                if (_pos.y < mMinScissorPos_y)
                {
                    _pos.y = mMinScissorPos_y;
                }
                if (_pos.x > mMaxScissorPos_x)
                {
                    _pos.x = mMaxScissorPos_x;
                }
                if (_pos.y > mMaxScissorPos_y)
                {
                    _pos.y = mMaxScissorPos_y;
                }
                m_Scissor.position = _pos;
            }
            // Tested every frame, dragging or not: e.g. a dot 1 unit right and 0.2 up gives 1.2 <
            // 1.25 and counts as cut.
            if (Mathf.Abs(m_Scissor.position.x - m_CastDotPos[mCastIndex].position.x) + Mathf.Abs(m_Scissor.position.y - m_CastDotPos[mCastIndex].position.y) < mBuffer)
            {
                if(!AudioManager.Instance.IsPlaying(AudioID_Global.mg10_pl_cast) )
                {
                    AudioManager.Instance.Play( AudioID_Global.mg10_pl_cast);

                }

                m_CastDotPos[mCastIndex].gameObject.SetActive(false);
                mCastIndex++;
                // After the last dot the minigame ends; otherwise the scissors turn to the next
                // dot's z rotation.
                if (mCastIndex >= m_CastDotPos.Length)
                {
                    bDone = true;
                    ShowComplete();

                    //SFX
                    AudioManager.Instance.Play( AudioID_Global.ui_pl_last_step);

                    Invoke("EndMinigame", mCompleteFxShow);
                }
                else
                {
                    Vector3 _rot = m_Scissor.localEulerAngles;
                    _rot.z = m_CastDotPos[mCastIndex].localEulerAngles.z;
                    m_Scissor.localEulerAngles = _rot;
                }
            }
        }
    }

    public void OnStartDrag_Scissor()
    {
        if (!bDone)
        {
            bDragScissor = true;
            oAnchorOffset = Input.mousePosition - Camera.main.WorldToScreenPoint(m_Scissor.position);
        }
    }

    public void OnStopDrag_Scissor()
    {

        // The cast sound stops on release even after the stage is done.
        if(AudioManager.Instance.IsPlaying(AudioID_Global.mg10_pl_cast) )
        {
            AudioManager.Instance.Stop(AudioID_Global.mg10_pl_cast);
            
        }
        if (!bDone)
        {
            bDragScissor = false;
        }
    }

    /// <summary>
    /// These only drive the scissors animation; position is handled by the drag flags above.
    /// </summary>
    public void OnBeginDrag()
    {
        m_ScissorAnimator.SetTrigger("ScissorsON");
    }

    public void OnEndDrag()
    {
        m_ScissorAnimator.SetTrigger("ScissorsOFF");
    }
}
