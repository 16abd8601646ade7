/*
 * Keeps one pause controller across scene loads; it sets Time.timeScale for pause and resume and
 * moves a Gauss blur toward on or off each frame.
 */
using UnityEngine;
using Define;

public class PauseController : MonoBehaviour {
	private const float MAX_GAUSS_RESOLUTION = 5.0f;

	[SerializeField] private Gauss gauss;		// ブラー

	private bool pauseFlag 		= false;		// ポーズフラグ
	private bool shadeFlag		= false;
	private float intencity;					// ブラー強度
	private float prevTime;						// 前のフレームでの時間

	void Awake () {
		GameObject[] pauseCtrl = GameObject.FindGameObjectsWithTag( "PauseController" );
		if ( pauseCtrl.Length == 1 ) {
			print( "pausectrl on" );
			DontDestroyOnLoad( transform.gameObject );
		}
		else {
			print( "pausectrl delete" );
			Destroy( gameObject );
		}
	}

	void Start () {
		gauss = GetComponent<Gauss>();
	}

	void Update () {
		// Real time is used because Pause sets timeScale to 0; intensity moves 8 per second, so a
		// full ramp takes 1/8 s, and 0.5 gives Resolution 2 after truncating 2.5.
		var delta = (Time.realtimeSinceStartup - prevTime);

		if(shadeFlag)
		{
			intencity += delta * 8f ;
		}
		else
		{
			intencity -= delta * 8f ;
		}
		
		intencity = Mathf.Clamp01(intencity);
		gauss.Resolution = (int) (intencity * MAX_GAUSS_RESOLUTION);
		
		prevTime = Time.realtimeSinceStartup;
	}

	public void EnableShade() {
		shadeFlag = true;
    }

	public void DisableShade() {
		shadeFlag = false;
	}

	public bool GetShadeState() {
		bool bRet = true;
		// Reports shaded until intensity has actually fallen below 0.01, not as soon as shadeFlag
		// is cleared.
		if( intencity < 0.01 ) {
			bRet = false;
		}
		return bRet;
	}

	// ポーズ開始
	public void Pause() {
		Time.timeScale = 0.0f;
		pauseFlag = true;
	}
	// ポーズ終了
	public void Resume() {
		Time.timeScale = 1.0f;
		pauseFlag = false;
	}
	// ポーズ中か
	public bool GetPauseState() {
		return pauseFlag;
	}
}
