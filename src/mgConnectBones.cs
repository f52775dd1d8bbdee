/*
 * Drag-to-align minigame for two bones. While a bone is pressed, Update turns it each frame to
 * face the pointer, but only inside that bone's angle window. Releasing a bone checks whether the
 * two bones point roughly opposite each other. When they do, both snap to face each other exactly
 * and the completion sequence runs once, guarded by m_IsGameOver.
 */
using System;
using RenneVan;
using UnityEngine;
using UnityEngine.UI;

public class mgConnectBones : MinigameBasePopup
{
	private bool m_CanRotateBone01 = false;
	private bool m_CanRotateBone02 = false;
	private bool m_IsGameOver = false;
	
	public Transform m_Bone01;
	public Transform m_Bone02;
	
	public float m_ClippingAngleOffset = 5.0f;
	private float m_MinRotation01 = -23.0f;
	private float m_MaxRotation01 = 8.0f;
	
	private float m_MinRotation02 = 180.0f;
	private float m_MaxRotation02 = 180.0f + 32.0f;
	
	#region STATUS_METHODS
	protected override void Start()
	{
		base.Start();
		
		ShowPage(0);
	}
	
	public override void InitPage()
	{
		m_CanRotateBone01 = false;
		m_CanRotateBone02 = false;
		m_IsGameOver = false;
	}
	
	protected override void Update()
	{
		if (m_CanRotateBone01)
		{
			Quaternion _r01 = Quaternion.Euler(0.0f, 0.0f, GetRotationAngle(m_Bone01));
			// eulerAngles.z is reported from 0 to 360, so with the branch for values over 340 this
			// lets bone 01 follow the pointer between about -20 and 8 degrees; outside that the
			// bone keeps its last rotation.
			if (_r01.eulerAngles.z < m_MaxRotation01 && _r01.eulerAngles.z >= 0)
			{
				m_Bone01.rotation = _r01;
			}
			else if (_r01.eulerAngles.z > m_MinRotation01 && _r01.eulerAngles.z <= 0)
			{
				m_Bone01.rotation = _r01;
			}
			else if (_r01.eulerAngles.z > 340)
			{
				m_Bone01.rotation = _r01;
			}
		}
		
		if (m_CanRotateBone02)
		{
			Quaternion _r02 = Quaternion.Euler(0.0f, 0.0f, GetRotationAngle(m_Bone02));

            // Bone 02 follows only strictly between 180 and 212 degrees; a pointer angle of -160
            // from Atan2 reads back as 200 and is accepted.
            if (_r02.eulerAngles.z < m_MaxRotation02) {
                if (_r02.eulerAngles.z > m_MinRotation02) {
                    m_Bone02.rotation = _r02;
                }
            }
		}
	}
	
	private float GetRotationAngle(Transform _transform)
	{
		Vector3 vDirection = Camera.main.ScreenToWorldPoint(Input.mousePosition) - _transform.position;
		vDirection.Normalize();
		
		float angle = Mathf.Atan2(vDirection.y, vDirection.x) * Mathf.Rad2Deg;
		
		return angle;
	}
	
	private Quaternion GetFinalRotation(Transform _transform, Transform _target)
	{
		Vector3 vDirection = _target.position - _transform.position;
		vDirection.Normalize();
		
		float angle = Mathf.Atan2(vDirection.y, vDirection.x) * Mathf.Rad2Deg;
		Quaternion r = Quaternion.Euler(0.0f, 0.0f, angle);
		
		return r;
	}
	
	private void CheckEndGame()
	{
		// Example: bone 01 at 2 and bone 02 at 185 differ by 183, which is 3 from 180 and under
		// the default offset of 5, so the bones join.
		if (Mathf.Abs(180 - Mathf.Abs(m_Bone02.rotation.eulerAngles.z - m_Bone01.rotation.eulerAngles.z)) < m_ClippingAngleOffset)
		{
			if (m_IsGameOver == false)
			{
				AudioManager.Instance.Play(AudioID_Global.mg06_pl_bone_mend);
				
				// Each bone is turned to face the other's position before EndGame locks input.
				m_Bone01.rotation = GetFinalRotation(m_Bone01, m_Bone02);
				m_Bone02.rotation = GetFinalRotation(m_Bone02, m_Bone01);
				
				EndGame();
			}
		}
	}
	
	private void EndGame()
	{
		m_IsGameOver = true;
		
		ShowComplete();

		AudioManager.Instance.Play(AudioID_Global.ui_pl_last_step);
		Invoke("EndMinigame", mCompleteFxShow);
	}
	#endregion
	
	#region UI_METHODS
	public void OnClickBone01()
	{
		if (!m_IsGameOver) 
        {
			// play fx...
			AudioManager.Instance.Play(AudioID_Global.mg06_pl_bone_tap);
			
            m_CanRotateBone01 = true;
		}
	}
	
	public void OnReleaseBone01()
	{
		// Rotation stops before the check, so the joint is tested at the angle the bone was left
		// at.
		m_CanRotateBone01 = false;
		CheckEndGame();
	}
	
	public void OnClickBone02()
	{
		if (!m_IsGameOver) 
        {
			// play fx...
			AudioManager.Instance.Play(AudioID_Global.mg06_pl_bone_tap);
			
            m_CanRotateBone02 = true;
		}
	}

	public void OnReleaseBone02()
	{
		m_CanRotateBone02 = false;
		CheckEndGame();
	}
	#endregion
}
