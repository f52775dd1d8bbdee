/*
 * Tells HospitalManager the heal animation is done, mDuration seconds after Play.
 */
using UnityEngine;

public class fxSuccessController : MonoBehaviour
{
	public float mDuration = 2f;

	public void Play()
	{
		Invoke("PlayDone", mDuration);
	}

	void PlayDone()
	{
		HospitalManager.Instance.HealAnimDone();
	}
}
