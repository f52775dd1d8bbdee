/*
 * Base window for paged minigames. ShowPage activates one GameObject from mPageList, records it in
 * mPage and calls the overridable InitPage hook; NextPage advances by one. ShowComplete turns on
 * the completion display and sets a flag that blocks CloseMinigame and the back action from ending
 * the treatment as failed, and NextPage clears that flag. EndMinigame closes the window and
 * reports success to the gameplay manager. The spawn methods parent pooled effects to this window.
 */
using UnityEngine;
using UnityEngine.UI;
using DRAVATRO_Window;
using RenneVan;

//----------------------------------------------------------------------------------------------
public class MinigameBasePopup : Window
{
	/// <summary>
	/// While true, both closing paths do nothing, so a player cannot abort after passing.
	/// </summary>
	private bool bShowComplete  = false;

	[SerializeField] public GameObject m_Complete;
	[SerializeField] public GameObject[] mPageList;
	[SerializeField] public int 				mPage;
    [HideInInspector] public float mCompleteFxShow = 2.9f;

    //--------------------------------------
	protected override void Start 
	( )
	{
        base.Start();

        Singleton<AudioManager>.Instance.Play(AudioID_Global.ui_pl_mg_poppup_in);

	}
    
    //--------------------------------------
	void SetupPopup
	( )
	{
		ShowPage(0);
	}

    //--------------------------------------
	public void ShowPage
	(
		int		mPageShown
	)
	{
		// Every page is hidden before the chosen one is shown. An index outside mPageList throws.
		foreach( GameObject _page in mPageList)
		{
			_page.SetActive(false);
        }

		mPageList[mPageShown].SetActive(true);
        mPage =mPageShown;

		InitPage();
    }

    /// <summary>
    /// Runs after every page switch, so subclasses can set up the page that was just activated.
    /// </summary>
    public virtual void InitPage()
    {
        
    }


    //--------------------------------------
    public void CloseMinigame()
    {
        // para que no se puedan cerrar si la ANIMACION de la medalla está en marcha!!! (ya ha superado el minijuego)
        if ( !bShowComplete )
        {
            Singleton<AudioManager>.Instance.Play(AudioID_Global.ui_pl_mg_poppup_out);
            CloseWindow(false);

            Singleton<AudioManager>.Instance.Play(AudioID_Global.ui_pl_clic);

            // The treatment ends with false, which marks the minigame as not passed.
            Singleton<GameplayManager>.Instance.EndTreatment(false);
        }
    }

    public override void OnBackAddedInstruction()
    {
        // not while the medal shows, as CloseMinigame
        if ( bShowComplete )
            return;
        base.OnBackAddedInstruction();
        Singleton<AudioManager>.Instance.Play(AudioID_Global.ui_pl_mg_poppup_out);
        Singleton<GameplayManager>.Instance.EndTreatment(false);
    }
    //--------------------------------------
    public void EndMinigame()
	{
		Singleton<AudioManager>.Instance.Play(AudioID_Global.ui_pl_mg_poppup_out);
        CloseWindow(false);

        // Minijuego superado
		Singleton<GameplayManager>.Instance.EndTreatment(true);
	}


    //--------------------------------------
    public void ShowComplete()
    {
        bShowComplete = true;
        m_Complete.SetActive(true);
        Singleton<AudioManager>.Instance.Play(AudioID_Global.ui_pl_checkmark);
    }


    //--------------------------------------
    public void NextPage()
    {
        mPage ++;
        // The flag is cleared so the next page can be closed again.
        bShowComplete = false;
        ShowPage(mPage);
    }


    public void SpawnFailedFx(Vector3 _pos)
    {
        GameObject gObj = Singleton<PoolManager>.Instance.GetObjectForType("fxMGFail", false);
        gObj.GetComponent<Animator>().SetTrigger("fxMGFail");
        gObj.transform.position = _pos;
        // Assigning Transform.parent keeps the world position, so the effect stays at the given
        // point while it moves with this window.
        gObj.transform.parent = this.transform;
    }

    public void SpawnWinFx(Vector3 _pos)
    {
        GameObject gObj = Singleton<PoolManager>.Instance.GetObjectForType("fxMGSuccess", false);
        gObj.GetComponent<Animator>().SetTrigger("fxMGSuccess");
        gObj.transform.position = _pos;
        gObj.transform.parent = this.transform;
    }
}
