/*
 * Runs a timed sorting minigame in which mFileToDrag files must be dropped into folders before a
 * countdown from mTimeToDo ends. OpenFolder, CorrectFolder and mFileDragging are the public hooks
 * for the dragging side. When the time runs out, every file is stopped and RestartActivity begins
 * a fresh round two seconds later. Update counts down, shows whole seconds and shakes the clock
 * under five seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using RenneVan;


public class mgSortingFilesPopup : MinigameBasePopup
{

	bool bDone = false;
	bool bCanDrag = true;

	[HideInInspector]
	public DraggableFile mFileDragging;

	public List<DraggableFile> mDraggableList;

	public GameObject m_Fail;

	public RectTransform mFolder_1;
	public RectTransform mFolder_2;
	public RectTransform mFolder_3;

	int mFileDragged = 0;
	int mFileToDrag = 5;

	public GameObject mFolder1_Close;
	public GameObject mFolder1_Open;
	public GameObject mFolder2_Close;
	public GameObject mFolder2_Open;
	public GameObject mFolder3_Close;
	public GameObject mFolder3_Open;

	public float mTimeToDo = 20.0f;
	float mTimeDone = 0.0f;

	public Text mTimer;
	string OldTimer = "";

	public RectTransform mClock;
	private Vector3 mClockOrigin;

	float mTimeShake = 0.5f;

	float mInitialForce = 30.0f;
	float mCurrentForce = 30.0f;

	float mTimeShakeTODO = 0.0f;

	bool bStop = false;

	protected override void Start ()
	{
		base.Start ();

		mClockOrigin = mClock.anchoredPosition;

		ShowPage(0);
	}

	public override void InitPage()
	{
		base.InitPage();

		bDone = false;
		m_Complete.SetActive(false);

		// mTimeDone counts down from mTimeToDo to below zero.
		mTimeDone = mTimeToDo;

		bStop = false;

		switch(mPage)
		{
			case 0:
				foreach(DraggableFile temp in mDraggableList)
				{
					temp.InitFile();
				}
			break;
		}
	}

	protected override void Update ()
	{
		base.Update();

		if(bDone == false && bCanDrag == true)
		{
			if(mTimeShakeTODO > 0.0f)
			{
				mTimeShakeTODO -= Time.deltaTime;

				// Shake force fades in a straight line over 0.5 seconds: halfway through, offsets
				// range within ±15 of the 30 maximum.
				mCurrentForce = mInitialForce * (mTimeShakeTODO / mTimeShake);
				if(mTimeShakeTODO < 0.0f)
				{
					mTimeShakeTODO = 0.0f;
					mCurrentForce = 0.0f;
				}

				Vector3 mShake = new Vector3(Random.Range(-mCurrentForce, mCurrentForce), Random.Range(-mCurrentForce, mCurrentForce), 0.0f);

				mClock.anchoredPosition = mClockOrigin + mShake;
			}



			mTimeDone -= Time.deltaTime;

			// bStop lets the timeout run once; RestartActivity clears it again.
			if(mTimeDone < 0.0f)
			{
				if(bStop == false)
				{
					bStop = true;
					StopActivity();

					foreach(DraggableFile temp in mDraggableList)
					{
						temp.StartFadeOut();
					}
				}
			}

			// The label shows rounded seconds, so a shake starts each time the shown number
			// changes below five seconds, about once per second.
			mTimer.text = Mathf.RoundToInt(mTimeDone).ToString();

			if(mTimer.text != OldTimer)
			{
				OldTimer = mTimer.text;

				if(mTimeDone < 5.0f)
				{
					StartShake();
				}
			}
		}
	}

	public void StartShake()
	{
		mTimeShakeTODO = mTimeShake;
	}

	public void CloseAllFolder()
	{
		mFolder1_Close.SetActive(true);
		mFolder1_Open.SetActive(false);

		mFolder2_Close.SetActive(true);
		mFolder2_Open.SetActive(false);

		mFolder3_Close.SetActive(true);
		mFolder3_Open.SetActive(false);

		foreach(DraggableFile temp in mDraggableList)
		{
			temp.SetVisible(true);
		}
	}

	public void OpenFolder(int mFolder)
	{
		switch(mFolder)
		{
			case 1:
			mFolder1_Close.SetActive(false);
			mFolder1_Open.SetActive(true);

			mFolder2_Close.SetActive(true);
			mFolder2_Open.SetActive(false);

			mFolder3_Close.SetActive(true);
			mFolder3_Open.SetActive(false);
			break;

			case 2:
			mFolder1_Close.SetActive(true);
			mFolder1_Open.SetActive(false);

			mFolder2_Close.SetActive(false);
			mFolder2_Open.SetActive(true);

			mFolder3_Close.SetActive(true);
			mFolder3_Open.SetActive(false);
			break;

			case 3:
			mFolder1_Close.SetActive(true);
			mFolder1_Open.SetActive(false);

			mFolder2_Close.SetActive(true);
			mFolder2_Open.SetActive(false);

			mFolder3_Close.SetActive(false);
			mFolder3_Open.SetActive(true);
			break;
		}

		// Hides the file being dragged while a folder is open; mFileDragging must already be set,
		// or this throws a NullReferenceException.
		mFileDragging.SetVisible(false);
	}

	public void StopActivity()
	{
		CloseAllFolder();

		bCanDrag = false;

		// Correct drops are cleared, so after a timeout all files must be sorted again.
		mFileDragged = 0;

		foreach(DraggableFile temp in mDraggableList)
		{
			temp.StopFile();
		}

		// Dragging and the full time come back two seconds after the stop.
		Invoke("RestartActivity", 2.0f);
	}

	public void RestartActivity()
	{
		CloseAllFolder();

		bStop = false;

		bCanDrag = true;

		mFileDragged = 0;

		mTimeDone = mTimeToDo;

		foreach(DraggableFile temp in mDraggableList)
		{
			temp.ResetFile();
		}
	}

	public void CorrectFolder()
	{
		mFileDragged++;

		// With mFileToDrag 5, the fifth correct drop completes the game; earlier drops only play
		// the confirmation sound.
		if(mFileDragged >= mFileToDrag)
		{
			bDone = true;

			ShowComplete();
			Singleton<AudioManager>.Instance.Play(AudioID_Global.ui_pl_last_step);
			Invoke("EndMinigame", mCompleteFxShow);
		}
		else
		{
			Singleton<AudioManager>.Instance.Play(AudioID_Global.mg07_pl_file_down_yes);
		}
	}

	public bool Done
	{
		get{return bDone;}
	}

	public bool CanDrag
	{
		get{return bCanDrag;}
	}
}
