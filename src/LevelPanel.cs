/*
 * Switches a level-select entry between four display states.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPanel : MonoBehaviour {

  public Button     m_Button;

  public Image      m_BG;
  public Text       m_Level;
  public Image[]    m_Stars;
  public Image      m_LockIco;

  /// <summary>
  /// Each state method sets every widget, so calling them in any order leaves no state behind from
  /// an earlier call.
  /// </summary>
  public void SetCurrentLevel()
  {
    m_BG.enabled                    = true;
    m_Button.interactable           = true;
    m_Level.enabled                 = true;

    foreach( var item in m_Stars )
      item.enabled                    = false;

    m_LockIco.enabled               = false;
  }


  public void SetLockLevel()
  {
    m_BG.enabled                    = true;
    m_Button.interactable           = false;
    m_Level.enabled                 = false;

    foreach( var item in m_Stars )
      item.enabled                    = false;

    m_LockIco.enabled               = true;
  }

  public void SetUnlockedLevel()
  {
    m_BG.enabled                    = true;
    m_Button.interactable           = true;
    m_Level.enabled                 = true;

    foreach( var item in m_Stars )
      item.enabled                    = true;

    m_LockIco.enabled               = false;
  }

  public void SetDisabledLevel()
  {
    m_BG.enabled                    = false;
    m_Button.interactable           = false;
    m_Level.enabled                 = false;

    foreach( var item in m_Stars )
      item.enabled                    = false;

    m_LockIco.enabled               = false;
  }

}
