/*
 * Runs a two-page measuring minigame. Page 0 gives a child figure a random height; the player
 * drags a marker up a scale clamped between 12.5% and 88.1% of the screen height while a fill bar
 * follows the pointer, and a release within 40 units of that height schedules NextPage. Page 1
 * picks a random weight, and two sliders snap to ten ruler marks, one adding units and the other
 * tens. A ruler and a balance marker tilt by the remaining difference, and a release with the sum
 * within 1 schedules EndMinigame. On both pages, a tutorial hand appears after an idle delay.
 */
using RenneVan;
using UnityEngine;
using UnityEngine.UI;

public class mgMesurementPopup : MinigameBasePopup {

    #region Minigame 1Vars
    public float m_TutoHandDelay = 3f;
    public int mMinHeight = 200;
    public int mMaxHeight = 400;
    /// <summary>
    /// Width-to-height ratio of the child figure; a height of 300 gives a width of 198.
    /// </summary>
    private float mRatio = 0.66f;
    /// <summary>
    /// Scale limits as fractions of screen height; InitPage converts them to world y for the marker
    /// clamp and keeps them in pixels for the fill bar.
    /// </summary>
    private float mMinMarkerPosPercent = 0.125f;
    private float mMaxMarkerPosPercent = 0.881f;
    /// <summary>
    /// Allowed gap, in anchored units, between the marker's anchored y and the child height.
    /// </summary>
    private int mMarkerBuffer = 40;
    private bool bDone;
    public GameObject m_TutoHand01;
    public GameObject m_TutoHand02;
    public Animator m_TutoHandAnimator01;
    public Animator m_TutoHandAnimator02;
    /// <summary>
    /// Counts down to showing the tutorial hand; it is reset to m_TutoHandDelay whenever a hand is
    /// removed or page 0 is solved.
    /// </summary>
    private float m_TutoTimer;
    private bool m_IsHandActive01;
    private bool m_IsHandActive02;
    public RectTransform m_Marker;
    public RectTransform m_Kid;
    public Image m_Filler;
    private int mFinalheight;
    private bool bGrab;
    private float mMinMarkerPos;
    private float mMaxMarkerPos;
    private float mMinFill_Y;
    private float mFill_Lenght;
    private float mFill_Percent;
    /// <summary>
    /// Marker or slider position recorded for the slide-sound check; InitPage clears it.
    /// </summary>
    private Vector3 mLastPos;
    #endregion

    #region Minigame 2Vars
    public RectTransform m_Ruler;
    public RectTransform m_Slider_1;
    public RectTransform m_Slider_2;
    public RectTransform m_BalanceMarker;
    public int mMinWeight = 44;
    public int mMaxWeight = 95;
    private int mCurrentWeight;
    /// <summary>
    /// World x of the ten ruler marks, built by InitPage for page 1.
    /// </summary>
    private float[] mRulerMark;
    private float mRulerMark_Start = 0.14f;
    private float mRulerMark_End = 0.86f;
    private int mMinRotation = -15;
    private int mMaxRotation = 15;
    private bool bGrab_1;
    private bool bGrab_2;
    /// <summary>
    /// Slider 1 holds its mark index (0-9) and slider 2 ten times its index (0-90), so their sum
    /// spans 0 to 99.
    /// </summary>
    private int mWeight_1;
    private int mWeight_2;
    /// <summary>
    /// Anchored y of each slider, saved in InitPage and written back after every world-x move so
    /// each slider stays on its track.
    /// </summary>
    private float mSlider_1_Y;
    private float mSlider_2_Y;
    #endregion

