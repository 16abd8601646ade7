/*
 * Keeps one fade overlay alive across scene loads. Coroutines compute an alpha into fadeAlpha, and
 * Update copies it onto the SpriteRenderer while isFading is set. Time is measured with
 * realtimeSinceStartup, so fades keep moving while Time.timeScale is 0. TransScene fades to
 * opaque, waits for the PauseManager shade to clear, shows loading objects, loads the scene
 * asynchronously with activation held back, then fades back in.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using Define;

public class FadeController : MonoBehaviour {
	private const float  SCENE_CHANGE_MIN_TIME = 3f; // シーン移行最低時間
	public GameObject LoadingDog;		// なんかめっちゃ回ってる犬
	public GameObject LoadingText;	// 読み込み中のテキスト
	public Color fadeColor = Color.black;	//フェードの色
	private float fadeAlpha ;	//透明度
	private bool isFading;		// フェード中か？
	private AsyncOperation async;	// 非同期シーン遷移
	private float deltaTime;		// ゲーム内での1フレームの時間
	private float prevTime;			// 前のフレームでの時間

	void Awake () {
		GameObject[] fadeCtrl = GameObject.FindGameObjectsWithTag( "FadeController" );
		if ( fadeCtrl.Length == 1 ) {
			print( "fadectrl on" );
			DontDestroyOnLoad( transform.gameObject );
		}
		else {
			print( "fadectrl delete" );
			Destroy( gameObject );
		}
	}
	void Start () {
	}

	void Update () {
		// On the first frame prevTime is still 0, so deltaTime equals the whole time since
		// startup.
		deltaTime = Time.realtimeSinceStartup - prevTime;
		prevTime = Time.realtimeSinceStartup;

		//フェード中なら
		if( isFading ){
			// 色と透明度を更新して白テクスチャを描画
			Color color = GetComponent<SpriteRenderer>().color;
			color.a = fadeAlpha ;
			GetComponent<SpriteRenderer>().color = color ;
		}
	}

	// シーン移行
	public bool LoadLevel( string scene , float interval ){
		bool bRet = false;

		// Fade処理を実行していなければ
		if( !isFading ){
			print( "LoadLevel " + scene );
			// コルーチンを実行
			StartCoroutine( TransScene( scene, interval ) );
			bRet = true;
		}
		return bRet;
	}

	public bool GetFadingState() {
		return isFading;
	}

	// シーン移行なしのフェード
	public void FadeOut( float interval ){
		StartCoroutine( Fade( 0f, 1f, interval ) );
	}

	public void FadeIn( float interval ){
		StartCoroutine( Fade( 1f, 0f, interval ) );
	}

	private IEnumerator Fade( float fromAlpha, float toAlpha, float interval ){
		isFading = true;
		float time = 0;
		// With interval 1 at 60 frames per second, alpha changes by about 0.017 per frame until
		// accumulated real time passes 1 second.
		while( time <= interval ){
			fadeAlpha = Mathf.Lerp(fromAlpha,toAlpha,time/interval);
			time += deltaTime;
			yield return 0;
		}
		isFading = false;
	}

	private IEnumerator TransScene( string scene, float interval ){
		// だんだん画面を黒くする
		isFading = true;
		float time = 0;
		while( time <= interval ){
			// 黒テクスチャのα値を0→1へ
			fadeAlpha = Mathf.Lerp(0f,1f,time/interval);
			time += deltaTime;
			yield return 0;
		}
		Singleton<PauseManager>.instance.DisableShade();
		while( Singleton<PauseManager>.instance.GetShadeState() == true ) {
			yield return 0;
		}
		iTweenPath.paths.Clear();
		// These are spawned into the current scene, so they disappear when the loaded scene
		// replaces it.
		Instantiate( LoadingDog , new Vector2(1.7f,-2.5f) , Quaternion.Euler( 0f,0f,0f ) );
		Instantiate( LoadingText , new Vector2(1.72f,-3.0f) , Quaternion.Euler( 0f,0f,0f ) );
		async = SceneManager.LoadSceneAsync(scene);	// 非同期遷移
		async.allowSceneActivation = false;

		time = 0;
		// With activation held back, progress stops at 0.9, so this waits until loading is ready
		// and at least 3 real seconds have passed; a load ready after 1 second still waits until
		// time exceeds 3.
		while( async.progress < 0.9f || time <= SCENE_CHANGE_MIN_TIME ){
			time += deltaTime;
			yield return 0;
		}

		async.allowSceneActivation = true;
		Singleton<PauseManager>.instance.onResume();

		// 徐々に画面を通常へ
		time = 0;
		while( time <= interval ){
			// 黒テクスチャのα値を1→0へ
			fadeAlpha = Mathf.Lerp(1f,0f,time/interval);
			time += deltaTime;
			yield return 0;
		}
		isFading = false;
	}
}
