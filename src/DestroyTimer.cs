/*
 * Adds frame time each Update and, once it passes mTimeToDestroy, destroys the object or returns
 * it to PoolManager with the timer reset for reuse.
 */
using UnityEngine;

public class DestroyTimer : MonoBehaviour {

  public float      mTimeToDestroy = 1.0f;
  public bool       mToPool = false;

  private float     mTimeDone = 0.0f;

  public void Update()
  {
    mTimeDone += Time.deltaTime;
    if( mTimeDone > mTimeToDestroy )
    {
      if( !mToPool )
        Destroy( gameObject ) ;
      else
        PoolObject();
    }
  }

  private void PoolObject()
  {
    mTimeDone = 0.0f;
    Singleton<PoolManager>.Instance.PoolObject( gameObject );
  }
}
