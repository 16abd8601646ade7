using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Unity's part, since its scene files are not written: names the user layers, makes the prefabs once,
// makes each scene's objects when that scene is loaded, loads the title, and runs frames with the input held.
// The program and the tests both run the game through it.
public class Scenes {

	public const int LAYER_PLAYER = 8;
	public const int LAYER_ENEMY = 9;
	public const int LAYER_BULLET_PLAYER = 10;
	public const int LAYER_BULLET_ENEMY = 11;

	private static readonly string[] PAUSE_MENU_CHILDREN = {
		"PauseText", "PauseButtonContinue", "PauseButtonEnd", "PauseReally", "PauseButtonYes", "PauseButtonNo",
		"ContinueText", "ContinueOk", "ContinueNo", "ContinueCredit", "ContinueCreditNum", "ContinueNum",
		"RegisterChar1", "RegisterChar2", "RegisterChar3", "RegisterChar4"
	};
	private static readonly string[] PAUSE_MENU_BUTTONS = { "PauseButtonContinue", "PauseButtonEnd", "PauseButtonYes", "PauseButtonNo" };

	public GameObject LoadingDog;
	public GameObject LoadingText;
	public GameObject BulletPlayer;		// Bullet_thiko_normal
	public GameObject BulletEnemy;		// Bullet_enemy_normal
	public GameObject BossEmitter;		// BltCtl_EnemySearch, firing BulletEnemy

	public Scenes() {
		Host.NameLayer( LAYER_PLAYER, "Player" );
		Host.NameLayer( LAYER_ENEMY, "Enemy" );
		Host.NameLayer( LAYER_BULLET_PLAYER, "BulletPlayer" );
		Host.NameLayer( LAYER_BULLET_ENEMY, "BulletEnemy" );

		LoadingDog = Prefab( "LoadingDog", 0 );
		LoadingDog.AddComponent<SpriteRenderer>();
		LoadingText = Prefab( "LoadingText", 0 );
		LoadingText.AddComponent<SpriteRenderer>();
		BulletPlayer = Prefab( "Bullet_thiko_normal", LAYER_BULLET_PLAYER );
		Body( BulletPlayer, 0.2f );
		BulletPlayer.AddComponent<Bullet_thiko_normal>();
		BulletEnemy = Prefab( "Bullet_enemy_normal", LAYER_BULLET_ENEMY );
		Body( BulletEnemy, 0.2f );
		BulletEnemy.AddComponent<Bullet_enemy_normal>();
		BossEmitter = Prefab( "BltCtl_EnemySearch", 0 );
		BossEmitter.AddComponent<BltCtl_EnemySearch>().Bullet = BulletEnemy;

		SceneManager.sceneLoaded += Build;
		SceneManager.LoadScene( "title" );
	}

	// a prefab: kept inactive, so that it gets no messages and no tag look-up finds it, and kept across scenes, as an asset is
	public static GameObject Prefab( string name, int layer ) {
		GameObject prefab = new GameObject( name ) { layer = layer };
		prefab.SetActive( false );
		UnityEngine.Object.DontDestroyOnLoad( prefab );
		return prefab;
	}

	// what moves and touches: a Rigidbody2D and a square BoxCollider2D
	public static void Body( GameObject obj, float size ) {
		obj.AddComponent<Rigidbody2D>();
		obj.AddComponent<BoxCollider2D>().size = new Vector2( size, size );
	}

	private static GameObject Make( string name, string tag, float x, float y ) {
		GameObject obj = new GameObject( name ) { tag = tag };
		obj.transform.position = new Vector3( x, y );
		return obj;
	}

	private static GameObject Child( GameObject parent, string name ) {
		GameObject child = new GameObject( name );
		child.AddComponent<Image>();
		child.transform.SetParent( parent.transform );
		child.SetActive( false );
		return child;
	}

