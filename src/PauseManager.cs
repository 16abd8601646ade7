/*
 * Routes pause, shade, menu and result requests through one singleton to the scene objects that
 * carry them out. Pause and shade calls go through Setup, which fetches the PauseController once,
 * and are then forwarded to it. Menu and result calls instead search the scene by tag on every
 * call and set the state of the first object found, doing nothing when none exists.
 */
using UnityEngine;

public class PauseManager : Singleton<PauseManager> 
{
	//ポーズのステータスを返すだけのスクリプトをくっつけます
	private PauseController PauseCtrl = null;
	
	public PauseManager () 
	{
	}
	
	/// <summary>
	/// Fetches the controller only while the field is null, so repeated calls cost one comparison;
	/// every pause and shade method calls this before touching PauseCtrl.
	/// </summary>
	void Setup()
	{
		if(PauseCtrl == null)
		{
			PauseCtrl = CommonScript.GetPauseController();
		}
	}
	
	public void onPause()
	{
		Setup();
		PauseCtrl.Pause();
	}
	
	public void onResume()
	{
		Setup();
		PauseCtrl.Resume();
	}
	
	public bool GetPauseState()
	{
		Setup();
		return PauseCtrl.GetPauseState();
	}

    public void EnableShade()
    {
        Setup();
        PauseCtrl.EnableShade();
    }

    public void DisableShade()
    {
        Setup();
        PauseCtrl.DisableShade();
    }

    public bool GetShadeState()
    {
        Setup();
        return PauseCtrl.GetShadeState();
    }

	/// <summary>
	/// Only the first tagged object is changed. The other open and close methods repeat this
	/// search, each with its own tag or target state.
	/// </summary>
	public void OpenContinueMenu()
	{
		GameObject[] l_Obj = GameObject.FindGameObjectsWithTag("PauseMenu");
		
		if( l_Obj.Length > 0 )
		{
			//メンバーに直接参照を持たせると、
			//ロードの際、見つからなくてエラーが発生してしまう。
			//FindGameObjectはそこそこ遅い関数なので、
			//顕著に処理が重い時は直接参照を持たせてもいいかも

            l_Obj[0].GetComponent<PauseMenu>().SetPauseMenuState(PauseMenu.ePAUSE_MENU_STATE.CONTINUE);
		}
	}
	
	public void OpenRegistMenu()
	{
		GameObject[] l_Obj = GameObject.FindGameObjectsWithTag("PauseMenu");
		
		if( l_Obj.Length > 0 )
		{
			//メンバーに直接参照を持たせると、
			//ロードの際、見つからなくてエラーが発生してしまう。
			//FindGameObjectはそこそこ遅い関数なので、
			//顕著に処理が重い時は直接参照を持たせてもいいかも
			
			l_Obj[0].GetComponent<PauseMenu>().SetPauseMenuState(PauseMenu.ePAUSE_MENU_STATE.REGISTER);
		}
	}

    public void OpenResult()
    {
        // Searches for the Result tag rather than PauseMenu, so the result screen is driven
        // separately from the pause menu.
        GameObject[] l_Obj = GameObject.FindGameObjectsWithTag("Result");

        if (l_Obj.Length > 0)
        {
            //メンバーに直接参照を持たせると、
            //ロードの際、見つからなくてエラーが発生してしまう。
            //FindGameObjectはそこそこ遅い関数なので、
            //顕著に処理が重い時は直接参照を持たせてもいいかも
			
			l_Obj[0].GetComponent<Result>().SetResultState(Result.eRESULT_STATE.VIEW);
        }
    }

    public void CloseResult()
    {
        GameObject[] l_Obj = GameObject.FindGameObjectsWithTag("Result");

        if (l_Obj.Length > 0)
        {
            //メンバーに直接参照を持たせると、
            //ロードの際、見つからなくてエラーが発生してしまう。
            //FindGameObjectはそこそこ遅い関数なので、
            //顕著に処理が重い時は直接参照を持たせてもいいかも

			l_Obj[0].GetComponent<Result>().SetResultState(Result.eRESULT_STATE.CLOSE);
        }
    }
	

	
	public void OpenPauseMenu()
	{
		GameObject[] l_Obj = GameObject.FindGameObjectsWithTag("PauseMenu");
		
		if( l_Obj.Length > 0 )
		{
			//メンバーに直接参照を持たせると、
			//ロードの際、見つからなくてエラーが発生してしまう。
			//FindGameObjectはそこそこ遅い関数なので、
			//顕著に処理が重い時は直接参照を持たせてもいいかも
			
			l_Obj[0].GetComponent<PauseMenu>().SetPauseMenuState(PauseMenu.ePAUSE_MENU_STATE.PAUSE);
		}
	}
	
	public void CloseMenu()
	{
		GameObject[] l_Obj = GameObject.FindGameObjectsWithTag("PauseMenu");
		
		if( l_Obj.Length > 0 )
		{
			//メンバーに直接参照を持たせると、
			//ロードの際、見つからなくてエラーが発生してしまう。
			//FindGameObjectはそこそこ遅い関数なので、
			//顕著に処理が重い時は直接参照を持たせてもいいかも
			
			l_Obj[0].GetComponent<PauseMenu>().SetPauseMenuState(PauseMenu.ePAUSE_MENU_STATE.CLOSE);
		}
	}
}
