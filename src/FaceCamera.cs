/*
 * When LookAtCamera is called, copies m_Camera's rotation onto every listed object, or onto this
 * object if the list is empty.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour {
// ########## GAMEOBJECTS ########## \\
public Camera   m_Camera;
public GameObject   []m_GameObjects;

  public void LookAtCamera()
  {
    if( m_GameObjects.Length > 0 )
    {
      foreach( var item in m_GameObjects )
        item.transform.rotation = m_Camera.transform.rotation;
    }
    else
    {
      transform.rotation = m_Camera.transform.rotation;
    }
  }

}
