/*
 * Runs a heartbeat timing minigame: a phase between 0 and 1 advances with time in UpdatePart1, and
 * SetTilePos stores it, moves two hearts across a horizontal span half a span apart, and beeps
 * once per half-cycle. OnClick_Heart tests the stored phase against three hit windows. Each hit
 * lights the next of four lamps, and a miss resets the streak and every lamp. The fourth hit in a
 * row shows the completion effect and schedules EndMinigame.
 */
using RenneVan;
using UnityEngine;
using UnityEngine.UI;

public class mgHeartBeatPopup : MinigameBasePopup {

    /// <summary>
    /// Set when the streak reaches its goal; it stops UpdatePart1 from advancing the phase, so the
    /// hearts freeze.
    /// </summary>
    private bool bDone;

    // Minigame 1
    private float mTimeMultiplier = 0.4f;
    /// <summary>
    /// The timer wraps to 0 above this value; gaining 0.4 per second from mTimeMultiplier, one
    /// cycle lasts 5 seconds and sweeps the 0-1 phase twice.
    /// </summary>
    private float mTimeBetweenBeatTODO = 2f;
    private float mTimeBetweenBeatDONE;
    /// <summary>
    /// Total width of a hit window; half of it (0.1) is allowed on each side of phase 0, 0.5 and 1.
    /// </summary>
    private float mBeatBuffer = 0.2f;
    private int mConsecutiveSuccess;
    private int mConsecutiveSuccessTODO = 4;
    /// <summary>
    /// Last phase passed to SetTilePos; OnClick_Heart judges the tap against it.
    /// </summary>
    private float mMainOffset;
    /// <summary>
    /// Shift added to the phase before it becomes a position; InitPage also uses it as the first
    /// phase.
    /// </summary>
    private float mAddedValue = 0.63f;
    private float mMaxPos = 675f;
    private float mMinPos = -675f;
    /// <summary>
    /// Width of the travel span, 1350 with the default limits, computed in Start.
    /// </summary>
    private float mDifference;

    public RectTransform m_Heart_1;
    public RectTransform m_Heart_2;

    /// <summary>
    /// These flags alternate, so SetTilePos plays one beep when the phase enters the lower half and
    /// one when it enters the upper half.
    /// </summary>
    private bool bSound_1;
    private bool bSound_2;

    public GameObject m_Light01_off;
    public GameObject m_Light01_on;
    public GameObject m_Light02_off;
    public GameObject m_Light02_on;
    public GameObject m_Light03_off;
    public GameObject m_Light03_on;
    public GameObject m_Light04_off;
    public GameObject m_Light04_on;

    // Use this for initialization
    protected override void Start () {
        base.Start();
        TurnLightsOut();
        ShowPage(0);
        mDifference = mMaxPos - mMinPos;
    }
	
	// Update is called once per frame
	protected override void Update () {

        switch (mPage)
        {
            case 0:
                UpdatePart1();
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
                SetTilePos(mAddedValue);
                mTimeBetweenBeatDONE = 0f;
                mConsecutiveSuccess = 0;
                break;
        }
    }

    public void UpdatePart1()
    {
        if (!bDone)
        {
            mTimeBetweenBeatDONE += Time.deltaTime * mTimeMultiplier;
            if (mTimeBetweenBeatDONE > mTimeBetweenBeatTODO)
            {
                mTimeBetweenBeatDONE = 0f;
            }

            // Timer values above 1 are folded down by one, so the phase runs from 0 to 1 twice per
            // cycle; for example, 1.3 becomes 0.3.
            float mNewPos = mTimeBetweenBeatDONE;
            if (mNewPos > 1f)
            {
                mNewPos--;
            }
            if (mNewPos > 1f)
            {
                mNewPos--;
            }

            SetTilePos(mNewPos);
        }
    }

