/*
 * Runs a three-page hand-washing minigame with soap, rinse and dry steps. InitPage, keyed on
 * mPage, picks the activity state, and Update sends each frame to that state's handler. On the
 * rinse and dry pages the hands must first be dragged sideways to a target x. After that, an
 * action started by a click or press adds time to m_TimerDone until it passes m_SwipteTime; the
 * next page or the win sequence then follows. The pointer handlers set the shared drag flags, and
 * InitPage clears them on every page, while an idle timer meanwhile brings up a tutorial hand.
 */
using UnityEngine;
using UnityEngine.UI;
using RenneVan;

public class mgWashHand : MinigameBasePopup
{
	public Image m_Soap, m_Faucet, m_Towel;

	/// <summary>
	/// Seconds of progress on the current page's action; InitPage sets it back to zero.
	/// </summary>
	float m_TimerDone;
	bool bMinigameComplete;

	bool m_IsSoapActive, m_IsSoapCompleted;
	bool m_IsFaucetActive, m_IsFaucetCompleted;
	bool m_IsTowelActive, m_IsTowelCompleted;

	public Animator mFX_Foam;
	public Animator mFX_Dry_1, mFX_Dry_2;
	public Animator mFX_Rinse;
	public GameObject mFX_Rinse_water;

	/// <summary>
	/// Seconds each action must accumulate; with 3, soaping needs just over three seconds of
	/// holding.
	/// </summary>
	public float m_SwipteTime = 3f;

	string mStartFoam = "fxWashHands_ON";
	string mStopFoam = "FxWashHands_OFF";

	string mStartWater = "fxWashHands_WaterDroplets_ON";
	string mStopWater = "fxWashHands_WaterDroplets_OFF";

	string mStartShine = "fxWashHands_Shine_ON";

	float mAddedWaterValue = 25.0f;
	float mAddedWatermultiplier = 130.0f;

	bool bDryHand = false;

	/// <summary>
	/// Anchored x targets: rinse dragging snaps above 180 (faucet minus buffer), and dry dragging
	/// snaps below -200.
	/// </summary>
	float mSoapPosition = -200.0f;
	float mFaucetPosition = 200.0f;
	float mTowelPosition = -200.0f;
	float mPositionBuffer = 20.0f;

	public RectTransform mHands;
	public Animator mHand_Foam_1;
	public Animator mHand_Foam_2;

	public Animator mHand_Water_1;
	public Animator mHand_Water_2;

	public Animator mHand_Shine_1;
	public Animator mHand_Shine_2;

	float mPercentDry;

	public Renderer mBubbleFx;
	public Renderer mWaterFx;

	private Vector3 oAnchorOffset;
	private bool mHandWellPlace;
	private bool bDragHands;

	private float m_Hands_z;
	private float m_Hands_y;
	private bool mHandDown = false;

	private bool bRemoveFx_Bubble = false;

	// State system
	private activityState mActState;

	public enum activityState
	{
		soap,
		rinse,
		dry
	};

	protected override void Start ()
	{
		base.Start ();

		// The hands' world y and z are cached so that dragging changes only x.
		m_Hands_z = mHands.position.z;
		m_Hands_y = mHands.position.y;

		ShowPage(0);
	}

