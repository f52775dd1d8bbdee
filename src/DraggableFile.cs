/*
 * Drives one draggable file in a sorting mini-game. StartDrag and StopDrag bracket a drag, and
 * while it lasts Update moves the file to the mouse each frame and asks _manager to open whichever
 * of three folders is nearest. On release, CheckPosition compares the drop point with the file's
 * randomly chosen destination folder: a match calls CorrectFolder and hides the file, and a miss
 * spawns an effect and snaps the file back. InitFile must run first, since it records the origin
 * that ResetFile and failed drops return to; StartFadeOut runs a separate alpha fade in Update.
 */
using UnityEngine;
using UnityEngine.UI;

using RenneVan;

public class DraggableFile : MonoBehaviour {

  #region Members
    // ########## GAMEOBJECTS ########## \\
  public mgSortingFilesPopup  _manager;
  public RectTransform        mFile;

  public Image        mFile_ico;
  public Image        mFile_img;

  // ########## PRIVATE ########## \\
  private int       mDestination_File; // dossier destination
  private Vector3     mOriginPos;

  // ########## PUBLIC VAR ########## \\
  public Sprite       mIcone_1;
  public Sprite       mIcone_2;
  public Sprite       mIcone_3;
  public Sprite       mFile_actif;
  public Sprite       mFile_inactif;

  // ########## PRIVATE VAR ########## \\
  private bool        bIsDragging = false;
  private bool        bIsFading = false;
  /// <summary>
  /// Compared with |dx| + |dy| in world units, not straight-line distance.
  /// </summary>
  private float       mDistanceAccepted = 1.0f; // distance max en x + y du curseur à un dossier pour valider
  /// <summary>
  /// Full fade length in seconds; the fade divides the time left by it to get alpha.
  /// </summary>
  private float       mTimeFadeOutTODO = 0.5f;
  private float       mTimeFadeOut;

  private float       mAlpha = 1.0f;
  #endregion

  #region Monobehaviour
  private void Update()
  {
    if( !_manager.Done &&
       bIsDragging )
    {
      // suivre la souris
      Vector3   tmp = Camera.main.ScreenToWorldPoint( Input.mousePosition );
      // Keeps the file at its original depth instead of the depth ScreenToWorldPoint returns.
      tmp.z = mOriginPos.z;
      mFile.position = tmp;

      // vérifie si on est sur un dossier
      float     tmpDist = 0.0f;
      // Strict < means a tie keeps the lower folder index.
      float     tmpDistMin = 1000;
      int       tmpID = 0;

      tmpDist = Mathf.Abs( mFile.position.x - _manager.mFolder_1.position.x ) + Mathf.Abs( mFile.position.y - _manager.mFolder_1.position.y );
      if ( (tmpDist < tmpDistMin))
      {
        tmpDistMin = tmpDist;
        tmpID = 1;
      }

      tmpDist = Mathf.Abs( mFile.position.x - _manager.mFolder_2.position.x ) + Mathf.Abs( mFile.position.y - _manager.mFolder_2.position.y );
      if ( (tmpDist < tmpDistMin))
      {
        tmpDistMin = tmpDist;
        tmpID = 2;
      }

      tmpDist = Mathf.Abs( mFile.position.x - _manager.mFolder_3.position.x ) + Mathf.Abs( mFile.position.y - _manager.mFolder_3.position.y );
      if ( (tmpDist < tmpDistMin))
      {
        tmpDistMin = tmpDist;
        tmpID = 3;
      }

      // E.g. a file 0.4 across and 0.3 up from folder 2 scores 0.7, under 1.0, so folder 2 opens;
      // otherwise every folder closes.
      if ( ( tmpDistMin < mDistanceAccepted ) )
      {
        _manager.OpenFolder( tmpID );
      }
      else
      {
        _manager.CloseAllFolder();
      }
    }
    if( bIsFading )
    {
      Color   tmpCol = mFile_img.color;

      mTimeFadeOut -= Time.deltaTime;

      if( mTimeFadeOut < 0.0f )
      {
        bIsFading     = false;
      }

      // Alpha falls linearly: 0.25 s left of 0.5 gives 0.5, and image and icon share it.
      tmpCol.a      = mTimeFadeOut / mTimeFadeOutTODO;
      mFile_img.color       = tmpCol;
      mFile_ico.color = tmpCol;
    }
  }
  #endregion

