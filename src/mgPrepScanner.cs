/*
 * Runs a scanner setup minigame with two controls: a slider dragged vertically between two height
 * markers toward a random target y, and a cog turned to face the pointer toward a random target
 * angle. Each control lights its own lamp while inside its tolerance, and a green sound plays when
 * a lamp switches on. Update plays a movement sound and rotates the cog while it is held.
 * Releasing either control calls CheckGameEnd, which finishes only when both lamps are lit and
 * neither control is active, then shows the completion effect and schedules EndMinigame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RenneVan;

public class mgPrepScanner : MinigameBasePopup {

    #region Minigame 04
    public Image m_SliderBackground;
    public GameObject m_Light01_off;
    public GameObject m_Light01_on;
    public GameObject m_Light02_off;
    public GameObject m_Light02_on;
    public Transform m_CogTransform;
    public Transform m_MinHeightTransform;
    public Transform m_MaxHeightTransform;
    public GameObject m_Slider;

    /// <summary>
    /// World y the slider must reach, within plus or minus m_SliderValidationOffset.
    /// </summary>
    private float m_SliderTargetPos;
    private bool m_CanRotate;
    private bool m_CanSlide;
    private bool m_IsLightOn_01;
    private bool m_IsLightOn_02;
    private float m_SliderValidationOffset = 0.1f;
    /// <summary>
    /// Target cog angle in degrees, matched against the cog's euler z within plus or minus
    /// m_CogValidationOffset.
    /// </summary>
    private float m_CogTargetAngle;
    private float m_CogValidationOffset = 15f;
    /// <summary>
    /// Last slider y and cog rotation, which Update uses to decide whether the movement sound keeps
    /// playing.
    /// </summary>
    private float m_LastPosY;
    private Quaternion m_LastRot;
    private bool m_IsDone;
    #endregion

    protected override void Start()
    {
        base.Start();
        ShowPage(0);
        m_LastPosY = 0f;
        m_LastRot = Quaternion.identity;
        // OnDrag supplies the slider object; until then, Update skips the slider sound check.
        m_Slider = null;
    }

    public override void InitPage()
    {
        // Float Random.Range includes both ends, so the target can be anywhere between the two
        // markers' world y.
        m_SliderTargetPos = Random.Range(m_MinHeightTransform.position.y, m_MaxHeightTransform.transform.position.y);

        // Candidate angles are 0-205 and 340-359, 226 values in all; angles 206-339 are never
        // chosen.
        List<int> mCogTargets = new List<int>();
        for (int i = 0; i <= 205; i++)
        {
            mCogTargets.Add(i);
        }
        for (int i = 340; i <= 359; i++)
        {
            mCogTargets.Add(i);
        }

        // Picking a random index gives each candidate angle the same chance.
        int mRandomTarget = UnityEngine.Random.Range(0, mCogTargets.Count);
        m_CogTargetAngle = mCogTargets[mRandomTarget];

        SetLight(1, false);
        SetLight(2, false);
        m_CanRotate = false;
    }

    protected override void Update()
    {
        if(m_CanSlide && m_Slider != null)
        {
            // The movement sound keeps playing while the slider has moved at least 0.1 world units
            // since the last recorded y, and stops otherwise.
            if (Mathf.Abs(m_Slider.transform.position.y - m_LastPosY) >= 0.1f)
            {
                if (!AudioManager.Instance.IsPlaying(AudioID_Global.mg12_pl_move))
                {
                    AudioManager.Instance.Play(AudioID_Global.mg12_pl_move);
                }
                m_LastPosY = m_Slider.transform.position.y;
            }
            else
            {
                AudioManager.Instance.Stop(AudioID_Global.mg12_pl_move);
            }
        }

        if (m_CanRotate)
        {
            // The cog points at the pointer: Atan2 gives 0 degrees for a pointer to the right of
            // the cog and 90 for one above it.
            Vector3 dir = Camera.main.ScreenToWorldPoint(Input.mousePosition) - m_CogTransform.position;
            dir.Normalize();
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            m_CogTransform.rotation = Quaternion.Euler(0f, 0f, angle);

            if(m_LastRot != m_CogTransform.rotation)
            {
                if (!AudioManager.Instance.IsPlaying(AudioID_Global.mg12_pl_move))
                {
                    AudioManager.Instance.Play(AudioID_Global.mg12_pl_move);
                }
                m_LastRot = m_CogTransform.rotation;
            }
            else
            {
                AudioManager.Instance.Stop(AudioID_Global.mg12_pl_move);
            }

            // Open window around the target: for a target of 100, the lamp is lit for z above 85
            // and below 115.
            if (m_CogTransform.rotation.eulerAngles.z < m_CogTargetAngle + m_CogValidationOffset && m_CogTransform.rotation.eulerAngles.z > m_CogTargetAngle - m_CogValidationOffset)
            {
                // The green sound plays only on the switch from off to on, not on every frame
                // inside the window.
                if (!m_IsLightOn_02)
                {
                    AudioManager.Instance.Play(AudioID_Global.mg12_pl_green);
                }
                SetLight(2, true);
                m_IsLightOn_02 = true;
            }
            else
            {
                SetLight(2, false);
                m_IsLightOn_02 = false;
            }
        }
    }

    private void SetLight(int _light, bool _active)
    {
        switch(_light)
        {
            case 1:
                if(_active)
                {
                    m_Light01_off.SetActive(false);
                    m_Light01_on.SetActive(true);
                }
                else
                {
                    m_Light01_off.SetActive(true);
                    m_Light01_on.SetActive(false);
                }
                break;
            case 2:
                if (_active)
                {
                    m_Light02_off.SetActive(false);
                    m_Light02_on.SetActive(true);
                }
                else
                {
                    m_Light02_off.SetActive(true);
                    m_Light02_on.SetActive(false);
                }
                break;
        }
    }

    private void CheckGameEnd()
    {
        // The lamp flags keep their state from the last drag or turn, so releasing one control
        // finishes the game only if the other lamp is still lit; m_IsDone blocks a second
        // completion.
        if (m_IsLightOn_01 && m_IsLightOn_02 && !m_CanRotate && !m_CanSlide && !m_IsDone)
        {
            EndGame();
        }
    }

    private void EndGame()
    {
        m_IsDone = true;
        ShowComplete();
        AudioManager.Instance.Play(AudioID_Global.ui_pl_last_step);

        Invoke("EndMinigame", mCompleteFxShow);
    }

    public void OnDrag(GameObject _go)
    {
        m_CanSlide = true;
        m_Slider = _go;
        Vector3 _mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Outside the height markers, the slider stays where it is and its lamp keeps its state.
        if(_mousePos.y >= m_MinHeightTransform.position.y && _mousePos.y <= m_MaxHeightTransform.position.y)
        {
            _go.transform.position = new Vector3(_go.transform.position.x, _mousePos.y, _go.transform.position.z);
            // Open window around the target: for a target y of 2.0, the lamp is lit for y above
            // 1.9 and below 2.1.
            if (_go.transform.position.y < m_SliderTargetPos + m_SliderValidationOffset && _go.transform.position.y > m_SliderTargetPos - m_SliderValidationOffset)
            {
                if (!m_IsLightOn_01)
                {
                    AudioManager.Instance.Play(AudioID_Global.mg12_pl_green);
                }
                SetLight(1, true);
                m_IsLightOn_01 = true;
            }
            else
            {
                SetLight(1, false);
                m_IsLightOn_01 = false;
            }
        }
    }

    public void OnDragEnd()
    {
        AudioManager.Instance.Stop(AudioID_Global.mg12_pl_move);
        m_CanSlide = false;
        CheckGameEnd();
    }

    /// <summary>
    /// Pressing the cog starts rotation in Update; OnPointerUp stops it and checks for the end.
    /// </summary>
    public void OnPointerDown()
    {
        m_CanRotate = true;
    }

    public void OnPointerUp()
    {
        AudioManager.Instance.Stop(AudioID_Global.mg12_pl_move);
        m_CanRotate = false;
        CheckGameEnd();
    }
}
