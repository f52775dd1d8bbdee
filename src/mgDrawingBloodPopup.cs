/*
 * Runs a blood-drawing minigame on page 0 as a four-state machine: Fit, Filling, Tween, Emptying.
 * The UI drag handlers set bDragSyringe and record where the cursor and fill meter stood when the
 * drag began; UpdatePart1 reads these each frame. In Fit, the syringe follows the cursor within
 * screen-derived bounds and snaps onto the arm target once it is close on both axes. In Filling, a
 * horizontal drag raises mFillMeter; at full, the syringe rotates and moves by itself during
 * Tween. In Emptying, a downward drag lowers the same meter to zero, which completes the game. In
 * Filling and Emptying, a tutorial hand appears after m_TutoHandDelay seconds without a drag.
 */
using System.Collections;
using System.Collections.Generic;
using RenneVan;
using UnityEngine;
using UnityEngine.UI;

public class mgDrawingBloodPopup : MinigameBasePopup
{
	/// <summary>
	/// Once true, UpdatePart1 and OnStartDrag_Stick do nothing.
	/// </summary>
	private bool bDone = false;

	public float m_TutoHandDelay = 3f;
	public GameObject m_TutoHand01;
	public GameObject m_TutoHand02;
	public Animator m_TutoHandAnimator01;
	public Animator m_TutoHandAnimator02;
	/// <summary>
	/// Counts down only in Filling and Emptying; it is reset when a hand is removed and on entering
	/// Emptying.
	/// </summary>
	private float m_TutoTimer;
	private bool m_IsHandActive01 = false;
	private bool m_IsHandActive02 = false;

	public GameObject m_BandAid;
	public RectTransform m_PlungerTransform;

	public enum DrawingState
	{
		Fit,
		Filling,
		Tween,
		Emptying
	}
	DrawingState mDrawingState;
	private Vector3 oAnchorOffset;
	bool bDragSyringe;
	public RectTransform m_Syringe;
	public Image m_SyringeFiller;
	public Image m_FiolFiller;
	public RectTransform m_ArmTargetPos;
	public RectTransform m_EmptyingTargetPos;
	float mMinSyringePos_y_1;
	/// <summary>
	/// World-unit distance allowed on each axis before the syringe snaps to the arm target.
	/// </summary>
	float mBuffer = 0.25f;
	float mMaxSyringePos_y_1;
	float mMinSyringePos_x_2;
	float mMaxSyringePos_x_2;
	/// <summary>
	/// These are fractions of the screen, turned into world bounds in InitPage: on a
	/// 1080-pixel-high screen the y range is pixels 162 to 756.
	/// </summary>
	float mMinSyringePosPercent_1 = 0.15f;
	float mMaxSyringePosPercent_1 = 0.7f;
	float mMinSyringePosPercent_2 = 0.4f;
	float mMaxSyringePosPercent_2 = 0.5f;
	float mStartFill_Offset_x;
	float mStartFill_Offset_y;
	/// <summary>
	/// Scales world-unit drag distance into meter units: dragging 1 unit adds 0.3.
	/// </summary>
	float mSlideMultiplier = 0.3f;
	bool bHaveRotate;
	/// <summary>
	/// Used both as degrees per mTimeTODO seconds and as the final z angle.
	/// </summary>
	int mRotateSpeed = 90;
	/// <summary>
	/// Length of the Tween phase in seconds; mTimeDONE counts the time elapsed in it and is reset
	/// in InitPage.
	/// </summary>
	float mTimeTODO = 1f;
	float mTimeDONE = 1;
	bool bHaveTween;
	Vector3 mDestination;
	Vector3 mDestinationDifference;
	/// <summary>
	/// Meter value when the current drag began, so each new drag continues from where the last one
	/// left off.
	/// </summary>
	float mPreAnchorFiller;
	float mFillMeter;

	#region STATUS_METHODS
	protected override void Start()
	{
		base.Start();
		m_TutoTimer = m_TutoHandDelay;

		ShowPage(0);
	}

	// Update is called once per frame
	protected override void Update ()
	{
		// Only page 0 has per-frame logic.
		switch(mPage)
		{
		case 0: //drawing blood...
			UpdatePart1();
			break;
		default:
			break;
		}
	}
	
	public override void InitPage()
	{
		base.InitPage();
		bDone = false;
		m_BandAid.SetActive(false);
		m_Complete.SetActive(false);
		
		switch(mPage)
		{
		case 0: // drawing blood...
			mTimeDONE = 0f;
			mDrawingState = DrawingState.Fit;
			bDragSyringe = false;
			// Only the y values of the first pair and the x values of the second pair are kept as
			// clamp bounds.
			Vector3 screenPos = new Vector3(0, mMinSyringePosPercent_1 * Screen.height, 0);
			Vector3 screenPos2 = new Vector3(0, mMaxSyringePosPercent_1 * Screen.height, 0);
			mMinSyringePos_y_1 = Camera.main.ScreenToWorldPoint(screenPos).y;
			mMaxSyringePos_y_1 = Camera.main.ScreenToWorldPoint(screenPos2).y;
			screenPos = new Vector3(mMinSyringePosPercent_2 * Screen.width, 0, 0);
			screenPos2 = new Vector3(mMaxSyringePosPercent_2 * Screen.width, 0, 0);
			mMinSyringePos_x_2 = Camera.main.ScreenToWorldPoint(screenPos).x;
			mMaxSyringePos_x_2 = Camera.main.ScreenToWorldPoint(screenPos2).x;
			mDestination = Camera.main.ScreenToWorldPoint(m_EmptyingTargetPos.position);
			break;
		default:
			break;
		}
	}