	public override void InitPage()
	{
		if(Singleton<AudioManager>.Instance.IsPlaying(AudioID_Global.mg09_pl_soap))
		{
			Singleton<AudioManager>.Instance.Stop(AudioID_Global.mg09_pl_soap);
		}

		if(Singleton<AudioManager>.Instance.IsPlaying(AudioID_Global.mg09_pl_rince))
		{
			Singleton<AudioManager>.Instance.Stop(AudioID_Global.mg09_pl_rince);
		}

		if(Singleton<AudioManager>.Instance.IsPlaying(AudioID_Global.mg09_pl_dry))
		{
			Singleton<AudioManager>.Instance.Stop(AudioID_Global.mg09_pl_dry);
		}

		// Input and help state are reset on every page, so a drag or press from the previous page
		// does not carry over.
		m_IsHandActive = false;
		mTimeToHelpDONE = 0.0f;
		bShowHelp = false;

		mHandDown = false;
		bDragHands = false;

		m_TimerDone = 0.0f;
		mHandWellPlace = false;

		bRemoveFx_Bubble = false;

		switch(mPage)
		{
			case 0:

				mActState = activityState.soap;

				m_IsSoapActive = false;

				// The bubble alpha goes back to 1 because RinseUpdate fades it; sharedMaterial is
				// edited, so every renderer using that material changes too.
				Color mColorSoap = mBubbleFx.sharedMaterial.GetColor("_MainColor");
				mColorSoap.a = 1;
				mBubbleFx.sharedMaterial.SetColor("_MainColor", mColorSoap);

				// On the soap page the hands already count as in place, so the soap can be clicked
				// without a drag.
				mHandWellPlace = true;

				break;

			case 1:

				mActState = activityState.rinse;

				m_IsFaucetActive = false;

				Color mColorWater = mWaterFx.sharedMaterial.GetColor("_MainColor");
				mColorWater.a = 1;
				mWaterFx.sharedMaterial.SetColor("_MainColor", mColorWater);

				bShowHelp = false;
				// The rinse hint swipes right toward the faucet x (+200), and the dry hint swipes
				// left toward -200.
				mHelpCurrentState = HelpState.Right;


				break;

			case 2:

				mActState = activityState.dry;

				m_IsTowelActive = false;

				bShowHelp = false;
				mHelpCurrentState = HelpState.Left;


				break;
		}
	}

	protected override void Update()
	{
		switch(mActState)
		{
			case activityState.soap:
				SoapUpdate();
			break;

			case activityState.rinse:
				RinseUpdate();
			break;

			case activityState.dry:
				DryerUpdate();
			break;
		}

		// While help is armed and the hint is hidden, the hint appears after mTimeToHelp (5)
		// seconds; ShowTutoHand then resets the counter and marks the hand active, so this fires
		// once.
		if(bShowHelp == true && m_IsHandActive == false)
		{
			mTimeToHelpDONE += Time.deltaTime;

			if(mTimeToHelpDONE > mTimeToHelp)
			{
				ShowTutoHand(true);
			}
		}
	}

	public GameObject m_TutoHand;
	public Animator m_TutoHandAnimator;

	float mTimeToHelp = 5.0f;
	float mTimeToHelpDONE = 0.0f;

	bool m_IsHandActive = false;

	bool bShowHelp = false;
	HelpState mHelpCurrentState;

	public enum HelpState
	{
		Left,
		Right,
		Swipe
	};

	Vector2 oSwipeOffset = new Vector2(90.0f, 50.0f);

	public void ShowTutoHand(bool bActive)
	{
		mTimeToHelpDONE = 0.0f;

		m_IsHandActive = bActive;
		m_TutoHand.SetActive(bActive);

		switch(mHelpCurrentState)
		{
			case HelpState.Left:
				m_TutoHandAnimator.SetTrigger("Swipe_Left");
			break;

			case HelpState.Right:
				m_TutoHandAnimator.SetTrigger("Swipe_Right");
			break;

			case HelpState.Swipe:
				m_TutoHandAnimator.SetTrigger("Swipe_Scratch");
			break;
		}

		// The scratch hint sits 90 right and 50 up from the hands; the swipe hints sit on the
		// hands.
		if(mHelpCurrentState != HelpState.Swipe)
		{
			m_TutoHand.GetComponent<RectTransform>().anchoredPosition = mHands.anchoredPosition;
		}
		else
		{
			m_TutoHand.GetComponent<RectTransform>().anchoredPosition = mHands.anchoredPosition + oSwipeOffset;
		}
	}

