/*
 * Randomizes the default Animation clip once on Awake by picking a playback speed between
 * m_MinSpeed and m_MaxSpeed and, optionally, a start time within the clip.
 */
using UnityEngine;

public class AnimationRandomStart : MonoBehaviour {

  public float      m_MinSpeed          = 1.0f;
  public float      m_MaxSpeed          = 1.0f;
 public bool       m_RandomFrameStart  = true;

  void Awake()
  {
    float     nSeconds    = Random.Range( 0.00f, GetComponent<Animation>().clip.length );
    float     nSpeed      = Random.Range( m_MinSpeed, m_MaxSpeed );

    // The AnimationState is looked up by the default clip's name, so only that clip is changed.
    GetComponent<Animation>()[ GetComponent<Animation>().clip.name ].speed  = nSpeed;

    if( m_RandomFrameStart )
      GetComponent<Animation>()[ GetComponent<Animation>().clip.name ].time   = nSeconds;
  }
}
