/*
 * Plays the player footstep sound at this object's cached transform when PlayFootStep runs.
 */
using UnityEngine;

using RenneVan;

public class FootstepDetector : MonoBehaviour {

	Transform		_transform;

	void Awake()
	{
		_transform			= transform;
	}

	void PlayFootStep()
	{
		Singleton<AudioManager>.Instance.Play( AudioID_Global.ch_pl_footsteps, _transform );
	}
}