	public void StartDragHand()
	{
		if(mHandWellPlace == false)
		{
			Singleton<AudioManager>.Instance.Play(AudioID_Global.mg09_pl_tap);
			bDragHands = true;
			// The grab point's screen offset from the hands is stored so the drag keeps that point
			// under the pointer instead of jumping the hands' center to it.
			oAnchorOffset = Input.mousePosition - Camera.main.WorldToScreenPoint(mHands.position);
		}

		mHandDown = true;
	}

	public void StopDragHand()
	{
		bDragHands = false;
		mHandDown = false;
	}

	void SoapUpdate ()
	{
		if(mHandWellPlace == false)
		{
			if(bDragHands == true)
			{
				// The stored grab offset is subtracted, and y and z are pinned to their cached
				// values.
				Vector3 curPos = Camera.main.ScreenToWorldPoint(Input.mousePosition - oAnchorOffset);
				curPos.z = m_Hands_z;
				curPos.y = m_Hands_y;

				mHands.position = curPos;

				Vector3 mAnchoPos = mHands.anchoredPosition;

				if(mAnchoPos.x < mSoapPosition + mPositionBuffer)
				{
					mAnchoPos.x = mSoapPosition;
					mHandWellPlace = true;
					ShowTutoHand(false);
					bShowHelp = false;
				}

				if(mAnchoPos.x > mFaucetPosition)
				{
					mAnchoPos.x = mFaucetPosition;
				}

				mHands.anchoredPosition = mAnchoPos;
			}
		}
		else
		{
			// Soap time adds up only while the pointer is held after the soap click; letting go
			// pauses the timer without resetting it, and stops the foam and the sound.
			if(m_IsSoapActive == true)
			{
				if(mHandDown == true)
				{
					if(Singleton<AudioManager>.Instance.IsPlaying(AudioID_Global.mg09_pl_soap) == false)
					{
						Singleton<AudioManager>.Instance.Play(AudioID_Global.mg09_pl_soap);
					}



					m_TimerDone+=Time.deltaTime;
					mHand_Foam_1.SetTrigger(mStartFoam);
					mHand_Foam_2.SetTrigger(mStartFoam);
					mTimeToHelpDONE = 0.0f;
					ShowTutoHand(false);


					// With m_SwipteTime 3, the frame on which held time first exceeds 3 seconds
					// moves to the rinse page.
					if(m_TimerDone > m_SwipteTime)
					{
						ShowPage(1);
					}
				}
				else
				{
					mHand_Foam_1.SetTrigger(mStopFoam);
					mHand_Foam_2.SetTrigger(mStopFoam);

					if(Singleton<AudioManager>.Instance.IsPlaying(AudioID_Global.mg09_pl_soap) == true)
					{
						Singleton<AudioManager>.Instance.Stop(AudioID_Global.mg09_pl_soap);
					}
				}
			}
		}
	}

	public void onClickSoap()
	{
		// The soap responds only when the hands are in place, and it arms the scratch hint.
		if(mHandWellPlace == true)
		{
			Singleton<AudioManager>.Instance.Play(AudioID_Global.mg09_pl_tap);

			m_IsSoapActive = true;

			mFX_Foam.gameObject.SetActive(true);
			mFX_Foam.SetTrigger(mStartFoam);

			mHand_Foam_1.gameObject.SetActive(true);
			mHand_Foam_2.gameObject.SetActive(true);

			mHand_Foam_1.SetTrigger(mStopFoam);
			mHand_Foam_2.SetTrigger(mStopFoam);

			mFakeBtn_Soap.sprite = mFakeBtn_on;
			mFakeBtn_Soap.SetNativeSize();

			mTimeToHelpDONE = 0.0f;
			bShowHelp = true;

			mHelpCurrentState = HelpState.Swipe;
		}
	}

	public Image mFakeBtn_Soap;
	public Image mFakeBtn_Towel;

	public Sprite mFakeBtn_off;
	public Sprite mFakeBtn_on;

