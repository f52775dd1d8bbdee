/*
 * Schedules emergencies across the EmergencyVehicle list. Once the game has started, is unpaused,
 * and HospitalManager's CurrentSave reaches mPatientCountActivator, a timer runs to a randomized
 * delay and starts one vehicle. A single bEmergency flag halts the timer while set; StopEmergency
 * and ResetEmergency clear it. PushEmergency starts a given vehicle directly, first ending the
 * other active vehicles' instructions if an emergency was already running.
 */
using UnityEngine;
using System.Collections.Generic;

public class EmergencyManager : Singleton<EmergencyManager>
{
    public enum VehicleType
    {
        Ambulance,
        Helicopter
    }

    public List<EmergencyVehicle> mEmergencyVehicle;

    float mTimeDone = 0;
    float mTimeToDo = 0;

    bool bEmergency = false;
    
    /// <summary>
    /// CurrentSave value required before automatic emergencies begin.
    /// </summary>
    public int mPatientCountActivator = 10;

    /// <summary>
    /// Delay = mTimeBetweenEmergency + Random.Range(0, mTimeRandomEmergency); the int overload
    /// excludes its max, so defaults give 4 to 7 seconds.
    /// </summary>
    public int mTimeBetweenEmergency = 4;
    public int mTimeRandomEmergency = 4;

    public override void Awake()
    {
        base.Awake();

        SetRandomTime();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void ResetEmergency()
    {
        bEmergency = false;
        foreach ( EmergencyVehicle l_emergency in mEmergencyVehicle)
        {
            l_emergency.ResetEmergency();
        }
    }
    void Update()
    {
        if ( GameplayManager.Instance.IsGameStart && !GameplayManager.Instance.IsGamePaused  && HospitalManager.Instance.CurrentSave >= mPatientCountActivator && !bEmergency )
        {
            mTimeDone += Time.deltaTime;

            if ( mTimeDone > mTimeToDo )
            {
                // The next delay is drawn before starting; if no vehicle qualifies, the flag stays
                // clear and the timer simply restarts.
                SetRandomTime();
                StartEmergency();
            }
        }
    }
    void SetRandomTime()
    {
        mTimeDone = 0;
        mTimeToDo = mTimeBetweenEmergency + Random.Range( 0, mTimeRandomEmergency );
    }

    /// <summary>
    /// Picks the active vehicle without a patient that has the largest mLastPatient. Since
    /// mBestTime starts at 0, vehicles with mLastPatient of 0 or less are never chosen.
    /// </summary>
    void StartEmergency()
    {
        float mBestTime = 0;
        EmergencyVehicle mToStart = null;

        foreach ( EmergencyVehicle l_emergency in mEmergencyVehicle )
        {
            if ( !l_emergency.HavePatient
                && l_emergency.IsActive
                && l_emergency.mLastPatient > mBestTime )
            {
                mBestTime = l_emergency.mLastPatient;
                mToStart = l_emergency;
            }
        }

        if ( mToStart != null )
        {
            bEmergency = true;
            mToStart.StartEmergency();
        }
    }

    public void StopEmergency()
    {
        bEmergency = false;
    }

    public void PushEmergency( EmergencyVehicle l_emergency )
    {
        if ( bEmergency )
        {
            foreach ( EmergencyVehicle l_other_emergency in mEmergencyVehicle )
            {
                if ( l_other_emergency != l_emergency && l_other_emergency.IsActive )
                {
                    l_other_emergency.EndInstruction( 0.1f, true );
                }
            }
        }
        bEmergency = true;
        l_emergency.StartEmergency();
    }

    /// <summary>
    /// True if any vehicle has DragDoor set.
    /// </summary>
    public bool OpeningDoor
    {
        get
        {
            bool _RES = false;

            foreach ( EmergencyVehicle l_emergency in mEmergencyVehicle )
            {
                if ( l_emergency.DragDoor )
                {
                    _RES = true;
                }
            }

            return _RES;
        }

    }

    public bool Emergency
    {
        get
        {
            return bEmergency;
        }
    }
}
