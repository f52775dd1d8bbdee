/*
 * Heads-up window reachable through the static Instance from Awake to OnDestroy. SetTreatmentInfo
 * sets a target for the treatment bar and writes the label; Update then moves the fill toward that
 * target at m_FillSpeed per second, unless the call asked for an instant jump. Tutorial hands come
 * from the pool, one per location under oBubbleHolder, and are reused when that location is asked
 * for again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DRAVATRO_Window;
using RenneVan;

//----------------------------------------------------------------------------------------------
// Pushed by CameraManager once the intro is done; holds the need bubbles, the tutorial hands and the treatment progress.
public class HUDWindow : Window
{
	public static HUDWindow Instance { get; private set; }

	[SerializeField] public Transform oBubbleHolder;
	[SerializeField] public Image m_TreatmentBar;
	[SerializeField] public Text m_TreatmentLabel;
	[SerializeField] public GameObject oCompleteUpgrade;
	[SerializeField] public GameObject oEmergencyFX;

	public float m_FillSpeed = 1f;

	float mTargetFill = 0;
	Dictionary<TutoHandScript.tutoLocation, TutoHandScript> mHands = new Dictionary<TutoHandScript.tutoLocation, TutoHandScript>();

	//--------------------------------------
	void Awake()
	{
		// Set in Awake, so it is there before this window's own Start runs.
		Instance = this;
	}

	//--------------------------------------
	protected override void Start()
	{
		base.Start();

		oEmergencyFX.SetActive(false);
		CheckCompleteUpgrade();
		Singleton<HospitalManager>.Instance.GetTreatmentinfo();
	}

	//--------------------------------------
	protected override void Update()
	{
		base.Update();

		float mStep = m_FillSpeed * Time.deltaTime;
		// Clamp moves the fill by at most mStep toward the target: at speed 1 and 0.02 s a frame,
		// fill 0.5 and target 0.8 give 0.52.
		m_TreatmentBar.fillAmount = Mathf.Clamp(mTargetFill, m_TreatmentBar.fillAmount - mStep, m_TreatmentBar.fillAmount + mStep);
	}

	//--------------------------------------
	protected override void OnDestroy()
	{
		base.OnDestroy();
		Instance = null;
	}

	//--------------------------------------
	public void SetTreatmentInfo(int _Current, int _Total, bool _Instant)
	{
		// The counts are divided as floats: 3 of 4 gives 0.75; a zero _Total throws nothing but
		// gives an infinite or NaN target.
		mTargetFill = (float)_Current / _Total;
		m_TreatmentLabel.text = _Current + "/" + _Total;

		if (_Instant)
		{
			m_TreatmentBar.fillAmount = mTargetFill;
		}
	}

	//--------------------------------------
	public void CheckCompleteUpgrade()
	{
		oCompleteUpgrade.SetActive(Singleton<ProgressionManager>.Instance.CompleteUpgrade);
	}

	//--------------------------------------
	public void ShowEmergencyFX(bool _Show)
	{
		oEmergencyFX.SetActive(_Show);
	}

	//--------------------------------------
	public void AddHandTuto(Vector3 _Position, TutoHandScript.tutoLocation _Location, TutoHandScript.HandDirection _Direction)
	{
		TutoHandScript mHand;
		// A second call for the same location moves its existing hand instead of taking another
		// from the pool.
		if (!mHands.TryGetValue(_Location, out mHand))
		{
			GameObject oHand = Singleton<PoolManager>.Instance.GetObjectForType("TutoHand", false);
			oHand.transform.SetParent(oBubbleHolder, false);
			mHand = oHand.GetComponent<TutoHandScript>();
			mHands.Add(_Location, mHand);
		}
		mHand.PushTutoHand(_Position, _Location, _Direction);
	}

	//--------------------------------------
	public void RemoveHandTuto(TutoHandScript.tutoLocation _Location)
	{
		TutoHandScript mHand;
		if (mHands.TryGetValue(_Location, out mHand))
		{
			mHand.DestroyObject();
			// The entry is dropped so the next AddHandTuto for this location takes a new hand.
			mHands.Remove(_Location);
		}
	}

	//--------------------------------------
	public void RemoveAllHandTuto()
	{
		foreach (TutoHandScript mHand in mHands.Values)
		{
			mHand.DestroyObject();
		}
		// Cleared after the loop, since removing entries while enumerating Values would throw.
		mHands.Clear();

		// the elevator shows its hand again when it is still waited for
		Singleton<ElevatorBehavior>.Instance.RemoveHandTuto();
	}

	//--------------------------------------
	public void OnClick_Options()
	{
		Singleton<AudioManager>.Instance.Play(AudioID_Global.ui_pl_clic);
		Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.OptionPopup);
	}
}