	void RinseUpdate()
	{
		if(mHandWellPlace == false)
		{
			if(bDragHands == true)
			{
				Vector3 curPos = Camera.main.ScreenToWorldPoint(Input.mousePosition - oAnchorOffset);
				curPos.z = m_Hands_z;
				curPos.y = m_Hands_y;

				mHands.position = curPos;

				Vector3 mAnchoPos = mHands.anchoredPosition;

				if(mAnchoPos.x < mSoapPosition)
				{
					mAnchoPos.x = mSoapPosition;
				}

				if(mAnchoPos.x > mFaucetPosition - mPositionBuffer)
				{
					mAnchoPos.x = mFaucetPosition;
					mHandWellPlace = true;
					ShowTutoHand(false);
					bShowHelp = false;
				}

				mHands.anchoredPosition = mAnchoPos;
			}
		}
		else
		{
			if (m_IsFaucetActive == true)
			{
				// The foam-to-water switch on the hands runs once per page; StopWaterFx ends the
				// water effect 1.75 seconds later.
				if(bRemoveFx_Bubble == false)
				{
					bRemoveFx_Bubble = true;

					mHand_Foam_1.SetTrigger(mStopFoam);
					mHand_Foam_2.SetTrigger(mStopFoam);

					mHand_Water_1.gameObject.SetActive(true);
					mHand_Water_2.gameObject.SetActive(true);
					mHand_Water_1.SetTrigger(mStartFoam);
					mHand_Water_2.SetTrigger(mStartFoam);

					Invoke("StopWaterFx", 1.75f);
				}

				// Unlike soaping, rinse time keeps adding up with no press once the faucet is on.
				m_TimerDone += Time.deltaTime;

				Color mColorRinse = mBubbleFx.sharedMaterial.GetColor("_MainColor");
				// Bubbles fade in a straight line with rinse time: 1.5 of 3 seconds gives alpha
				// 0.5.
				mColorRinse.a = 1 - (m_TimerDone / m_SwipteTime);
				mBubbleFx.sharedMaterial.SetColor("_MainColor", mColorRinse);

				if (m_TimerDone > m_SwipteTime)
				{
					ShowPage(2);

					if(Singleton<AudioManager>.Instance.IsPlaying(AudioID_Global.mg09_pl_rince) == true)
					{
						Singleton<AudioManager>.Instance.Stop(AudioID_Global.mg09_pl_rince);
					}
				}
			}
		}
	}

	public void onClickFaucet()
	{
		// The faucet works once per rinse page; InitPage clears m_IsFaucetActive only for page 1.
		if(m_IsFaucetActive == false)
		{
			Singleton<AudioManager>.Instance.Play(AudioID_Global.mg09_pl_rince);

			Singleton<AudioManager>.Instance.Play(AudioID_Global.mg09_pl_tap);

			m_IsFaucetActive = true;

			mFX_Rinse.SetTrigger(mStartFoam);
			mFX_Rinse_water.SetActive(true);
		}
	}

	private void StopWaterFx()
	{
		mHand_Water_1.SetTrigger(mStopFoam);
		mHand_Water_2.SetTrigger(mStopFoam);
	}