    #region Minigame 1

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        m_TutoTimer = m_TutoHandDelay;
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
        }
    }

    public override void InitPage()
    {
        base.InitPage();

        mLastPos = Vector3.zero;
        bDone = false;
        m_Complete.SetActive(false);

        switch (mPage)
        {
            case 0:
                // Integer Random.Range excludes the maximum, so heights run from 200 to 399 and,
                // below, weights from 44 to 94.
                mFinalheight = Random.Range(mMinHeight, mMaxHeight);
                m_Kid.sizeDelta = new Vector2(mFinalheight * mRatio, mFinalheight);

                Vector3 mAux = new Vector3(0f, mMinMarkerPosPercent * Screen.height, 0f);
                Vector3 mAux2 = new Vector3(0f, mMaxMarkerPosPercent * Screen.height, 0f);

                mMinMarkerPos = Camera.main.ScreenToWorldPoint(mAux).y;
                mMaxMarkerPos = Camera.main.ScreenToWorldPoint(mAux2).y;

                // The fill bar is measured in screen pixels: on a screen 1000 pixels high it
                // starts at 125 and spans 756.
                mMinFill_Y = mMinMarkerPosPercent * Screen.height;
                mFill_Lenght = (mMaxMarkerPosPercent * Screen.height) - mMinFill_Y;

                break;
            case 1:
                mCurrentWeight = Random.Range(mMinWeight, mMaxWeight);
                mRulerMark = new float[10];

                for (int i = 0; i < 10; i++)
                {
                    // Marks are spaced 0.08 of the screen width apart, from 0.14 to 0.86; mark 3
                    // sits at 0.38 of the width.
                    Vector3 mPos = new Vector3((mRulerMark_Start + ((mRulerMark_End - mRulerMark_Start) / 9f * i)) * Screen.width, 0f, 0f);
                    mRulerMark[i] = Camera.main.ScreenToWorldPoint(mPos).x;
                }

                mWeight_1 = 0;
                mSlider_1_Y = m_Slider_1.anchoredPosition.y;
                // Both sliders start at mark 0, so both weights begin at zero.
                Vector3 mAuxPos = m_Slider_1.position;
                mAuxPos.x = mRulerMark[0];
                m_Slider_1.position = mAuxPos;
                Vector3 mAux_2 = m_Slider_1.anchoredPosition;
                mAux_2.y = mSlider_1_Y;
                m_Slider_1.anchoredPosition = mAux_2;

                mWeight_2 = 0;
                mSlider_2_Y = m_Slider_2.anchoredPosition.y;
                mAuxPos = m_Slider_2.position;
                mAuxPos.x = mRulerMark[0];
                m_Slider_2.position = mAuxPos;
                mAux_2 = m_Slider_2.anchoredPosition;
                mAux_2.y = mSlider_2_Y;
                m_Slider_2.anchoredPosition = mAux_2;

                // Tilts the ruler for the starting sum of zero, which clamps to 15 degrees and 55
                // for the marker, since every weight is at least 44.
                AdjustRotation();

                break;
        }
    }

    public void UpdatePart1()
    {
        // The timer runs every frame, but dragging removes the hand and resets the timer, so the
        // hand returns m_TutoHandDelay seconds after the last drag frame.
        m_TutoTimer -= Time.deltaTime;

        if (m_TutoTimer <= 0f && !m_IsHandActive01)
        {
            ShowTutoHand01();
        }

        if (!bDone && bGrab)
        {
            RemoveTutoHand01();
            Vector3 mAux = m_Marker.position;

            // Compares against last frame's marker position, read before the move below, so the
            // slide sound plays while the marker moves and stops on the first still frame.
            if (mLastPos != mAux)
            {
                if (!AudioManager.Instance.IsPlaying(RenneVan.AudioID_Global.mg05_pl_slide))
                {
                    AudioManager.Instance.Play(RenneVan.AudioID_Global.mg05_pl_slide);
                }
                mLastPos = mAux;
            }
            else
            {
                AudioManager.Instance.Stop(RenneVan.AudioID_Global.mg05_pl_slide);
            }

            // Only y follows the pointer; x and z keep the marker's own values.
            mAux.y = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;

            if (mAux.y < mMinMarkerPos)
            {
                mAux.y = mMinMarkerPos;
            }
            if (mAux.y > mMaxMarkerPos)
            {
                mAux.y = mMaxMarkerPos;
            }

            m_Marker.position = mAux;

            // The fill uses the raw pointer pixel y: a pointer at 503 on a 1000-pixel screen gives
            // (503 - 125) / 756 = 0.5, and the result is clamped to 0-1 below.
            mFill_Percent = (Input.mousePosition.y - mMinFill_Y) / mFill_Lenght;

            if (mFill_Percent < 0f)
            {
                mFill_Percent = 0f;
            }
            if (mFill_Percent > 1f)
            {
                mFill_Percent = 1f;
            }

            m_Filler.fillAmount = mFill_Percent;
        }
    }

    public void StartSlideMarker()
    {
        if (!bDone)
        {
            bGrab = true;
        }
    }

    public void StopSlideMarker()
    {
        if (AudioManager.Instance.IsPlaying(RenneVan.AudioID_Global.mg05_pl_slide))
        {
            AudioManager.Instance.Stop(RenneVan.AudioID_Global.mg05_pl_slide);
        }

        // Only a release that ends an active drag tests the height.
        if (bGrab)
        {
            bGrab = false;
            CheckHeight();
        }
    }

    private void CheckHeight()
    {
        // Compares the marker's anchored y with the child height: a height of 300 passes for a
        // marker y above 260 and below 340.
        if (Mathf.Abs(m_Marker.anchoredPosition.y - mFinalheight) < mMarkerBuffer)
        {
            bGrab = false;
            bDone = true;

            ShowComplete();
            // NextPage runs after the completion effect duration, and the tutorial timer restarts
            // for page 1.
            Invoke("NextPage", mCompleteFxShow);
            m_TutoTimer = m_TutoHandDelay;
        }
    }
    #endregion

    #region Minigame2
    public void UpdatePart2()
    {
        if (!bDone)
        {
            // The tutorial countdown runs only while the page is unsolved; once it is solved, the
            // else branch hides the hand.
            m_TutoTimer -= Time.deltaTime;

            if (m_TutoTimer <= 0f && !m_IsHandActive02)
            {
                ShowTutoHand02();
            }

            if (bGrab_1)
            {
                RemoveTutoHand02();
                Vector3 mAux = m_Slider_1.position;

                // The sound plays only while the slider is strictly between the first and last
                // marks and has moved more than 0.5 world units from the last recorded position.
                if (mAux.x < mRulerMark[mRulerMark.Length - 1] && mAux.x > mRulerMark[0])
                {
                    if (Mathf.Abs(mLastPos.x - mAux.x) > 0.5f)
                    {
                        if (!AudioManager.Instance.IsPlaying(RenneVan.AudioID_Global.mg05_pl_slide))
                        {
                            AudioManager.Instance.Play(RenneVan.AudioID_Global.mg05_pl_slide);
                        }
                        mLastPos = mAux;
                    }
                    else
                    {
                        AudioManager.Instance.Stop(RenneVan.AudioID_Global.mg05_pl_slide);
                    }
                }
                else
                {
                    AudioManager.Instance.Stop(RenneVan.AudioID_Global.mg05_pl_slide);
                }

                mAux.x = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;

                // Nearest-mark search: 10000 is a starting distance larger than any real gap, and
                // ties keep the lower index.
                float mDistance = 10000f;
                int mClosest = 0;
                for (int i = 0; i < 10; i++)
                {
                    if (Mathf.Abs(mRulerMark[i] - mAux.x) < mDistance)
                    {
                        mDistance = Mathf.Abs(mRulerMark[i] - mAux.x);
                        mClosest = i;
                    }
                }

                // Snapping to the mark and then restoring the saved anchored y keeps the slider on
                // its track.
                mAux.x = mRulerMark[mClosest];
                m_Slider_1.position = mAux;
                Vector3 mAux_2 = m_Slider_1.anchoredPosition;
                mAux_2.y = mSlider_1_Y;
                m_Slider_1.anchoredPosition = mAux_2;
                mWeight_1 = mClosest;

                AdjustRotation();
            }

            if (bGrab_2)
            {
                // Unlike slider 1, the pointer x is read before the sound check, so the check
                // compares the raw pointer position rather than the snapped slider position.
                Vector3 mAux = m_Slider_2.position;
                mAux.x = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;


                if (mAux.x < mRulerMark[mRulerMark.Length - 1] && mAux.x > mRulerMark[0])
                {
                    if (Mathf.Abs(mLastPos.x - mAux.x) > 0.5f)
                    {
                        if (!AudioManager.Instance.IsPlaying(RenneVan.AudioID_Global.mg05_pl_slide))
                        {
                            AudioManager.Instance.Play(RenneVan.AudioID_Global.mg05_pl_slide);
                        }
                        mLastPos = mAux;
                    }
                    else
                    {
                        AudioManager.Instance.Stop(RenneVan.AudioID_Global.mg05_pl_slide);
                    }
                }
                else
                {
                    AudioManager.Instance.Stop(RenneVan.AudioID_Global.mg05_pl_slide);
                }

                float mDistance = 10000f;
                int mClosest = 0;
                for (int i = 0; i < 10; i++)
                {
                    if (Mathf.Abs(mRulerMark[i] - mAux.x) < mDistance)
                    {
                        mDistance = Mathf.Abs(mRulerMark[i] - mAux.x);
                        mClosest = i;
                    }
                }

                mAux.x = mRulerMark[mClosest];
                m_Slider_2.position = mAux;
                Vector3 mAux_2 = m_Slider_2.anchoredPosition;
                mAux_2.y = mSlider_2_Y;
                m_Slider_2.anchoredPosition = mAux_2;
                // Tens slider: mark 7 adds 70.
                mWeight_2 = mClosest * 10;

                AdjustRotation();
            }
        }
        else
        {
            RemoveTutoHand02();
        }
    }

    public void StartSlider_1()
    {
        if (!bDone)
        {
            bGrab_1 = true;
        }
    }
    public void StopSlider_1()
    {
        if (AudioManager.Instance.IsPlaying(RenneVan.AudioID_Global.mg05_pl_slide))
        {
            AudioManager.Instance.Stop(RenneVan.AudioID_Global.mg05_pl_slide);
        }

        // Every release calls CheckWeight, which ignores the call once the page is solved.
        bGrab_1 = false;
        CheckWeight();
    }
    public void StartSlider_2()
    {
        if (!bDone)
        {
            bGrab_2 = true;
        }
    }
    public void StopSlider_2()
    {
        if (AudioManager.Instance.IsPlaying(RenneVan.AudioID_Global.mg05_pl_slide))
        {
            AudioManager.Instance.Stop(RenneVan.AudioID_Global.mg05_pl_slide);
        }
        bGrab_2 = false;
        CheckWeight();
    }

    private void AdjustRotation()
    {
        // The difference between the target and the current sum drives both angles: a target of 73
        // with a sum of 53 gives 20, so the ruler clamps to 15 degrees and the balance marker gets
        // 40; a sum of 72 gives 1 and 2 degrees.
        int mAuxRot = mWeight_1 + mWeight_2;

        int mFinalAngle = mCurrentWeight - mAuxRot;

        if (mFinalAngle < mMinRotation)
        {
            mFinalAngle = mMinRotation;
        }
        if (mFinalAngle > mMaxRotation)
        {
            mFinalAngle = mMaxRotation;
        }

        m_Ruler.eulerAngles = new Vector3(0f, 0f, (float)mFinalAngle);

        int mFinalAngle2 = (mCurrentWeight - mAuxRot) * 2;

        if (mFinalAngle2 < -55)
        {
            mFinalAngle2 = -55;
        }
        if (mFinalAngle2 > 55)
        {
            mFinalAngle2 = 55;
        }

        m_BalanceMarker.eulerAngles = new Vector3(0f, 0f, mFinalAngle2);
    }

    private void CheckWeight()
    {
        // Accepts a sum within 1 of the weight: for 73, the sums 72, 73 and 74 pass.
        if (!bDone && Mathf.Abs((mWeight_1 + mWeight_2) - mCurrentWeight) < 2)
        {
            bGrab_1 = false;
            bGrab_2 = false;
            bDone = true;

            ShowComplete();
            AudioManager.Instance.Play(RenneVan.AudioID_Global.ui_pl_last_step);
            Invoke("EndMinigame", mCompleteFxShow);
        }
    }

    #endregion

    #region TUTORIAL
    private void ShowTutoHand01()
    {
        m_TutoHand01.SetActive(true);
        m_TutoHandAnimator01.SetTrigger("Swipe_Up");
        m_IsHandActive01 = true;
    }
    private void ShowTutoHand02()
    {
        m_TutoHand02.SetActive(true);
        m_TutoHandAnimator02.SetTrigger("Swipe_Right");
        m_IsHandActive02 = true;
    }

    /// <summary>
    /// Removing a hand also restarts the idle countdown, so calling this on every drag frame keeps
    /// the hand hidden.
    /// </summary>
    private void RemoveTutoHand01()
    {
        m_TutoTimer = m_TutoHandDelay;
        m_TutoHand01.SetActive(false);
        m_IsHandActive01 = false;
    }
    private void RemoveTutoHand02()
    {
        m_TutoTimer = m_TutoHandDelay;
        m_TutoHand02.SetActive(false);
        m_IsHandActive02 = false;
    }
    #endregion

}
