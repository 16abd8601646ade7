using System;
using System.IO;
using System.Reflection;
using Define;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

// Each test stands alone: the stand-in's world reset, the project's Singleton<T> instances set back to null
// (as Unity's reload does), and the game started on its title through the example's scenes.
public abstract class Play
{
	protected readonly Scenes game;
	protected readonly StringWriter heard = new StringWriter();		// what the game printed: the stand-in's audio lines among it
	protected readonly StringWriter errors = new StringWriter();		// what the stand-in reported as errors

	protected Play() {
		Console.SetOut( heard );
		Console.SetError( errors );
		Host.Reset();
		foreach( Type t in new[] { typeof(FadeManager), typeof(PauseManager), typeof(SoundPlayer) } ) {
			// The private static field must keep the name obj. Otherwise GetField gives null and
			// every test fails here.
			typeof(Singleton<>).MakeGenericType( t ).GetField( "obj", BindingFlags.NonPublic | BindingFlags.Static ).SetValue( null, null );
		}
		game = new Scenes();
		// One frame runs so the title's objects have started before a test acts.
		Run( "1" );
	}

	protected void Run( string line ) => game.Step( line );

	/// <summary>
	/// Checks done before each frame, so it runs none if done is already true. 2400 frames is 40
	/// seconds at 60 a frame-second.
	/// </summary>
	protected void RunUntil( Func<bool> done, string input = "", int max = 2400 ) {
		for( int i = 0; !done(); i++ ) {
			Assert.True( i < max, "not reached in " + max + " frames" );
			Run( "1 " + input );
		}
	}

	protected static GameController Ctrl => CommonScript.GetGameController();
	protected static eGAMECTL_SCENE Now => Ctrl.GetNowScene();
	protected static string Scene => SceneManager.GetActiveScene().name;
	protected static AudioSource Music => CommonScript.GetBGMController().GetComponent<AudioSource>();
	protected static bool Fading => Singleton<FadeManager>.instance.GetFadingState();
	protected static bool Shade => Singleton<PauseManager>.instance.GetShadeState();
	/// <summary>
	/// Throws when nothing has the tag.
	/// </summary>
	protected static GameObject Tagged( string tag ) => GameObject.FindGameObjectsWithTag( tag )[0];
	protected static Player Player => CommonScript.GetPlayerObject()[0].GetComponent<Player>();
	protected static PauseMenu Menu => Tagged( "PauseMenu" ).GetComponent<PauseMenu>();

	/// <summary>
	/// Searches direct children only, and gives null when none has the name.
	/// </summary>
	protected static GameObject Child( GameObject parent, string name ) {
		foreach( Transform child in parent.transform ) {
			if( child.name == name ) {
				return child.gameObject;
			}
		}
		return null;
	}

	// Shot on the title; back once stage1 has started
	protected void NewGame() {
		Run( "1 Shot" );
		RunUntil( () => Now == eGAMECTL_SCENE.STAGE );
	}

	// a new game with acerolas of the stage, the boss shot down, and the result's first frame run
	protected void BeatBoss( int acerolas = 0 ) {
		NewGame();
		Ctrl.AddAcerolaNum( acerolas );
		GameObject boss = Tagged( "Boss" );
		// The boss is taken before the loop, so !boss turns true once Unity's destroyed-object
		// check counts it gone.
		RunUntil( () => !boss, "Shot" );
		RunUntil( () => Now == eGAMECTL_SCENE.RESULT );
		Run( "1" );
	}

	// a new game until the boss's bullets have taken the player's HP, and the continue's first frame run
	protected void ToContinue() {
		NewGame();
		RunUntil( () => Now == eGAMECTL_SCENE.CONTINUE );
		Run( "1" );
	}
}