	void DryerUpdate()
	{
		if(mHandWellPlace == false)
		{
			if(bDragHands == true)
			{
				Vector3 curPos = Camera.main.ScreenToWorldPoint(Input.mousePosition - oAnchorOffset);
				curPos.z = m_Hands_z;
				curPos.y = m_Hands_y;

				mHands.position = curPos;

				Vector3 mAnchoPos = mHands.anchoredPosition;

				// On the dry page the hands lock when x passes below mSoapPosition, with no
				// buffer.
				if(mAnchoPos.x < mSoapPosition)
				{
					mAnchoPos.x = mSoapPosition;
					mHandWellPlace = true;
					ShowTutoHand(false);
					bShowHelp = false;
				}

				if(mAnchoPos.x > mFaucetPosition)
				{
					mAnchoPos.x = mFaucetPosition;
				}

				mHands.anchoredPosition = mAnchoPos;
			}
		}
		else
		{
			if (m_IsTowelActive == true)
			{
				// Drying progresses only between onDownDryer and onUpDryer; letting go pauses it.
				m_TimerDone += Time.deltaTime;

				mPercentDry = (m_TimerDone / m_SwipteTime);

				Color mColorDryer = mWaterFx.sharedMaterial.GetColor("_MainColor");
				mColorDryer.a = 1 - mPercentDry;

				// bMinigameComplete makes this block run once. It stops the dryer through
				// onUpDryer, starts the shine, schedules WinSequence three seconds later and
				// forces the water alpha to 0.
				if (m_TimerDone > m_SwipteTime && bMinigameComplete == false)
				{
					Singleton<AudioManager>.Instance.Stop(AudioID_Global.mg09_pl_dry);


					

					Invoke("WinSequence", 3.0f);
					onUpDryer();

					bMinigameComplete = true;

					mFX_Dry_1.SetTrigger(mStopFoam);
					mFX_Dry_2.SetTrigger(mStopFoam);

					mHand_Shine_1.gameObject.SetActive(true);
					mHand_Shine_2.gameObject.SetActive(true);

					mHand_Shine_1.SetTrigger(mStartShine);
					mHand_Shine_2.SetTrigger(mStartShine);

					mColorDryer.a = 0;
				}

				// This is written after the completion check so that the forced zero alpha applies
				// on the finishing frame.
				mWaterFx.sharedMaterial.SetColor("_MainColor", mColorDryer);
			}
		}
	}

	/// <summary>
	/// Stops any loop still playing, hides the shine, shows completion, and ends the minigame after
	/// mCompleteFxShow seconds.
	/// </summary>
	public void WinSequence()
	{
		if(Singleton<AudioManager>.Instance.IsPlaying(AudioID_Global.mg09_pl_soap) == true)
		{
			Singleton<AudioManager>.Instance.Stop(AudioID_Global.mg09_pl_soap);
		}

		if(Singleton<AudioManager>.Instance.IsPlaying(AudioID_Global.mg09_pl_rince) == true)
		{
			Singleton<AudioManager>.Instance.Stop(AudioID_Global.mg09_pl_rince);
		}

		if(Singleton<AudioManager>.Instance.IsPlaying(AudioID_Global.mg09_pl_dry) == true)
		{
			Singleton<AudioManager>.Instance.Stop(AudioID_Global.mg09_pl_dry);
		}


		mHand_Shine_1.gameObject.SetActive(false);
		mHand_Shine_2.gameObject.SetActive(false);


		ShowComplete();
		Invoke("EndMinigame", mCompleteFxShow);
	}

	/// <summary>
	/// Once the game is complete, pressing again does not restart the dryer.
	/// </summary>
	public void onDownDryer()
	{
		if(bMinigameComplete == false)
		{
			Singleton<AudioManager>.Instance.Play(AudioID_Global.mg09_pl_dry);
			m_IsTowelActive = true;

			mFX_Dry_1.SetTrigger(mStartFoam);
			mFX_Dry_2.SetTrigger(mStartFoam);

			mFakeBtn_Towel.sprite = mFakeBtn_on;
			mFakeBtn_Towel.SetNativeSize();
		}
	}

	/// <summary>
	/// DryerUpdate also calls this on completion to stop the sound, the effects and the button
	/// image.
	/// </summary>
	public void onUpDryer()
	{
		if(Singleton<AudioManager>.Instance.IsPlaying(AudioID_Global.mg09_pl_dry) == true)
		{
			Singleton<AudioManager>.Instance.Stop(AudioID_Global.mg09_pl_dry);
		}

		m_IsTowelActive = false;

		mFX_Dry_1.SetTrigger(mStopFoam);
		mFX_Dry_2.SetTrigger(mStopFoam);

		mFakeBtn_Towel.sprite = mFakeBtn_off;
		mFakeBtn_Towel.SetNativeSize();
	}
}
