/*
 * A piece of furniture whose sliding door the player must drag open before it can be used. Each
 * frame, while the game is started, unpaused and the object active, LateUpdate counts down the
 * nurse reuse timer. While the door is closed, it also shows a need bubble and a repeating hand
 * hint when mWaitingDoor was raised, and turns horizontal mouse drag into a position in the door
 * animation. Dragging far enough calls DoorOpen, which allows interaction and clears the hints.
 * EndInstruction sends anchored staff to the clear position, closes the door and restarts the
 * nurse timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bathroom : FurnitureBehavior {

    bool bIsOpen;
    public Animator oDoorAnim;
    float mSlidePos;
    float mSpeed = 1f;
    /// <summary>
    /// Pixels of leftward mouse travel needed to slide the door fully open; LateUpdate divides the
    /// drag distance by this.
    /// </summary>
    int mDoorSlideTODO = 100;

    bool bDragDoor;
    Vector3 oAnchorPos;
    public GameObject mTutoHand;
    NeedBubble oSlideBubble;
    Vector3 mHandOffset = new Vector3(0f, 1f, 0f);

    /// <summary>
    /// LateUpdate sets this back to zero every frame while the door is closed, so it must be raised
    /// again each frame to keep the bubble and hand hint showing.
    /// </summary>
    public int mWaitingDoor;
    public float mTimeNurseReuseTODO = 30;
    /// <summary>
    /// LateUpdate counts this down, and resetNurseTimer puts it back to mTimeNurseReuseTODO.
    /// </summary>
    public float mTimeNurseReuseDONE = 30;

    float mTimeWaitingHand;
    /// <summary>
    /// Seconds of waiting before the hand hint appears. The counter restarts after each hint, so
    /// the hint is added again every 8 seconds while the door stays closed and awaited.
    /// </summary>
    float mTimeWaitingHandTODO = 8;

    public override void Start()
    {
        base.Start();
        bIsOpen = false;
        CanInteract = false;
        CanSpawnPatient = false;
        if (mTutoHand)
            mTutoHand.SetActive(false);
            
        HospitalManager.Instance.RegisterBathroom(this);
    }

    public void DoorOpen()
    {
        CanInteract = true;
        bIsOpen = true;
        bDragDoor = false;

        // Removing the hint and zeroing the wait counter stops the hint from coming back once the
        // door is open.
        HUDWindow.Instance.RemoveHandTuto(TutoHandScript.tutoLocation.Bathroom);
        mTimeWaitingHand = 0;
        if (oSlideBubble != null)
        {
            oSlideBubble.Remove();
            oSlideBubble = null;
        }
    }

    public override void ResetFurniture()
    {
        base.ResetFurniture();
        if (mTutoHand)
            mTutoHand.SetActive(false);
        if (oSlideBubble != null)
        {
            oSlideBubble.Remove();
            oSlideBubble = null;
        }
    }

    public override void EndInstruction(float mWaitTime = 3, bool _PushLeave = false)
    {
        if (AnchorDoctor != null)
        {
            AnchorDoctor.MustCompleteThisMove = true;
            AnchorDoctor.WalkTo(mClearPos.position);
        }

        if (AnchorNurse != null)
        {
            AnchorNurse.MustCompleteThisMove = true;
            AnchorNurse.WalkTo(mClearPos.position);
        }

        bIsOpen = false;
        CanInteract = false;

        //reset timer
        resetNurseTimer();
    }

    public bool IsOpen
    {
        get
        {
            return bIsOpen;
        }
    }

    public bool DragDoor
    {
        get
        {
            return bDragDoor;
        }
    }

    public void StartDragDoor()
    {
        // Dragging starts only while the door is closed. The current mouse position becomes the
        // anchor, and the camera stops following input so the drag doesn't pan the view.
        if (!bIsOpen)
        {
            bDragDoor = true;
            oAnchorPos = Input.mousePosition;
            CameraManager.Instance.bFollowInput = false;
        }
    }

    public void StopDragDoor()
    {
        if (!bIsOpen)
        {
            bDragDoor = false;
        }
    }

    public void resetNurseTimer()
    {
        mTimeNurseReuseDONE = mTimeNurseReuseTODO;
    }

    public void LateUpdate()
    {
        // No timers, hints or door movement advance before the game starts, while it is paused, or
        // while the object is inactive.
        if (GameplayManager.Instance.IsGameStart && !GameplayManager.Instance.IsGamePaused && IsActive)
        {
            //update time
            if (mTimeNurseReuseDONE > 0)
            {
                mTimeNurseReuseDONE -= Time.deltaTime;
            }

            if (!bIsOpen)
            {
                if (mWaitingDoor > 0)
                {
                    mTimeWaitingHand += Time.deltaTime;
                    if (mTimeWaitingHand > mTimeWaitingHandTODO)
                    {
                        HUDWindow.Instance.AddHandTuto(transform.position + mHandOffset, TutoHandScript.tutoLocation.Bathroom, TutoHandScript.HandDirection.Left);
                        mTimeWaitingHand = 0;
                    }
                    if (oSlideBubble == null)
                    {
                        oSlideBubble = CreateNeedBubble();
                        oSlideBubble.PushNeed(_transform, NeedBubble.icoContent.elevator, null, false);

                    }
                }
                else
                {
                    if (oSlideBubble != null)
                    {
                        oSlideBubble.Remove();
                        oSlideBubble = null;
                    }
                    HUDWindow.Instance.RemoveHandTuto(TutoHandScript.tutoLocation.Bathroom);
                    mTimeWaitingHand = 0;
                }

                // Clearing the counter here means it reflects only requests made since the last
                // frame.
                mWaitingDoor = 0;


                if (bDragDoor)
                {
                    // Example: with mDoorSlideTODO at 100, moving 50 pixels left of the anchor
                    // gives 0.5, halfway through the clip. Moving right gives a negative value,
                    // which is clamped to 0.
                    mSlidePos = -((Input.mousePosition.x - oAnchorPos.x) / mDoorSlideTODO);
                    if (mSlidePos < 0)
                        mSlidePos = 0;
                    if (mSlidePos > 1)
                    {
                        mSlidePos = 1;
                        // Once the door opens, the outer closed-door branch is skipped, so the
                        // animation stays on the last frame it played.
                        DoorOpen();
                    }
                    oDoorAnim.Play("Take 001", 0, mSlidePos);
                }
                else
                {
                    // After release the door slides shut at mSpeed per second, so from fully open
                    // it closes in one second.
                    mSlidePos -= mSpeed * Time.deltaTime;
                    if (mSlidePos < 0)
                        mSlidePos = 0;
                    oDoorAnim.Play("Take 001", 0, mSlidePos);
                }
            }
        }
    }

    /// <summary>
    /// Takes a pooled bubble and parents it under the HUD bubble holder, keeping its local
    /// transform values rather than its world position.
    /// </summary>
    private NeedBubble CreateNeedBubble()
    {
        GameObject oBubbleObj = PoolManager.Instance.GetObjectForType("NeedBubble", false);
        oBubbleObj.transform.SetParent(HUDWindow.Instance.oBubbleHolder, false);
        return oBubbleObj.GetComponent<NeedBubble>();
    }
}
