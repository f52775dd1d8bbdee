/*
 * Counts saved patients and switches characters and furniture on once the count reaches each one's
 * mPatientCountActivator threshold. It also feeds the HUD a progress value between the last
 * threshold reached and the next one. Start copies the count from ProgressionManager, and the
 * first Update runs a silent pass that activates or deactivates everything directly. Later passes,
 * from HealAnimDone or unlockToNext, queue newly reached items and push a level-up popup.
 * HighLightNewElement then activates the queued items, pans the camera to them, and schedules the
 * effect and the progress refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class HospitalManager : Singleton<HospitalManager>
{
	public List<CharacterBehavior> mCharacterList;
	/// <summary>
	/// Items queued by a non-silent CheckProgression for HighLightNewElement; cleared at the start
	/// of each check and after highlighting.
	/// </summary>
	private List<CharacterBehavior> mNew_CharacterList = new List<CharacterBehavior>();
	
	public List<FurnitureBehavior> mFurnitureList;
	private List<FurnitureBehavior> mNew_FurnitureList = new List<FurnitureBehavior>();
	
	private int mCurrentSave;
	
	public Bathroom myBathroom
	{
		get { return mBathroom; }
	}
	private bool mPresentCompleteUpgrade;
	public override void Awake()
	{
		base.Awake();
	}
	
	void Start()
	{
		mCurrentSave = ProgressionManager.Instance.PatientSave;
		mPresentCompleteUpgrade = ProgressionManager.Instance.CompleteUpgrade;
	}
	
	private bool bInit;
	void Update()
	{
		if(!bInit) {
			bInit = true;
			CheckProgression(true,false);
		}
	}
	
	Bathroom mBathroom;
	public void RegisterBathroom(Bathroom _Bathroom)
	{
		mBathroom = _Bathroom;	
	}
	
	public void ResetLevel()
	{
		// mLastUnlock is zeroed because CheckProgression only ever raises it, so a lower count
		// would otherwise keep an old, higher last threshold.
		mCurrentSave = ProgressionManager.Instance.PatientSave;
		mPresentCompleteUpgrade = ProgressionManager.Instance.CompleteUpgrade;
		mLastUnlock = 0;
		CheckProgression(true,false);
		if(HUDWindow.Instance != null) {
			HUDWindow.Instance.CheckCompleteUpgrade();
		}
		foreach(CharacterBehavior mCharacter in mCharacterList) {
			mCharacter.ResetCharacter();	
		}
	}
	
	public void RemoveActivePath()
	{
		if(InputManager.Instance.m_CharacterBehavior != null)
		{
			InputManager.Instance.m_CharacterBehavior.RemovePath();	
		}
		InputManager.Instance.ForceRelease();
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	public void SavePatient()
	{
		mCurrentSave ++;
		ProgressionManager.Instance.PatientSave++;
	}
	
	public void HealAnimDone()
	{
		CheckProgression(false,true);
		GameplayManager.Instance.OpenTutorial(HelpPopup.TutoSection.Upgrade);
	}
	
	/// <summary>
	/// With bDeactivate true, items are switched on or off directly to match the count and nothing
	/// is queued. With it false, inactive items that have reached their threshold are queued and
	/// nothing is switched off. bSound adds the upgrade sounds.
	/// </summary>
	public void CheckProgression(bool bDeactivate, bool bSound)
	{
		bool bNewChars = false;
		mNew_CharacterList.Clear();
		mNew_FurnitureList.Clear();
		foreach(CharacterBehavior mChar in mCharacterList)
		{
			if(!mChar.IsActive){
				if(mCurrentSave >= mChar.mPatientCountActivator){
					if(!bDeactivate){
						mNew_CharacterList.Add(mChar);
					}
					bNewChars = true;
					if(bDeactivate) mChar.SetCharacterActive(true,0);
				}
			}
			// This applies to active items too, so a lowered count switches off anything whose
			// threshold is now above it.
			if(bDeactivate && mCurrentSave < mChar.mPatientCountActivator){
				mChar.SetCharacterActive(false, 0);
			}
			
			// mLastUnlock is raised to the highest threshold at or below the count, and
			// mNextUnlock is set to the lowest above it; a stored mNextUnlock that the count has
			// already reached is replaced outright. Example: count 5, thresholds 12, 3, 8 in that
			// order, and mNextUnlock 0 give mLastUnlock 3 and mNextUnlock 12, then 8.
			if(mChar.mPatientCountActivator <= mCurrentSave) {
				if(mChar.mPatientCountActivator > mLastUnlock) mLastUnlock = mChar.mPatientCountActivator;
			}
			if(mChar.mPatientCountActivator > mCurrentSave) {
				if(mChar.mPatientCountActivator < mNextUnlock || mNextUnlock == 0 || mCurrentSave >= mNextUnlock)mNextUnlock = mChar.mPatientCountActivator;
			}
		}
		
		foreach(FurnitureBehavior mFurniture in mFurnitureList) {
			if(!mFurniture.IsActive){
				if(mCurrentSave >= mFurniture.mPatientCountActivator) {
					if(!bDeactivate) {
						mNew_FurnitureList.Add(mFurniture);	
					}
					bNewChars = true;
					if(bDeactivate)mFurniture.SetFurnitureActive(true,0);
				}
			}
			if(bDeactivate && mCurrentSave < mFurniture.mPatientCountActivator){
				mFurniture.SetFurnitureActive(false, 0);
			}
			
			if(mFurniture.mPatientCountActivator <= mCurrentSave) {
				if(mFurniture.mPatientCountActivator > mLastUnlock) mLastUnlock = mFurniture.mPatientCountActivator;
			}
			if(mFurniture.mPatientCountActivator > mCurrentSave) {
				if(mFurniture.mPatientCountActivator < mNextUnlock || mNextUnlock == 0 || mCurrentSave >= mNextUnlock)mNextUnlock = mFurniture.mPatientCountActivator;
			}
		}
		
		if(bNewChars && !bDeactivate) {
			Singleton<DRAVATRO_Window.WindowsManager>.Instance.PushWindow(DRAVATRO_Window.WindowID.ID.LevelUpPopup);
			if(bSound) {
				Singleton<RenneVan.AudioManager>.Instance.Play(RenneVan.AudioID_Global.ui_pl_upgrade);
			}
		}
			
		// In the example above the bar gets 5-3=2 of 8-3=5. Right after new items are reached, or
		// when the count is at or past mNextUnlock, the bar is shown full as 1 of 1.
		if(mCurrentSave < mNextUnlock)
		{
			if(bNewChars){
				if(HUDWindow.Instance != null) HUDWindow.Instance.SetTreatmentInfo(1,1,bDeactivate);
			}
			else {
				if(HUDWindow.Instance != null) HUDWindow.Instance.SetTreatmentInfo(mCurrentSave-mLastUnlock, mNextUnlock-mLastUnlock,bDeactivate);
			}
			if(bSound) {
				Singleton<RenneVan.AudioManager>.Instance.Play(RenneVan.AudioID_Global.ui_pl_upgrade_up);
			}
		}else 
		{
			if(HUDWindow.Instance != null) HUDWindow.Instance.SetTreatmentInfo(1,1,bDeactivate);
		}
	}
	
	/// <summary>
	/// Also called by name through Invoke from HighLightNewElement. When the count is at or past
	/// mNextUnlock, the first call sets the complete-upgrade flag both here and in
	/// ProgressionManager, so the completion popup is pushed only once.
	/// </summary>
	public void GetTreatmentinfo() {
		if(mCurrentSave < mNextUnlock)
		{
			if(HUDWindow.Instance != null) HUDWindow.Instance.SetTreatmentInfo(mCurrentSave-mLastUnlock, mNextUnlock-mLastUnlock,false);
		}else 
		{
			if(!mPresentCompleteUpgrade) {
				mPresentCompleteUpgrade = true;
				ProgressionManager.Instance.CompleteUpgrade = true;
				Singleton<DRAVATRO_Window.WindowsManager>.Instance.PushWindow(DRAVATRO_Window.WindowID.ID.LevelUpPopup);
				if(HUDWindow.Instance != null) HUDWindow.Instance.CheckCompleteUpgrade();
			}
			if(HUDWindow.Instance != null) HUDWindow.Instance.SetTreatmentInfo(1,1,false);
		}
	}
	
	public void HighLightNewElement()
	{
		// Ends on the last queued furniture if there is one, otherwise on the last queued
		// character.
		Transform mFocus = null;
		EmergencyVehicle mEmergencyVehicleTemp = null;
		for(int n = 0; n < mNew_CharacterList.Count; ++n) {
			mNew_CharacterList[n].SetCharacterActive(true, 1);
			if(mNew_CharacterList[n].mTypes == CharacterBehavior.CharTypes.Nurse)
			{
				GameplayManager.Instance.OpenTutorial(HelpPopup.TutoSection.Nurse);	
			}
			mFocus = mNew_CharacterList[n]._transform;
		}
		for(int i = 0; i < mNew_FurnitureList.Count; ++i) {
			mNew_FurnitureList[i].SetFurnitureActive(true, 1);
			mFocus = mNew_FurnitureList[i]._transform;
			if(mNew_FurnitureList[i].m_IsEmergency){
				mEmergencyVehicleTemp = mNew_FurnitureList[i] as EmergencyVehicle;
			}
		}
		CameraManager.Instance.SetAutoPanTarget(mFocus,-1,false);
		
		oNewItem_fx_pos = mFocus.position;
		//Immediately open the emergency vehicle door
		if(mEmergencyVehicleTemp != null) {
			EmergencyManager.Instance.PushEmergency(mEmergencyVehicleTemp);	
		}
		
		mNew_CharacterList.Clear();
		mNew_FurnitureList.Clear();
		// Invoke finds methods by name, so renaming NewItem_SpawnFx or GetTreatmentinfo silently
		// stops these delayed calls.
		Invoke("NewItem_SpawnFx",1);
		Invoke("GetTreatmentinfo",2);
	}
	
	Vector3 oNewItem_fx_pos = Vector3.zero;
	/// <summary>
	/// Places a pooled upgrade effect half a unit above the focus position saved by
	/// HighLightNewElement, parented to this object.
	/// </summary>
	public void NewItem_SpawnFx() {
		GameObject mFX = PoolManager.Instance.GetObjectForType("fxNewUpgrade",false);
		oNewItem_fx_pos.y += 0.5f;
		mFX.transform.position = oNewItem_fx_pos;
		mFX.transform.parent = this.transform;
	}
	
	public bool HaveNewElement
	{
		get
		{
			bool result = false;
			
			// Check for new characters
			if(mNew_CharacterList.Count>0)
		    {
				result =  true;
			}
			
			// Check for new furnitures
			if(mNew_FurnitureList.Count>0)
			{
				result =  true;
			}
			
			return result;
		}
	}
	
	public CharacterBehavior NewChars
 	{
		get
		{
			CharacterBehavior mTempCharacter = null;		
			// Returns the last queued character, or null when none is queued; NewFurniture works
			// the same way for furniture.
			for(int n = 0; n < mNew_CharacterList.Count; ++n) {
				mTempCharacter = mNew_CharacterList[n];
			}
			return mTempCharacter;
		}
	}
	public FurnitureBehavior NewFurniture
	{
		get
		{
			FurnitureBehavior mTempValue = null;
			for(int i = 0; i < mNew_FurnitureList.Count; ++i)
			{
				mTempValue = mNew_FurnitureList[i];
			}
			return mTempValue;
		}
	}
	
	public int CurrentSave {
		get { return mCurrentSave; }	
	}
	private int mLastUnlock;
	private int mNextUnlock;
	
	public void unlockToNext() {
		// Raises the count to the next threshold without ever lowering it, stores it, and runs a
		// queuing pass with sound to announce what that reached.
		mCurrentSave = Mathf.Max(mCurrentSave, mNextUnlock);
		ProgressionManager.Instance.PatientSave = mCurrentSave;
		CheckProgression(false,true);
	}
	
	private bool bCHEAT_CHOOSE_MINIGAME = false;
	public bool CHEAT_CHOOSE_MINIGAME
	{
		get{
			return bCHEAT_CHOOSE_MINIGAME;
		}
	}
	
	public bool OpeningDoor{
		get { 
			bool result = false;
			// Reads the bathroom passed to RegisterBathroom, so RegisterBathroom must run first.
			if(mBathroom.DragDoor) result = true;
			
			return result;
		}
	}
}