  #region public functions
  public void InitFile()
  {
    mFile.gameObject.SetActive( true );
    mOriginPos = mFile.position;
    // on génère le dossier de destination
    int       tmpRandom = Random.Range( 0, 100 );
    if( tmpRandom <= 33 )
    {
      mDestination_File = 1;
      mFile_ico.sprite = mIcone_1;
    }
    else if( tmpRandom <= 66 )
    {
      mDestination_File = 2;
      mFile_ico.sprite = mIcone_2;

    }
    else 
    {
      mDestination_File = 3; 
      mFile_ico.sprite = mIcone_3;

    }
  }

  /// <summary>
  /// Like InitFile, but also restores full alpha, clears drag and fade, and returns to the stored
  /// origin instead of recording a new one.
  /// </summary>
  public void ResetFile()
  {
    Color   tmpCol = mFile_img.color;
    tmpCol.a          = 1.0f;
    mFile_img.color   = tmpCol;
    mFile_ico.color   = tmpCol;
    bIsFading         = false;
    bIsDragging       = false;

    mFile.gameObject.SetActive( true );
    mFile.position = mOriginPos;
    // on génère le dossier de destination
    int       tmpRandom = Random.Range( 0, 100 );
    if( tmpRandom <= 33 )
    {
      mDestination_File = 1;
      mFile_ico.sprite = mIcone_1;
    }
    else if( tmpRandom <= 66 )
    {
      mDestination_File = 2;
      mFile_ico.sprite = mIcone_2;

    }
    else 
    {
      mDestination_File = 3; 
      mFile_ico.sprite = mIcone_3;

    }
  }

  /// <summary>
  /// Ends a drag silently, with no folder closing or position check, leaving the file where it is.
  /// </summary>
  public void StopFile()
  {
    if(bIsDragging )
    {
      bIsDragging = false;
      mFile_img.sprite = mFile_inactif;
      mFile.gameObject.SetActive( true );
    }
  }

  public void SetVisible( bool bVisible )
  {
    mFile_img.enabled = bVisible;
    mFile_ico.enabled = bVisible;
  }

  public void StartDrag()
  {
    // Refused while the manager is Done or CanDrag is false, so no sound plays and the file keeps
    // its inactive sprite.
    if ( _manager.Done
        || !_manager.CanDrag )
      return;

    Singleton<AudioManager>.Instance.Play( AudioID_Global.mg07_pl_file_up, null );
    bIsDragging = true;
    // Registers this file with the manager as the one being dragged.
    _manager.mFileDragging = this;
    mFile_img.sprite = mFile_actif;
  }

  public void StartFadeOut()
  {
    bIsFading = true;
    mTimeFadeOut = mTimeFadeOutTODO;

  }

  public void StopDrag()
  {
    if(bIsDragging )
    {
      Singleton<AudioManager>.Instance.Play( AudioID_Global.mg07_pl_file_down, null );
      bIsDragging = false;
      mFile_img.sprite = mFile_inactif;
      _manager.CloseAllFolder();
      CheckPosition();
    }
  }
  #endregion
  #region internal
  private void CheckPosition()
  {
    float   tmpDist = 0.0f;
    // Only the distance to the destination folder matters here.
    switch( mDestination_File )
    {
      case 1:
        tmpDist = Mathf.Abs( mFile.position.x - _manager.mFolder_1.position.x ) + Mathf.Abs( mFile.position.y - _manager.mFolder_1.position.y );
        break;
      case 2:
        tmpDist = Mathf.Abs( mFile.position.x - _manager.mFolder_2.position.x ) + Mathf.Abs( mFile.position.y - _manager.mFolder_2.position.y );

        break;
      case 3:
        tmpDist = Mathf.Abs( mFile.position.x - _manager.mFolder_3.position.x ) + Mathf.Abs( mFile.position.y - _manager.mFolder_3.position.y );

        break;
    }

    if( tmpDist < mDistanceAccepted )
    {
      _manager.CorrectFolder();
      mFile.gameObject.SetActive( false );
    }
    else
    {
      _manager.SpawnFailedFx( mFile.position );
      // A miss returns the file to the origin recorded by InitFile.
      mFile.position = mOriginPos;
    }
  }
  #endregion
}
