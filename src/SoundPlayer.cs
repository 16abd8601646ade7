/*
 * Singleton front for sound. The BGM calls pass to the BGMController that CommonScript finds; it
 * is looked up on each call until it is found, then kept. SE calls load a clip from Resources
 * under SE/ and play it once, on a single AudioSource that is made on first use and kept across
 * scenes.
 */
using UnityEngine;

public class SoundPlayer : Singleton<SoundPlayer> {

	private BGMController BGMCtrl = null;
	private AudioSource SESource = null;	// SE用（シーンをまたいで残す）

	private void Setup()
	{
		if( BGMCtrl == null ) {
			BGMCtrl = CommonScript.GetBGMController();
		}
	}

	public void playBGM( string bgmFileName ) {
		Setup();
		BGMCtrl.playBGM( bgmFileName );
	}

	public void pauseBGM() {
		Setup();
		BGMCtrl.pauseBGM();
	}

	public void resumeBGM() {
		Setup();
		BGMCtrl.resumeBGM();
	}

	public void stopBGM() {
		Setup();
		BGMCtrl.stopBGM();
	}

	public void update() {
		Setup();
		BGMCtrl.update();
	}

	public void playSE( string seFileName ) {
		if( SESource == null ) {
			GameObject seObj = new GameObject( "SoundPlayer" );
			SESource = seObj.AddComponent<AudioSource>();
			Object.DontDestroyOnLoad( seObj );
		}

		AudioClip seSound = Resources.Load( "SE/" + seFileName ) as AudioClip;
		if( seSound != null ) {
			SESource.PlayOneShot( seSound );
		}
		else {
			Debug.LogWarning( "SE SE/" + seFileName + " is not found." );
		}
	}
}