	public void UpdatePart1()
	{
		if(!bDone)
		{
			switch(mDrawingState)
			{
			case DrawingState.Fit:

				if(bDragSyringe == true)
				{
					Vector3 syringePos = m_Syringe.position;
					// Subtracting oAnchorOffset keeps the point the player grabbed under the
					// cursor, so the syringe doesn't jump.
					syringePos.y= Camera.main.ScreenToWorldPoint(Input.mousePosition - oAnchorOffset).y;
					syringePos.x= Camera.main.ScreenToWorldPoint(Input.mousePosition - oAnchorOffset).x;
					if(syringePos.y < mMinSyringePos_y_1)
					{
						syringePos.y= mMinSyringePos_y_1;
					}
					if(syringePos.y > mMaxSyringePos_y_1)
					{
						syringePos.y = mMaxSyringePos_y_1;
					}
					if(syringePos.x < mMinSyringePos_x_2)
					{
						syringePos.x= mMinSyringePos_x_2;
					}
					if(syringePos.x > mMaxSyringePos_x_2)
					{
						syringePos.x = mMaxSyringePos_x_2;
					}

					m_Syringe.position = syringePos;
				}

				// The snap test runs whether or not the syringe is being dragged.
				if(Mathf.Abs(m_Syringe.position.y - m_ArmTargetPos.position.y) < mBuffer)
				{

					if(Mathf.Abs(m_Syringe.position.x - m_ArmTargetPos.position.x) < mBuffer)
					{
						m_Syringe.position = m_ArmTargetPos.position;
						SpawnWinFx(m_ArmTargetPos.position);
                        AudioManager.Instance.Play(AudioID_Global.mg08_pl_needle);

						mDrawingState = DrawingState.Filling;
						// Re-anchoring x here makes filling start from the cursor's current
						// position; the offset to the emptying target is stored for Tween.
						mStartFill_Offset_x = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
						mDestinationDifference = m_Syringe.position - m_EmptyingTargetPos.position;
					}
				}
				break;
			case DrawingState.Filling:

				m_TutoTimer -= Time.deltaTime;
				if (m_TutoTimer <= 0 && m_IsHandActive01 == false) 
				{
					ShowTutoHand01();
				}

				if(bDragSyringe == true)
				{
					RemoveTutoHand01();

					if(!AudioManager.Instance.IsPlaying(AudioID_Global.mg08_pl_draw_blood))
                	{
                    	AudioManager.Instance.Play(AudioID_Global.mg08_pl_draw_blood);
                	}

					float addFillAmount_X = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - mStartFill_Offset_x;
					// Example: starting from 0, dragging 2 units right gives 0.6; reaching 1 takes
					// about 3.34 units over one or more drags.
					mFillMeter = mPreAnchorFiller + addFillAmount_X * mSlideMultiplier;
					if(mFillMeter < 0)
					{
						mFillMeter = 0;
					}
					if(mFillMeter >= 1)
					{
						mFillMeter = 1;
						bDragSyringe = false;
						mDrawingState = DrawingState.Tween;
						StartCoroutine(ShowBandAid(1.0f));

						AudioManager.Instance.Stop(AudioID_Global.mg08_pl_draw_blood);
						AudioManager.Instance.Play(AudioID_Global.mg08_pl_syringe_move);
					}
					// Maps the meter's 0 to 1 range onto a fill of 0.28 to 0.78.
					m_SyringeFiller.fillAmount = 0.28f + (mFillMeter)/2;

					float plungerOffset = 0.28f + m_Syringe.position.x * m_SyringeFiller.fillAmount;
					m_PlungerTransform.position = new Vector3(m_Syringe.position.x - plungerOffset, m_Syringe.position.y, m_Syringe.position.z);
				}
				
				break;
			case DrawingState.Tween:

				if(bHaveRotate==false)
				{
					Vector3 rotation = m_Syringe.localEulerAngles;
					// The angle rises by 90 degrees over mTimeTODO seconds, which is 90 degrees
					// per second at 1.
					rotation.z += mRotateSpeed * Time.deltaTime/mTimeTODO; 
					if(rotation.z >= mRotateSpeed)
					{
						rotation.z = mRotateSpeed;
						bHaveRotate = true;
					}
					m_Syringe.localEulerAngles = rotation;
				}
				if(bHaveTween==false)
				{
					Vector3 pos = m_Syringe.position;
					// Each frame moves a deltaTime / mTimeTODO share of the stored offset; the
					// clamps stop it from passing the target downward on y or rightward on x.
					pos.y -= mDestinationDifference.y * Time.deltaTime/mTimeTODO;
					pos.x -= mDestinationDifference.x * Time.deltaTime/mTimeTODO;
					
					if(pos.y < m_EmptyingTargetPos.position.y)
					{
						pos.y = m_EmptyingTargetPos.position.y;
					}
					if(pos.x > m_EmptyingTargetPos.position.x)
					{
						pos.x = m_EmptyingTargetPos.position.x;
					}
					
					m_Syringe.position = pos;
					mTimeDONE += Time.deltaTime;
					// When the time runs out, the syringe is placed exactly on the target.
					if(mTimeDONE >= mTimeTODO)
					{
						bHaveTween = true;
						m_Syringe.position = m_EmptyingTargetPos.position;
					}
				}

				// Both the rotation and the move must finish; resetting the timer gives the second
				// hand a full delay.
				if(bHaveRotate == true && bHaveTween == true)
				{
					mDrawingState = DrawingState.Emptying;

					m_TutoTimer = m_TutoHandDelay;
				}

				break;
			case DrawingState.Emptying:

				m_TutoTimer -= Time.deltaTime;
				if (m_TutoTimer <= 0 && m_IsHandActive02 == false) 
				{
					ShowTutoHand02();
				}

				if(bDragSyringe == true)
				{
					RemoveTutoHand02();

					if(!AudioManager.Instance.IsPlaying(AudioID_Global.mg08_pl_draw_blood))
                	{
                    	AudioManager.Instance.Play(AudioID_Global.mg08_pl_draw_blood);
                	}

					// A downward drag gives a negative amount that lowers the meter: from 1 it
					// takes about 3.33 units down to reach 0.
					float addFillAmount = Camera.main.ScreenToWorldPoint(Input.mousePosition).y - mStartFill_Offset_y;
					mFillMeter = mPreAnchorFiller + addFillAmount * mSlideMultiplier;
					// Reaching zero sets bDone, which stops all further updates and drags.
					if(mFillMeter <= 0)
					{
						mFillMeter = 0;
						bDragSyringe = false;
						bDone = true;

						ShowComplete();
						AudioManager.Instance.Stop(AudioID_Global.mg08_pl_draw_blood);
						AudioManager.Instance.Play(AudioID_Global.ui_pl_last_step);
						Invoke("EndMinigame", mCompleteFxShow);
						
					}
					if(mFillMeter >= 1)
					{
						mFillMeter = 1;
					}
					m_SyringeFiller.fillAmount = 0.28f + (mFillMeter)/2;
					// The vial shows the complement: a syringe fill of 0.78 gives 0.22, and 0.28
					// gives 0.72.
					m_FiolFiller.fillAmount = 1 - m_SyringeFiller.fillAmount;

					float plungerOffset = 0.28f + m_Syringe.position.y * m_SyringeFiller.fillAmount;
					m_PlungerTransform.position = new Vector3(m_Syringe.position.x, m_Syringe.position.y - plungerOffset, m_Syringe.position.z);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Started once, when filling completes; it shows the band-aid after _time seconds.
	/// </summary>
	IEnumerator ShowBandAid(float _time)
	{
		yield return new WaitForSeconds(_time);
		m_BandAid.SetActive(true);
	}
	#endregion

	#region UI_METHODS
	public void OnStartDrag_Stick()
	{
		if(bDone == false)
		{
			bDragSyringe = true;
			mPreAnchorFiller = mFillMeter;
			// Screen-pixel offset between the cursor and the syringe, used in Fit.
			oAnchorOffset= Input.mousePosition - Camera.main.WorldToScreenPoint(m_Syringe.position);
			// Both axes are recorded because the current state decides which one the drag drives.
			mStartFill_Offset_x = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
			mStartFill_Offset_y = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
		}
	}
	
	public void OnStopDrag_Stick()
	{
		// The sound stops even after the game is done.
		AudioManager.Instance.Stop(AudioID_Global.mg08_pl_draw_blood);

		if(bDone == false)
		{
			bDragSyringe = false;
		}
	}

	private void ShowTutoHand01() 
	{
		m_TutoHand01.SetActive (true);
		m_TutoHandAnimator01.SetTrigger ("Swipe_Right");
		m_IsHandActive01 = true;
	}

	private void ShowTutoHand02() 
	{
		m_TutoHand02.SetActive (true);
		m_TutoHandAnimator02.SetTrigger ("Swipe_Down");
		m_IsHandActive02 = true;
	}

	private void RemoveTutoHand01() 
	{
		// Called every frame while dragging, so the hand only returns after a full delay without a
		// drag.
		m_TutoTimer = m_TutoHandDelay;
		m_TutoHand01.SetActive (false);
		m_IsHandActive01 = false;
	}

	private void RemoveTutoHand02() 
	{
		m_TutoTimer = m_TutoHandDelay;
		m_TutoHand02.SetActive (false);
		m_IsHandActive02 = false;
	}
	#endregion
}
