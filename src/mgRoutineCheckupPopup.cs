/*
 * A three-stage checkup minigame. In stage one the player drags a stick sideways to the left bound
 * and then the right bound while two eyes shift with it. In stage two repeated pump clicks fill a
 * dial that drains over time. In stage three the player drags a thermometer onto a mouth point and
 * holds it there until a meter fills. Update sends each frame to the stage selected by mPage, and
 * InitPage resets per-stage values and turns screen-percentage bounds into world coordinates
 * through the main camera. Input handlers only set drag flags and offsets. Each stage sets bDone,
 * shows completion and invokes NextPage or EndMinigame after mCompleteFxShow seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using RenneVan;

public class mgRoutineCheckupPopup : MinigameBasePopup
{

    bool bDone;
    public RectTransform m_Stick;
    public RectTransform m_StickTarget;

    public RectTransform m_Eye1;
    public RectTransform m_Eye2;
    float mEye1_x;
    float mEye2_x;

    /// <summary>
    /// Set and cleared by the stick drag handlers; read each frame by UpdatePart1.
    /// </summary>
    public bool bDragStick;

    /// <summary>
    /// Stick x is kept between 25% and 75% of screen width, converted to world x in InitPage.
    /// </summary>
    float mMinStickPosPercent = 0.25f;
    float mMaxStickPosPercent = 0.75f;
    float mMinStickPos;
    float mMaxStickPos;

    /// <summary>
    /// The left bound must be reached before the right bound completes the stage.
    /// </summary>
    bool bReachMin;
    bool bReachMax;

    public RectTransform mProgressionFiller;
    public RectTransform mPump;
    public Animator mPumpAnim;
    /// <summary>
    /// Clicks needed to fill the dial; mSecondLoss drains half a click per second, so two idle
    /// seconds cost one click.
    /// </summary>
    int mClickCount = 10;
    float mSecondLoss = 0.5f;
    float mClickDone;

    /// <summary>
    /// After 2 seconds without a click the pump animation plays as a hint; 0.25 s later the timer
    /// resets, so the hint repeats about every 2.25 s.
    /// </summary>
    float mTime_ExplainPump = 2f;
    float mTime_ExplainPumpDone;
    bool bExplainPumpShown;
    float mTime_ExplainPumpShown = 0.25f;

    public RectTransform m_Thermo;
    public Image m_ThermoFiller;
    public RectTransform m_MouthPos;
    bool bDragThermo;
    Vector3 oAnchorOffset;
    float mMinThermoPos_x;
    float mMaxThermoPos_x;
    float mMinThermoPos_y;
    float mMaxThermoPos_y;
    float m_Thermo_z;
    float mMinThermoPosPercent = 0.1f;
    float mMaxThermoPosPercent = 0.9f;
    float mFillAmount;
    /// <summary>
    /// Meter gain per second while at the mouth, so a full fill takes 2 seconds of unbroken
    /// contact; away from the mouth it drains at 1 per second.
    /// </summary>
    float mMeterModifier = 0.5f;
    /// <summary>
    /// Contact distance, measured as |dx| + |dy| in world units.
    /// </summary>
    float mBuffer = 0.5f;



    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        ShowPage(0);

    }

    // Update is called once per frame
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
            case 2:
                UpdatePart3();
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
                bReachMin = bReachMax = false;
                Vector3 _min = new Vector3(mMinStickPosPercent * Screen.width, 0f, 0f);
                Vector3 _max = new Vector3(mMaxStickPosPercent * Screen.width, 0f, 0f);
                mMinStickPos = Camera.main.ScreenToWorldPoint(_min).x;
                mMaxStickPos = Camera.main.ScreenToWorldPoint(_max).x;
                // The target marker starts at the left bound and moves to the right bound once the
                // left is reached.
                m_StickTarget.position = new Vector3(mMinStickPos, m_Stick.position.y, 0f);

                //eyes
                mEye1_x = m_Eye1.position.x;
                mEye2_x = m_Eye2.position.x;
                // Eye offset is 0.05 times this value; e.g. with bounds -3 and 3, a stick at 0
                // gives (0+3)/3-1 = 0, and a stick at 3 gives 1, shifting the eyes 0.05 right.
                float difference = (m_Stick.position.x - mMinStickPos) / mMaxStickPos - 1f;
                Vector3 posEye1 = m_Eye1.position;
                Vector3 posEye2 = m_Eye2.position;
                posEye1.x = mEye1_x + (difference * 0.05f);
                posEye2.x = mEye2_x + (difference * 0.05f);
                m_Eye1.position = posEye1;
                m_Eye2.position = posEye2;
                break;
            case 1:
                mClickDone = 0f;
                mProgressionFiller.localEulerAngles = Vector3.zero;
                break;
            case 2:

                m_ThermoFiller.fillAmount = 0f;
                Vector3 _min1 = new Vector3(mMinThermoPosPercent * Screen.width, 0f, 0f);
                Vector3 _max1 = new Vector3(mMaxThermoPosPercent * Screen.width, 0f, 0f);
                Vector3 _min2 = new Vector3(0f, mMinThermoPosPercent * Screen.height, 0f);
                Vector3 _max2 = new Vector3(0f, mMaxThermoPosPercent * Screen.height, 0f);
                mMinThermoPos_x = Camera.main.ScreenToWorldPoint(_min1).x;
                mMaxThermoPos_x = Camera.main.ScreenToWorldPoint(_max1).x;
                mMinThermoPos_y = Camera.main.ScreenToWorldPoint(_min2).y;
                mMaxThermoPos_y = Camera.main.ScreenToWorldPoint(_max2).y;
                m_Thermo_z = m_Thermo.position.z;
                break;

        }

    }
    #region Part 1
    public void UpdatePart1()
    {
        if (!bDone)
        {
            if (bDragStick)
            {
                Vector3 dragePos = m_Stick.position;
                // Only x follows the pointer; the stick keeps its y.
                dragePos.x = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
                if (dragePos.x < mMinStickPos)
                {
                    // Effect and stick sound play only on the first arrival at the left bound.
                    if(!bReachMin)
                    {
                        SpawnWinFx(m_Stick.position);
                        AudioManager.Instance.Play( AudioID_Global.mg03_pl_stick );

                    }
                    dragePos.x = mMinStickPos;
                    bReachMin = true;
                    m_StickTarget.position = new Vector3(mMaxStickPos, m_Stick.position.y, 0f);
                }
                if (dragePos.x > mMaxStickPos)
                {
                    dragePos.x = mMaxStickPos;
                    // Before the left bound is reached, the right bound only clamps the stick.
                    if (bReachMin)
                    {
                        AudioManager.Instance.Play( AudioID_Global.mg03_pl_part );
                        if(!bReachMax)
                        {
                            SpawnWinFx(m_Stick.position);
                            AudioManager.Instance.Play( AudioID_Global.mg03_pl_stick );
                        }

                        bReachMax = true;
                        // Dragging stops here, since the stop handler ignores calls once bDone is
                        // set.
                        bDragStick = false;
                        bDone = true;
                        ShowComplete();
                        Invoke("NextPage", mCompleteFxShow);
                    }
                }
                m_Stick.position = dragePos;
                float difference = (dragePos.x - mMinStickPos) / mMaxStickPos - 1f;
                Vector3 posEye1 = m_Eye1.position;
                Vector3 posEye2 = m_Eye2.position;
                posEye1.x = mEye1_x + (difference * 0.05f);
                posEye2.x = mEye2_x + (difference * 0.05f);
                m_Eye1.position = posEye1;
                m_Eye2.position = posEye2;
            }
        }
    }

    public void OnStartDrag_Stick()
    {
        if(!bDone)
        {
            bDragStick = true;
        }
    }

    public void OnStopDrag_Stick()
    {
        if (!bDone)
        {
            bDragStick = false;
        }
    }
    #endregion

    #region Part 2
    public void UpdatePart2()
    {
        if (!bDone)
        {
            // Drain the count at mSecondLoss per second, never below zero.
            mClickDone -= mSecondLoss * Time.deltaTime;
            if (mClickDone < 0f)
            {
                mClickDone = 0f;
            }
            // Dial rotation is the filled fraction of a turn: 5 of 10 clicks gives 180 degrees.
            mProgressionFiller.localEulerAngles = new Vector3(0f, 0f, (mClickDone / mClickCount) * 360f);
            mTime_ExplainPumpDone += Time.deltaTime;
            // While the hint flag is clear, the hint plays once the idle time passes 2 s; once
            // set, the timer resets after a further 0.25 s and the flag clears.
            if (mTime_ExplainPumpDone > mTime_ExplainPump)
            {
                if (!bExplainPumpShown)
                {
                    ShowPumpActive(true);
                }
                else if (mTime_ExplainPumpDone > mTime_ExplainPump + mTime_ExplainPumpShown)
                {
                    mTime_ExplainPumpDone = 0f;
                    ShowPumpActive(false);
                }
            }

        }
    }


    public void OnClick_Pump()
    {
        if (!bDone)
        {
            AudioManager.Instance.Play( AudioID_Global.mg03_pl_pump );
            // Each click adds one; reaching mClickCount finishes the stage and zeroes the dial.
            mClickDone += 1f;
            if (mClickDone >= mClickCount)
            {
                AudioManager.Instance.Play( AudioID_Global.mg03_pl_part );
                bDone = true;
                ShowComplete();
                mProgressionFiller.localEulerAngles = Vector3.zero;
                Invoke("NextPage", mCompleteFxShow);
            }
            mPumpAnim.SetTrigger("CheckupPump");
            // A click restarts the idle timer and clears the hint flag, so the next hint waits
            // another full 2 seconds.
            mTime_ExplainPumpDone = 0f;
            ShowPumpActive(false);
        }
    }

    /// <summary>
    /// Passing false only clears the flag; passing true also fires the pump animation.
    /// </summary>
    void ShowPumpActive(bool bActive)
    {
        bExplainPumpShown = bActive;
        if (bExplainPumpShown)
        {
            mPumpAnim.SetTrigger("CheckupPump");
        }
    }
    #endregion


    #region Part 3
    public void UpdatePart3()
    {
        if (!bDone)
        {
            if (bDragThermo)
            {
                // Offset is removed in screen space, matching how OnStartDrag_Thermo captured it.
                Vector3 _pos = Camera.main.ScreenToWorldPoint(Input.mousePosition - oAnchorOffset );
                _pos.z = m_Thermo_z;
                if (_pos.x < mMinThermoPos_x)
                {
                    _pos.x = mMinThermoPos_x;
                }
                if (_pos.y < mMinThermoPos_y)
                {
                    _pos.y = mMinThermoPos_y;
                }
                if (_pos.x > mMaxThermoPos_x)
                {
                    _pos.x = mMaxThermoPos_x;
                }
                if (_pos.y > mMaxThermoPos_y)
                {
                    _pos.y = mMaxThermoPos_y;
                }
                m_Thermo.position = _pos;
            }
            // Contact is tested every frame, dragging or not.
            if (Mathf.Abs(m_Thermo.position.x - m_MouthPos.position.x) + Mathf.Abs(m_Thermo.position.y - m_MouthPos.position.y) < mBuffer)
            {
                mFillAmount += Time.deltaTime * mMeterModifier;
                // The meter sound stops before completion because the meter sound loop starts it
                // only while filling.
                if (mFillAmount > 1f)
                {
                    AudioManager.Instance.Stop( AudioID_Global.mg03_pl_meter );
                    mFillAmount = 1f;
                    bDone = true;
                    ShowComplete();
                    AudioManager.Instance.Play( AudioID_Global.ui_pl_last_step);
                    AudioManager.Instance.Play( AudioID_Global.mg03_pl_part);
                    Invoke("EndMinigame", mCompleteFxShow);

                }
                else
                {
                    if (!AudioManager.Instance.IsPlaying(AudioID_Global.mg03_pl_meter))
                    {
                        AudioManager.Instance.Play( AudioID_Global.mg03_pl_meter );

                    }
                }
            }
            else
            {
                if(AudioManager.Instance.IsPlaying(AudioID_Global.mg03_pl_meter))
                {
                    AudioManager.Instance.Stop( AudioID_Global.mg03_pl_meter );

                }
                // Away from the mouth the meter drains at 1 per second, twice its fill rate, and
                // clamps at zero.
                mFillAmount -= Time.deltaTime;
                if (mFillAmount < 0f)
                {
                    mFillAmount = 0f;
                }
            }
            // Filler shows the current value every frame until the stage is done.
            m_ThermoFiller.fillAmount = mFillAmount;
        }
    }

    public void OnStartDrag_Thermo()
    {
        if (!bDone)
        {
            bDragThermo = true;
            oAnchorOffset = Input.mousePosition - Camera.main.WorldToScreenPoint(m_Thermo.position);
        }
    }

    public void OnStopDrag_Thermo()
    {
        if (!bDone)
        {
            bDragThermo = false;
        }
    }
    #endregion
}