	private void Build( Scene scene, LoadSceneMode mode ) {
		Debug.Log( "scene: " + scene.name );
		Make( "Main Camera", "MainCamera", 0f, 0f );
		new GameObject( "EventSystem" ).AddComponent<EventSystem>();
		switch( scene.name ) {
		case "title":
			BuildTitle();
			break;
		case "stage1":
			BuildStage1();
			break;
		case "gameover":
			new GameObject( "GameOver" ).AddComponent<GameOver>();
			break;
		}
	}

	private void BuildTitle() {
		Make( "GameController", "GameController", 0f, 0f ).AddComponent<GameController>();

		GameObject fade = Make( "FadeController", "FadeController", 0f, 0f );
		fade.AddComponent<SpriteRenderer>().color = new Color( 0f, 0f, 0f, 0f );
		FadeController fadeCtrl = fade.AddComponent<FadeController>();
		fadeCtrl.LoadingDog = LoadingDog;
		fadeCtrl.LoadingText = LoadingText;

		GameObject pause = Make( "PauseController", "PauseController", 0f, 0f );
		pause.AddComponent<Gauss>();
		pause.AddComponent<PauseController>();

		GameObject bgm = Make( "BGMController", "BGMController", 0f, 0f );
		bgm.AddComponent<AudioSource>();
		bgm.AddComponent<BGMController>();
	}

	// MoveArea from (-3,-5) to (3,5); the player below, the boss above it in the part where it may shoot and be hit
	private void BuildStage1() {
		GameObject moveArea = Make( "MoveArea", "MoveArea", 0f, 0f );
		moveArea.AddComponent<BoxCollider2D>().size = new Vector2( 6f, 10f );
		moveArea.AddComponent<MoveArea>();

		GameObject destroyArea = Make( "DestroyArea", "Untagged", 0f, 0f );
		destroyArea.AddComponent<BoxCollider2D>().size = new Vector2( 8f, 12f );
		destroyArea.AddComponent<DestroyArea>();

		GameObject player = Make( "Player_thiko", "Player", 0f, -3f );
		player.layer = LAYER_PLAYER;
		Body( player, 0.5f );
		player.AddComponent<Player>().Bullet = BulletPlayer;

		GameObject boss = Make( "Boss", "Boss", 0f, 3f );
		boss.layer = LAYER_ENEMY;
		boss.AddComponent<BoxCollider2D>();
		Enemy enemy = boss.AddComponent<Enemy>();
		enemy.hp = 1000;
		enemy.Bullet = BossEmitter;

		GameObject menu = Make( "PauseMenu", "PauseMenu", 0f, 0f );
		PauseMenu pauseMenu = menu.AddComponent<PauseMenu>();
		UnityAction[] aClick = { pauseMenu.SelectContinue, pauseMenu.SelectTitle, pauseMenu.SelectYes, pauseMenu.SelectNo };
		foreach( string sName in PAUSE_MENU_CHILDREN ) {
			GameObject child = Child( menu, sName );
			int iButton = Array.IndexOf( PAUSE_MENU_BUTTONS, sName );
			if( iButton >= 0 ) {
				child.AddComponent<Button>().onClick.AddListener( aClick[iButton] );
			}
		}

		GameObject result = Make( "Result", "Result", 0f, 0f );
		result.AddComponent<Result>();
		Child( result, "ResultText" );
	}

	// one line of input: "<frames> [Button ...] [Axis=value ...]" holds those buttons and axes for that many frames
	public void Step( string line ) {
		string[] aWord = line.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
		if( aWord.Length == 0 ) {
			return;
		}
		List<string> buttons = new List<string>();
		Dictionary<string, float> axes = new Dictionary<string, float>();
		for( int i = 1; i < aWord.Length; i++ ) {
			string[] pair = aWord[i].Split( '=' );
			if( pair.Length == 2 ) {
				axes[pair[0]] = float.Parse( pair[1], CultureInfo.InvariantCulture );
			} else {
				buttons.Add( aWord[i] );
			}
		}
		Host.SetInput( buttons, axes );
		for( int i = int.Parse( aWord[0] ); i > 0; i-- ) {
			Host.Frame();
		}
	}
}
