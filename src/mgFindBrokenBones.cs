/*
 * Runs an x-ray search minigame. InitPage marks two distinct random bones as broken, and each drag
 * moves a scanner to the pointer, shifted by a fixed screen offset, then tests that point against
 * the broken bones not yet found. Each find swaps the bone's broken image for the fixed one, drops
 * it from m_BrokenBones and lights one indicator. The second find ends the game, and m_IsGameOver
 * then stops further drag handling.
 */
using System;
using System.Collections.Generic;
using RenneVan;
using UnityEngine;
using UnityEngine.UI;

public class mgFindBrokenBones : MinigameBasePopup
{
	private Vector3 oDragOffset;
	
	/// <summary>
	/// Half-width, in world units, of the square around a broken bone that counts as a hit.
	/// </summary>
	public float m_DetectionRange = 0.2f;
	public Transform m_Scan;
	public Transform m_Body;
    public GameObject m_Light01_off;
    public GameObject m_Light01_on;
    public GameObject m_Light02_off;
    public GameObject m_Light02_on;
    public Bone[] m_Bones;
    
    private List<Bone> m_BrokenBones;
    private int m_FindedBonesCount;
    private Vector3 m_BodyPos;
    
    private bool m_IsGameOver = false;
    
    /// <summary>
    /// World-space box the scanner may move inside; outside it the scanner stays where it last was.
    /// </summary>
    private float m_MinLimitX = -7.0f;
    private float m_MinLimitY = -5.0f;
    private float m_MaxLimitX = 7.0f;
    private float m_MaxLimitY = 5.0f;
	
	[Serializable]
    public class Bone
	{
		public Image m_Bone_Broke;
		public Image m_Bone_Fix;
        
		private bool m_IsBroken;
		private bool m_IsFinded;
		
		public bool IsBroken
		{
		    // Setting false hides both images, so an unbroken bone shows nothing.
		    set
		    {
				m_IsBroken = value;
                if (m_IsBroken) 
				{
                    m_Bone_Broke.enabled = true;
                    m_Bone_Fix.enabled = false;
                }
				else
				{
                    m_Bone_Broke.enabled = false;
                    m_Bone_Fix.enabled = false;
                }
            }
            get { return m_IsBroken; }
		}

        public bool IsFinded
		{
		    set
		    {
				m_IsFinded = value;
                // When cleared, the image shown follows the current IsBroken value.
                if (m_IsFinded) 
				{
					AudioManager.Instance.Play(AudioID_Global.mg11_pl_bone);
                    m_Bone_Broke.enabled = false;
                    m_Bone_Fix.enabled = true;
                } 
				else if (m_IsBroken) 
				{
                    m_Bone_Broke.enabled = true;
                    m_Bone_Fix.enabled = false;
                } 
				else 
				{
                    m_Bone_Broke.enabled = false;
                    m_Bone_Fix.enabled = false;
                }
            }
            get { return m_IsFinded; }
		}
	}
	
	#region STATUS_METHODS
	protected override void Start()
	{
		base.Start();
		
		TurnLightOn01(false);
		TurnLightOn02(false);
		
		ShowPage(0);
	}
	
	public override void InitPage()
	{
		m_IsGameOver = false;

		// Offset of 75 reference pixels left and up, scaled from a 1024x768 layout with integer
		// division; at 2048 pixels wide the x part becomes -150.
		oDragOffset = new Vector3(-75 * Screen.width / 1024, 75 * Screen.height / 768, 0.0f);
		
		m_BodyPos = m_Body.position;
		
		m_BrokenBones = new List<Bone>();
		m_FindedBonesCount = 0;
		
		BreakBones();
	}
	
	private void BreakBones()
	{
        int o_BoneID01 = 0;
        int o_BoneID02 = 0;
        
        for (int i = 0; i < m_Bones.Length; i++) 
		{
            m_Bones[i].IsBroken = false;
        }
        
        // Random.Range with ints excludes the upper bound, so both indices are valid; the loop
        // redraws until the second differs, which needs at least two bones.
        o_BoneID01 = UnityEngine.Random.Range(0, m_Bones.Length);
        do 
		{
            o_BoneID02 = UnityEngine.Random.Range(0, m_Bones.Length);
        } 
		while (o_BoneID02 == o_BoneID01);
        
        m_BrokenBones.Add(m_Bones[o_BoneID01]);
        m_Bones[o_BoneID01].IsBroken = true;
        
        m_BrokenBones.Add(m_Bones[o_BoneID02]);
        m_Bones[o_BoneID02].IsBroken = true;
	}
	
	private void CheckBone(Vector3 _mousePos)
	{
        Vector3 o_ScanPos = Camera.main.ScreenToWorldPoint(_mousePos);
        
        // Walks backwards so RemoveAt does not skip the entry after a removed bone.
        for (int i = m_BrokenBones.Count - 1; i >= 0; i--) 
		{
            // Example: a bone at (1, 1) and a scan point at (1.15, 0.9) are within 0.2 on both
            // axes and count as found.
            if (Mathf.Abs(m_BrokenBones[i].m_Bone_Broke.transform.position.x - o_ScanPos.x) < m_DetectionRange) 
			{
                if (Mathf.Abs(m_BrokenBones[i].m_Bone_Broke.transform.position.y - o_ScanPos.y) < m_DetectionRange) 
				{
					m_BrokenBones[i].IsFinded = true;
					SpawnWinFx(m_BrokenBones[i].m_Bone_Broke.transform.position);
					
                    m_BrokenBones.RemoveAt(i);
                    m_FindedBonesCount++;
                    
                    if (m_FindedBonesCount == 1) 
					{
                        TurnLightOn01(true);
                    } 
					else if (m_FindedBonesCount == 2) 
					{
						TurnLightOn02(true);
                    }
                }
            }
        }
        
        // Only two bones are broken, so a count of two means both have been found.
        if (m_FindedBonesCount == 2) 
		{
			m_IsGameOver = true;
			EndGame();
		}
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
	
	private void EndGame()
	{
		ShowComplete();

		AudioManager.Instance.Play(AudioID_Global.ui_pl_last_step);
		Invoke("EndMinigame", mCompleteFxShow);
	}
	#endregion
	
	#region UI_METHODS
	public void OnDrag()
	{
		if (!m_IsGameOver) 
		{
			// The check keeps a single x-ray sound running while dragging; OnStopDrag stops it.
			if(!AudioManager.Instance.IsPlaying(AudioID_Global.mg11_pl_xray))
            {
                AudioManager.Instance.Play(AudioID_Global.mg11_pl_xray);
            }

            Vector3 o_ScanPos = Camera.main.ScreenToWorldPoint(Input.mousePosition + oDragOffset);
			if (o_ScanPos.x > m_MinLimitX && o_ScanPos.x < m_MaxLimitX && o_ScanPos.y > m_MinLimitY && o_ScanPos.y < m_MaxLimitY) 
			{
				m_Scan.position = new Vector3(o_ScanPos.x, o_ScanPos.y, 0.0f);
				// The body is put back at the position stored in InitPage each time the scanner
				// moves.
				m_Body.position = m_BodyPos;
			}
            // The check uses the offset pointer even when it lies outside the movement box.
            CheckBone(Input.mousePosition + oDragOffset);
		}
	}

	public void OnStopDrag()
	{
		AudioManager.Instance.Stop(AudioID_Global.mg11_pl_xray);
	}
	#endregion
}
