/*
 * Singleton lazily creates one shared instance per type argument on first access. FadeManager uses
 * it to pass load and fade calls to the FadeController found by tag, caching that reference once
 * found.
 */
using UnityEngine;

public class Singleton<T> where T : class ,new() {
	private static T obj;
	
	public static T instance {
		get {
			// Creation happens on the first read of instance, and each closed type such as
			// Singleton<FadeManager> keeps its own obj.
			if( obj == null ) {
				obj = new T();
			}
			return obj;
		}
	}
}

public class FadeManager : Singleton<FadeManager> {

	public Color fadeColor = Color.black;

	private float fadeAlpha = 0;
	private bool isFading = false;
	private FadeController FadeCtrl = null;
	
	private void Setup()
	{
		// The lookup is retried on every call until it succeeds, then the cached controller is
		// reused.
		if( FadeCtrl == null ) {
			FadeCtrl = CommonScript.GetFadeController();
		}
	}
	
	public bool LoadLevel( string scene, float interval ) {
		Setup();
		return FadeCtrl.LoadLevel( scene, interval );
	}

	public void FadeOut( float interval ) {
		Setup();
		FadeCtrl.FadeOut( interval );
	}

	public void FadeIn( float interval ) {
		Setup();
		FadeCtrl.FadeIn( interval );
	}


	public bool GetFadingState() {
		Setup();
		return( FadeCtrl.GetFadingState() );
	}
}
