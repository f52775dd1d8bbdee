/*
 * Spawns patients at random intervals while the game has started and is not paused. Update counts
 * time up to a target that SetRandomTime draws; when it is passed, the timer restarts and one
 * patient goes to an eligible piece of furniture.
 */
using UnityEngine;
using System.Collections.Generic;

public class PatientManager : Singleton<PatientManager>
{
	public List<FurnitureBehavior> mFurnitureList = new List<FurnitureBehavior>();

	public int mTimeBetweenPatient = 3;
	public int mTimeRandomPatient = 3;

	float mTimeDone = 0;
	float mTimeToDo = 0;

	public override void Awake()
	{
		base.Awake();
		SetRandomTime();
	}

	void Update()
	{
		if (GameplayManager.Instance.IsGameStart && !GameplayManager.Instance.IsGamePaused)
		{
			mTimeDone += Time.deltaTime;

			if (mTimeDone > mTimeToDo)
			{
				SetRandomTime();
				SpawnPatient();
			}
		}
	}

	void SetRandomTime()
	{
		mTimeDone = 0;
		// The int Random.Range excludes its maximum, so the defaults give 3 plus 0, 1 or 2, a wait
		// of 3 to 5 seconds.
		mTimeToDo = mTimeBetweenPatient + Random.Range(0, mTimeRandomPatient);
	}

	void SpawnPatient()
	{
		FurnitureBehavior mToSpawn = null;
		// Picks the eligible furniture with the highest mLastPatient, and the first one on ties.
		// If none qualifies, nothing spawns, but the timer has already restarted.
		float mBestTime = -1;

		foreach (FurnitureBehavior mFurniture in mFurnitureList)
		{
			if (mFurniture.IsActive
				&& mFurniture.CanSpawnPatient
				&& !mFurniture.HavePatient
				&& !mFurniture.HaveLeaveAnim
				&& mFurniture.mLastPatient > mBestTime)
			{
				mBestTime = mFurniture.mLastPatient;
				mToSpawn = mFurniture;
			}
		}

		if (mToSpawn != null)
		{
			mToSpawn.SpawnPatient();
			GameplayManager.Instance.OpenTutorial(HelpPopup.TutoSection.Treatments);
		}
	}
}
