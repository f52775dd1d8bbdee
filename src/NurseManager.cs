/*
 * Every half second, sends each active nurse that can nurse and has no target to furniture on its
 * floor that needs one, or else to a wait spot. A dispatched nurse moves to the end of mNurseList,
 * so the other nurses get first pick on later passes.
 */
using UnityEngine;
using System.Collections.Generic;

public class NurseManager : Singleton<NurseManager> {
	public List<CharacterBehavior> mNurseList;
	public Transform mNurseWaitSpot_1;
	public Transform mNurseWaitSpot_2;

	public override void Awake() {
		base.Awake();
	}
	
	public override void OnDestroy() {
		base.OnDestroy();
	}
	float mTimeCheck;
	float mTimeCheckTODO = 0.5f;
	
	void Update() {
		mTimeCheck += Time.deltaTime;
		if(mTimeCheck > mTimeCheckTODO)
		{
			mTimeCheck = 0;	
			for(int i = 0, iLen = mNurseList.Count; i < iLen; ++i) {
				if(mNurseList[i].CanNurse && (mNurseList[i].NurseTarget == null) && mNurseList[i].IsActive)
				{
					bool bCanMove = false;
					FurnitureBehavior mTargetBehavior = null;
					float fMaxTimeless = -1;
					
					// Picks the free, eligible furniture with the largest mLastNurseVisit,
					// skipping this nurse's last target. A washroom qualifies without a patient
					// once the bathroom timer is below zero, and ties keep the first one found.
					foreach(FurnitureBehavior mFurniture in PatientManager.Instance.mFurnitureList) {
						if(mFurniture.CurrentFloor == mNurseList[i].CurrentFloor)
						{
							if(mFurniture.CanHaveNurse){
								if(mFurniture.HavePatient || (mFurniture.mFurnitureType == FurnitureBehavior.FurnitureType.Washroom && Singleton<HospitalManager>.Instance.myBathroom.mTimeNurseReuseDONE < 0)) {
									if(mFurniture.TargetNurse == null){
										if(mFurniture.mLastNurseVisit > fMaxTimeless)
										{
											if(mNurseList[i].oLastFurnitureTarget != mFurniture){
												bCanMove = true;
												mTargetBehavior = mFurniture;
												fMaxTimeless = mFurniture.mLastNurseVisit;
											}												
										}
									}	
								}
							}
						}
					}
					
					if(bCanMove) {
						mNurseList[i].WalkTo(mTargetBehavior.m_TargetPos.position, mTargetBehavior, false);
						if(mTargetBehavior.mFurnitureType == FurnitureBehavior.FurnitureType.Washroom) {
							Singleton<HospitalManager>.Instance.myBathroom.resetNurseTimer();
						}
						
						CharacterBehavior mFirstInList = mNurseList[i];
						mNurseList.Remove(mFirstInList);
						mNurseList.Add(mFirstInList);
						
						// The move shifts the next nurse into index i, so i and iLen drop by one
						// to visit that nurse next and to skip the moved one.
						i--;
						iLen--;	
					}
					else{
						// Floor 1 uses wait spot 1 and any other floor uses spot 2, each plus the
						// nurse's own offset.
						if(mNurseList[i].CurrentFloor == 1) {
							mNurseList[i].WalkTo(mNurseWaitSpot_1.position + mNurseList[i].m_NurseWaitPos_modifier , null, false);
						}
						else {
							mNurseList[i].WalkTo(mNurseWaitSpot_2.position + mNurseList[i].m_NurseWaitPos_modifier, null, false);
						}
					}
				}
			}
		}
	}
}
