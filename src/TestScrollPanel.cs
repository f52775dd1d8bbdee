/*
 * Labels a list entry with a scene ID's name and, when clicked, passes that ID to the window given
 * by SetupPanel, which must run before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestScrollPanel : MonoBehaviour {

  public Text     m_NameLabel;
  DRAVATRO_Window.SceneID.ID   m_SceneID;
  TestSelectorWindow      m_Window;

  void Start()
  {
    m_NameLabel.text  = m_SceneID.ToString();
  }

  public void SetupPanel( DRAVATRO_Window.SceneID.ID _scene, TestSelectorWindow _window )
  {
    m_Window  = _window;
    m_SceneID = _scene;
  }


  public void OnClick_GO()
  {
    m_Window.OnSelectScene( m_SceneID );
  }

}
