/*
 * Plays whole stages frame by frame through Run and RunUntil, which take a frame count or a
 * condition plus the inputs held. Each test checks the controller, player, boss, pause menu and
 * scene as a stage moves to the result, the continue screen, the name entry or the gameover. The
 * helpers chain these states: ToNameEntry reaches the continue screen, adds a score that ranks and
 * lets the count run out, and Press spaces inputs so each one is taken as a separate press.
 */
using Define;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageTests : Play
{
	/// <summary>
	/// Menu items are looked up as children of the object tagged PauseMenu, and Shown reads their
	/// sprite name, so digits and letters are checked as status_N and alphabet_N.
	/// </summary>
	private static GameObject MenuChild( string name ) => Child( Tagged( "PauseMenu" ), name );

	private static string Shown( string name ) => MenuChild( name ).GetComponent<Image>().sprite.name;

	// the continue count run out with a score that ranks
	private void ToNameEntry( long score ) {
		ToContinue();
		Ctrl.AddScore( score, false );
		// Holding Special makes the continue count run down faster, so the register state comes
		// sooner.
		RunUntil( () => Menu.GetPauseMenuState() == PauseMenu.ePAUSE_MENU_STATE.REGISTER, "Special" );
		Run( "15" );
	}

	// one press, then long enough for the next one to count
	private void Press( string input ) {
		Run( "1 " + input );
		Run( "15" );
	}

	[Fact]
	public void ShotsTakeTheirAttackOffTheBossAndItsEndMakesThePlayerInvincibleAndLeadsToTheResult() {
		NewGame();
		Enemy boss = Tagged( "Boss" ).GetComponent<Enemy>();
		Run( "180" );
		Run( "60 Shot" );
		// After a second of fire the boss is still alive, and its hp has dropped in steps that
		// leave a multiple of 50.
		Assert.InRange( boss.hp, 1, 999 );
		Assert.Equal( 0, boss.hp % 50 );
		RunUntil( () => !boss, "Shot" );
		Assert.True( Player.GetInvincibleState() );
		RunUntil( () => Now == eGAMECTL_SCENE.RESULT );
	}

	[Fact]
	public void StageWithNoPlayerLeftStillEndsInTheResultWhenTheBossFalls() {
		NewGame();
		Run( "60" );
		// With the player object destroyed, one player bullet on a boss at 1 hp ends the stage,
		// and errors must stay empty on the way to the result.
		Object.Destroy( CommonScript.GetPlayerObject()[0] );
		Enemy boss = Tagged( "Boss" ).GetComponent<Enemy>();
		boss.hp = 1;
		Object.Instantiate( game.BulletPlayer, boss.transform.position, Quaternion.Euler( 0, 0, 0 ) );
		RunUntil( () => Now == eGAMECTL_SCENE.RESULT );
		Assert.Equal( "", errors.ToString() );
	}

	[Fact]
	public void ResultAddsTheStageBonusAndAcerolasAndARankingScoreOpensTheNameEntry() {
		BeatBoss( 3 );
		Assert.Contains( "audio: play once SoundClearStage", heard.ToString() );
		Assert.True( Shade );
		Assert.True( Child( Tagged( "Result" ), "ResultText" ).activeSelf );
		// 10300 is the score once the result has added the stage bonus and the three acerolas
		// passed to BeatBoss.
		Assert.Equal( 10300, Ctrl.GetScore() );
		Run( "1" );
		Assert.Equal( PauseMenu.ePAUSE_MENU_STATE.REGISTER, Menu.GetPauseMenuState() );
	}

	[Fact]
	public void ResultWithoutARankingScoreTakesShotOnlyAfterASecondToTheGameover() {
		BeatBoss();
		// Shot held for 30 frames is not yet taken; after 33 more frames, past about a second, the
		// fade to the gameover starts.
		Run( "30 Shot" );
		Assert.False( Fading );
		Run( "33 Shot" );
		Assert.True( Fading );
		RunUntil( () => Scene == "gameover" );
	}

	[Fact]
	public void BossBulletsCostTheUnprotectedPlayerHpUntilTheContinue() {
		NewGame();
		Run( "175" );
		Assert.Equal( 5, Ctrl.GetPlayerHp() );
		RunUntil( () => Ctrl.GetPlayerHp() == 4 );
		RunUntil( () => Now == eGAMECTL_SCENE.CONTINUE );
		Assert.Equal( 0, Ctrl.GetPlayerHp() );
		Assert.Equal( PauseMenu.ePAUSE_MENU_STATE.CONTINUE, Menu.GetPauseMenuState() );
	}

	[Fact]
	public void ContinueWithACreditPutsThePlayerBackWithItsStatusAndMusic() {
		ToContinue();
		Assert.Equal( 0f, Time.timeScale );
		Assert.True( Shade );
		// The count starts at 9 with two credits shown, and continuing uses one credit, leaving 1.
		Assert.Equal( "status_9", Shown( "ContinueNum" ) );
		Assert.Equal( "status_2", Shown( "ContinueCreditNum" ) );
		Ctrl.SubPlayerMp( 1000 );
		Player.transform.position = new Vector3( 1f, 1f );
		Run( "1 Shot" );
		RunUntil( () => Now == eGAMECTL_SCENE.STAGE );
		Assert.Equal( 1, Ctrl.GetCreditNum() );
		Assert.Equal( 5, Ctrl.GetPlayerHp() );
		// MP is back at 6000 after 1000 was taken, and the player returns to y = -3 as invincible.
		Assert.Equal( 6000, Ctrl.GetPlayerMp() );
		Assert.Equal( -3f, Player.transform.position.y );
		Assert.True( Player.GetInvincibleState() );
		Assert.Equal( "cirrus", Music.clip.name );
		Assert.Equal( 1f, Time.timeScale );
	}

	[Fact]
	public void ContinueCountRunsDownFasterWithSpecial() {
		ToContinue();
		Run( "60 Special" );
		Assert.Equal( "status_7", Shown( "ContinueNum" ) );
	}

	[Fact]
	public void ContinueRefusesShotWithNoCreditLeft() {
		NewGame();
		Ctrl.SetCreditNum( 0 );
		RunUntil( () => Now == eGAMECTL_SCENE.CONTINUE );
		Run( "1" );
		// With no credit, the ContinueOk item stays hidden and Shot leaves both the scene and the
		// menu on the continue state.
		Assert.False( MenuChild( "ContinueOk" ).activeSelf );
		Run( "30 Shot" );
		Assert.Equal( eGAMECTL_SCENE.CONTINUE, Now );
		Assert.Equal( PauseMenu.ePAUSE_MENU_STATE.CONTINUE, Menu.GetPauseMenuState() );
	}

	[Fact]
	public void ContinueCountRunningOutWithoutARankingScoreGoesToTheGameover() {
		ToContinue();
		RunUntil( () => Fading, "Special" );
		RunUntil( () => Scene == "gameover" );
	}

	[Fact]
	public void NameEntryTakesThreeLettersAndPutsTheNameAndScoreInTheRanking() {
		ToNameEntry( 25000 );
		Assert.True( MenuChild( "RegisterChar1" ).activeSelf );
		// Vertical=-1 moves the first letter from A to B and Shot fixes it; Vertical=1 moves the
		// second letter from A round to '.', and the third is left at A, giving "B.A".
		Press( "Vertical=-1" );
		Press( "Shot" );
		Press( "Vertical=1" );
		Press( "Shot" );
		Press( "Shot" );
		Assert.Equal( "alphabet_0", Shown( "RegisterChar3" ) );
		Press( "Shot" );
		Assert.Equal( "B.A", Ctrl.GetRankingName( 9 ) );
		Assert.Equal( 25000, Ctrl.GetRankingScore( 9 ) );
		RunUntil( () => Scene == "gameover" );
	}

	[Fact]
	public void NameEntryWrapsPastDotAndAAndSpecialGoesBackButNotBeforeTheFirst() {
		ToNameEntry( 25000 );
		// Special on the first letter does nothing. '.' comes from A by Vertical=1; the second
		// letter goes '.', then A, then B; Special steps back to it, Vertical=-1 makes it C, and
		// the third stays A, giving ".CA".
		Press( "Special" );
		Press( "Vertical=1" );
		Press( "Shot" );
		Press( "Vertical=1" );
		Press( "Vertical=-1" );
		Press( "Vertical=-1" );
		Press( "Shot" );
		Press( "Special" );
		Press( "Vertical=-1" );
		Press( "Shot" );
		Press( "Shot" );
		Press( "Shot" );
		Assert.Equal( ".CA", Ctrl.GetRankingName( 9 ) );
	}
}