    public void OnClick_Heart()
    {
        // A hit is a phase below 0.1, above 0.9, or strictly between 0.4 and 0.6; for example,
        // 0.45 hits and 0.3 misses.
        if (mMainOffset < (mBeatBuffer / 2f) || mMainOffset > 1f - (mBeatBuffer / 2f) ||
            (mMainOffset > 0.5f - (mBeatBuffer / 2f) && mMainOffset < 0.5f + (mBeatBuffer / 2f))
            )
        {
            AudioManager.Instance.Play(RenneVan.AudioID_Global.mg04_pl_ECG_yes);
            mConsecutiveSuccess++;
            // The streak count picks the lamp, so lamps light in order from 1 to 4.
            switch (mConsecutiveSuccess)
            {
                case 1:
                    TurnLightOn01(true);
                    break;
                case 2:
                    TurnLightOn02(true);
                    break;
                case 3:
                    TurnLightOn03(true);
                    break;
                case 4:
                    TurnLightOn04(true);
                    break;
            }
        }
        else
        {
            AudioManager.Instance.Play(RenneVan.AudioID_Global.mg04_pl_ECG_no);
            mConsecutiveSuccess = 0;
            TurnLightsOut();
        }

        // With a goal of 4, the last hit both lights lamp 4 and finishes; EndMinigame runs after
        // the completion effect time.
        if (mConsecutiveSuccess == mConsecutiveSuccessTODO)
        {
            bDone = true;
            ShowComplete();
            AudioManager.Instance.Play(RenneVan.AudioID_Global.ui_pl_last_step);
            Invoke("EndMinigame", mCompleteFxShow);
        }
    }

    public void SetTilePos(float mOffset)
    {
        mMainOffset = mOffset;

        if (!bSound_1 && mMainOffset < 0.5f)
        {
            AudioManager.Instance.Play(RenneVan.AudioID_Global.mg04_pl_ECG);
            bSound_1 = true;
            bSound_2 = false;
        }
        else if (!bSound_2 && mMainOffset > 0.5f)
        {
            AudioManager.Instance.Play(RenneVan.AudioID_Global.mg04_pl_ECG);
            bSound_2 = true;
            bSound_1 = false;
        }

        Vector3 mainPos = m_Heart_1.anchoredPosition;
        Vector3 mainPos2 = m_Heart_2.anchoredPosition;

        // The phase plus the shift wraps into 0-1 and then maps onto the span: phase 0.5 gives
        // 1.13, which wraps to 0.13, so x = -675 + 0.13 * 1350 = -499.5.
        float mNew = mOffset + mAddedValue;
        if (mNew > 1f)
        {
            mNew--;
        }

        mainPos.x = mMinPos + mNew * mDifference; 

        // The second heart sits half a span further on, wrapping round; for phase 0.5 it gets
        // 0.63, so x = 175.5.
        float mNew2 = mNew + 0.5f;
        if (mNew2 > 1f)
        {
            mNew2--;
        }

        mainPos2.x = mMinPos + mNew2 * mDifference;

        m_Heart_1.anchoredPosition = mainPos;
        m_Heart_2.anchoredPosition = mainPos2;
    }

    /// <summary>
    /// Switches all four lamps off; called from Start and after every miss.
    /// </summary>
    private void TurnLightsOut()
    {
        TurnLightOn01(false);
        TurnLightOn02(false);
        TurnLightOn03(false);
        TurnLightOn04(false);
    }
    private void TurnLightOn01(bool _on)
    {
        m_Light01_off.SetActive(!_on);
        m_Light01_on.SetActive(_on);
    }
    private void TurnLightOn02(bool _on)
    {
        m_Light02_off.SetActive(!_on);
        m_Light02_on.SetActive(_on);
    }
    private void TurnLightOn03(bool _on)
    {
        m_Light03_off.SetActive(!_on);
        m_Light03_on.SetActive(_on);
    }
    private void TurnLightOn04(bool _on)
    {
        m_Light04_off.SetActive(!_on);
        m_Light04_on.SetActive(_on);
    }
}
