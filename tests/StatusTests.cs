/*
 * Calls the controller's status methods and the static CommonScript helpers directly and checks
 * their results. These cover the ten-place ranking, the hp, mp and score limits, acerola counts
 * and stage music, the debug time scale and invincibility keys, and camera shake. The rest checks
 * the play area bounds and the aim, letter, sprite and stage bonus conversions. The ranking tests
 * start from a ranking with CHE first, where a score of 20000 is the least.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StatusTests : Play
{
	[Fact]
	public void RankingTakesAHigherScoreAboveTheFirstLowerOne() {
		// 55000 lands between SHI and KUK, so NEW takes sixth, the entries below move down one,
		// and F.F ends tenth at 20000.
		Ctrl.SetRanking( "NEW", 55000 );
		Assert.Equal( "SHI", Ctrl.GetRankingName( 5 ) );
		Assert.Equal( "NEW", Ctrl.GetRankingName( 6 ) );
		Assert.Equal( 55000, Ctrl.GetRankingScore( 6 ) );
		Assert.Equal( "KUK", Ctrl.GetRankingName( 7 ) );
		Assert.Equal( "F.F", Ctrl.GetRankingName( 10 ) );
		Assert.Equal( 20000, Ctrl.GetRankingLeastScore() );
	}

	[Fact]
	public void RankingInsertsAtTheTopAndTheEndButNotAnEqualScore() {
		Ctrl.SetRanking( "TOP", 100001 );
		Assert.Equal( "TOP", Ctrl.GetRankingName( 1 ) );
		Assert.Equal( "CHE", Ctrl.GetRankingName( 2 ) );
		// A score equal to the least one does not enter, but 20001 beats it and takes tenth place.
		Ctrl.SetRanking( "EQU", 20000 );
		Assert.Equal( "F.F", Ctrl.GetRankingName( 10 ) );
		Ctrl.SetRanking( "END", 20001 );
		Assert.Equal( "END", Ctrl.GetRankingName( 10 ) );
		Assert.Equal( 20001, Ctrl.GetRankingLeastScore() );
	}

	[Fact]
	public void PlayerStatusKeepsHpAndMpInBoundsAndScalesScoreByHp() {
		// Hp is capped at 5 and floored at 0; mp reaches 9000 after adding 5000 and is floored at
		// 0 after subtracting 10000.
		Ctrl.AddPlayerHp( 3 );
		Assert.Equal( 5, Ctrl.GetPlayerHp() );
		Ctrl.SubPlayerHp( 7 );
		Assert.Equal( 0, Ctrl.GetPlayerHp() );
		Ctrl.AddPlayerMp( 5000 );
		Assert.Equal( 9000, Ctrl.GetPlayerMp() );
		Ctrl.SubPlayerMp( 10000 );
		Assert.Equal( 0, Ctrl.GetPlayerMp() );
		Ctrl.AddPlayerHp( 3 );
		// With hp at 3 of 5, a scaled 1000 adds 1000 * 3 / 5 = 600, and an unscaled 1000 adds the
		// full amount, for 1600.
		Ctrl.AddScore( 1000, true );
		Assert.Equal( 600, Ctrl.GetScore() );
		Ctrl.AddScore( 1000, false );
		Assert.Equal( 1600, Ctrl.GetScore() );
	}

	[Fact]
	public void StageAcerolasAreResetOnANewSceneAndTheBossAreaTurnsTheMusicToAlarm() {
		Ctrl.AddAcerolaNum( 2 );
		// There is no music before a scene starts; NewGame keeps the two acerolas in the total but
		// starts the stage count at 0.
		Assert.Equal( "", Ctrl.NowBGM() );
		NewGame();
		Assert.Equal( 2, Ctrl.GetAcerolaNum() );
		Assert.Equal( 0, Ctrl.GetAcerolaStageNum() );
		Assert.Equal( "cirrus", Ctrl.NowBGM() );
		Ctrl.SetArrivalBossArea();
		Assert.Equal( "alarm", Ctrl.NowBGM() );
	}

	[Fact]
	public void DebugTimescaleStepsAtMostEveryFifthOfASecondWithinOneToTen() {
		// Holding +1 for 12 frames steps the scale from 1 to 2, and 6 more frames are too soon for
		// another step. 600 frames reach the cap of 10, and holding -1 as long reaches the floor
		// of 1.
		Run( "12 debug_timescale=1" );
		Assert.Equal( 2f, Time.timeScale );
		Run( "6 debug_timescale=1" );
		Assert.Equal( 2f, Time.timeScale );
		Run( "600 debug_timescale=1" );
		Assert.Equal( 10f, Time.timeScale );
		Run( "600 debug_timescale=-1" );
		Assert.Equal( 1f, Time.timeScale );
	}

	[Fact]
	public void DebugInvincibleTogglesOncePerPress() {
		NewGame();
		Run( "180" );
		Assert.False( Player.GetInvincibleState() );
		Run( "30 debug_invincible" );
		Assert.True( Player.GetInvincibleState() );
		// A frame without the key releases it, so the next frame with the key counts as a new
		// press.
		Run( "1" );
		Run( "1 debug_invincible" );
		Assert.False( Player.GetInvincibleState() );
	}

	[Fact]
	public void ShakeCameraShakesTheMainCameraForTheTimeThenPutsItBack() {
		Transform cam = Tagged( "MainCamera" ).transform;
		// After 30 frames the camera sits off centre within the 0.5 range; after 61 frames, past
		// the one-second time, it is back at the origin.
		Ctrl.ShakeCamera( 0.5f, 0.5f, 1f );
		Run( "30" );
		Assert.NotEqual( 0f, cam.position.x );
		Assert.InRange( cam.position.x, -0.5f, 0.5f );
		Run( "31" );
		Assert.Equal( 0f, cam.position.x );
		Assert.Equal( 0f, cam.position.y );
	}

	[Fact]
	public void CommonScriptFindsThePlayerByNameAndTheAreaWhereShotsAndHitsCount() {
		// An object tagged Player but named Option is not returned, so the player is found by its
		// name and not by the tag.
		new GameObject( "Option" ) { tag = "Player" };
		Assert.Empty( CommonScript.GetPlayerObject() );
		NewGame();
		Assert.Equal( "Player_thiko", Assert.Single( CommonScript.GetPlayerObject() ).name );
		Vector2[] corners = CommonScript.GetGameAreaEage();
		Assert.Equal( new Vector2( -3f, -5f ), corners[0] );
		Assert.Equal( new Vector2( 3f, 5f ), corners[1] );
		// Shots count for x in -3..3 and y in -2.5..5, and enemy hits count for x in -3..3 and y
		// in -5..4.5, edges included.
		Assert.True( CommonScript.CheckShot( new Vector3( -3f, -2.5f ) ) && CommonScript.CheckShot( new Vector3( 3f, 5f ) ) );
		Assert.False( CommonScript.CheckShot( new Vector3( 0f, -2.51f ) ) );
		Assert.False( CommonScript.CheckShot( new Vector3( 0f, 5.01f ) ) );
		Assert.False( CommonScript.CheckShot( new Vector3( -3.01f, 0f ) ) || CommonScript.CheckShot( new Vector3( 3.01f, 0f ) ) );
		Assert.True( CommonScript.CheckEnemyHit( new Vector3( -3f, 4.5f ) ) && CommonScript.CheckEnemyHit( new Vector3( 3f, -5f ) ) );
		Assert.False( CommonScript.CheckEnemyHit( new Vector3( 0f, 4.51f ) ) );
		Assert.False( CommonScript.CheckEnemyHit( new Vector3( 0f, -5.01f ) ) );
		Assert.False( CommonScript.CheckEnemyHit( new Vector3( -3.01f, 0f ) ) || CommonScript.CheckEnemyHit( new Vector3( 3.01f, 0f ) ) );
	}

	[Fact]
	public void CommonScriptAimsLooksAtAndConvertsLettersSpritesAndStageBonuses() {
		// From (1,1) to (4,5) the direction is (3,4) with length 5, so at speed 5 it is (3,4);
		// turned by 90 degrees it becomes (-4,3).
		Vector2 v = CommonScript.GetSearchVelocity( new Vector3( 1f, 1f ), new Vector3( 4f, 5f ), 5f, 90f );
		Assert.Equal( -4f, v.x, 3 );
		Assert.Equal( 3f, v.y, 3 );
		GameObject self = new GameObject( "Self" );
		GameObject target = new GameObject( "Target" );
		target.transform.position = new Vector3( 0f, 2f );
		CommonScript.LookAt2D( self, target );
		// A target straight above the object gives a z rotation of -90.
		Assert.Equal( -90f, self.transform.rotation.eulerAngles.z, 3 );
		// A..Z map to 0..25 and '.' maps to 26, in both directions.
		Assert.Equal( new[] { 0, 25, 26 }, new[] { CommonScript.ConvertCharToNo( 'A' ), CommonScript.ConvertCharToNo( 'Z' ), CommonScript.ConvertCharToNo( '.' ) } );
		Assert.Equal( "AZ.", new string( new[] { CommonScript.ConvertNoToChar( 0 ), CommonScript.ConvertNoToChar( 25 ), CommonScript.ConvertNoToChar( 26 ) } ) );
		Assert.Equal( "alphabet_27", CommonScript.GetSpriteAlphabet( 27 ).name );
		Assert.Equal( "status_10", CommonScript.GetSpriteNumber( 10 ).name );
		// The stage bonus is 0 at 0, 10000 at 1, 50000 at 5, 100000 at 6 and 0 again at 7.
		Assert.Equal( new long[] { 0, 10000, 50000, 100000, 0 }, new[] { 0, 1, 5, 6, 7 }.Select( CommonScript.GetResultStageBonusPoint ) );
	}
}
