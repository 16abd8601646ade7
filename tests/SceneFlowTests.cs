/*
 * Follows the game through its scenes, using the Play base, which starts every test on the title.
 * Each test feeds input lines of frame counts and held buttons, then checks the active scene, the
 * GameController's scene state, the BGM source's clip and playing flag, the fade sprite's alpha,
 * the time scale and the pause menu's children. One frame is 1/60 s, so 590 frames and then 20
 * more put a check on each side of the ten-second mark.
 */
using Define;
using UnityEngine;
using Xunit;

public class SceneFlowTests : Play
{
	[Fact]
	public void StartOpensTheTitleAndKeepsOneOfEachControllerAcrossScenes() {
		Assert.Equal( "title", Scene );
		Assert.Equal( "hald", Music.clip.name );
		Assert.True( Music.isPlaying );
		GameController first = Ctrl;
		// Reaching the title a second time runs BuildTitle again, which makes a new set of
		// controllers. Finding one of each, and the same GameController as before, means the game
		// removed the new copies.
		RunUntil( () => Scene == "ranking" );
		RunUntil( () => Scene == "title" );
		Run( "1" );
		foreach( string tag in new[] { "GameController", "FadeController", "PauseController", "BGMController" } ) {
			Assert.Single( GameObject.FindGameObjectsWithTag( tag ) );
		}
		Assert.Same( first, Ctrl );
	}

	[Fact]
	public void AttractLoopFadesToTheRankingAfterTenUntouchedSecondsAndBack() {
		Run( "540" );
		Run( "1 Special" );
		// Without a reset, the fade would start near frame 600. No fade at 1131 frames shows that
		// the one frame of Special restarted the ten-second count.
		Run( "590" );
		Assert.False( Fading );
		Run( "20" );
		Assert.True( Fading );
		RunUntil( () => Scene == "ranking" );
		Run( "590" );
		Assert.False( Fading );
		Run( "20" );
		Assert.True( Fading );
		RunUntil( () => Scene == "title" );
	}

	[Fact]
	public void ShotOnTheTitleStartsStageOneWithCreditsInvincibilityAndItsMusic() {
		NewGame();
		Assert.Equal( "stage1", Scene );
		Assert.Equal( 1, Ctrl.GetStageNum() );
		Assert.Equal( 2, Ctrl.GetCreditNum() );
		Assert.Equal( "cirrus", Music.clip.name );
		Assert.True( Music.isPlaying );
		// Puts the end of the starting invincibility between 170 and 190 frames into stage1.
		Run( "170" );
		Assert.True( Player.GetInvincibleState() );
		Run( "20" );
		Assert.False( Player.GetInvincibleState() );
	}

	[Fact]
	public void PauseStopsTimeAndMusicUnderTheMenuAndPauseOrContinueResumes() {
		NewGame();
		Run( "61" );
		Run( "1 Pause" );
		RunUntil( () => Now == eGAMECTL_SCENE.PAUSE );
		Assert.Equal( 0f, Time.timeScale );
		Assert.True( Shade );
		Assert.Equal( PauseMenu.ePAUSE_MENU_STATE.PAUSE, Menu.GetPauseMenuState() );
		Assert.True( Child( Tagged( "PauseMenu" ), "PauseButtonContinue" ).activeSelf );
		Assert.False( Music.isPlaying );
		Run( "61" );
		Run( "1 Pause" );
		RunUntil( () => Now == eGAMECTL_SCENE.STAGE );
		Assert.Equal( 1f, Time.timeScale );
		Assert.False( Shade );
		Assert.False( Child( Tagged( "PauseMenu" ), "PauseButtonContinue" ).activeSelf );
		Assert.True( Music.isPlaying );
		Run( "61" );
		Run( "1 Pause" );
		RunUntil( () => Now == eGAMECTL_SCENE.PAUSE );
		// Submit while the cursor is on the first item, Continue, resumes just as Pause does.
		Run( "1 Submit" );
		RunUntil( () => Now == eGAMECTL_SCENE.STAGE );
		Assert.Equal( 1f, Time.timeScale );
	}

	[Fact]
	public void EndAsksAgainNoGoesBackAndYesLeavesForTheTitleWithTheStatusReset() {
		NewGame();
		Ctrl.SubPlayerHp( 2 );
		Ctrl.AddScore( 500, false );
		Run( "61" );
		Run( "1 Pause" );
		RunUntil( () => Now == eGAMECTL_SCENE.PAUSE );
		// Vertical=-1 moves the cursor down to End, and Submit then opens the are-you-sure step.
		Run( "1 Vertical=-1" );
		Run( "1 Submit" );
		Assert.Equal( PauseMenu.ePAUSE_MENU_STATE.REALLY, Menu.GetPauseMenuState() );
		Assert.True( Child( Tagged( "PauseMenu" ), "PauseReally" ).activeSelf );
		Run( "1" );
		// In the are-you-sure step, a Submit with no move acts as No. Below, Vertical=1 then moves
		// the cursor to Yes.
		Run( "1 Submit" );
		Assert.Equal( PauseMenu.ePAUSE_MENU_STATE.PAUSE, Menu.GetPauseMenuState() );
		Run( "1 Vertical=-1" );
		Run( "1 Submit" );
		Run( "1 Vertical=1" );
		Run( "1 Submit" );
		Assert.Empty( CommonScript.GetPlayerObject() );
		Assert.False( Music.isPlaying );
		RunUntil( () => Now == eGAMECTL_SCENE.TITLE );
		Assert.Equal( "title", Scene );
		// HP back to 5 after losing 2, and score back to 0, show that the status was reset on the
		// way to the title.
		Assert.Equal( 5, Ctrl.GetPlayerHp() );
		Assert.Equal( 0, Ctrl.GetScore() );
	}

	[Fact]
	public void GameoverScenePlaysItsMusicAndShotFadesToTheRanking() {
		BeatBoss();
		Run( "61 Shot" );
		RunUntil( () => Scene == "gameover" );
		Run( "100" );
		Assert.Equal( "ash_gray", Music.clip.name );
		Assert.False( Fading );
		// Three frames of Shot after 100 quiet frames are enough to start the fade.
		Run( "3 Shot" );
		Assert.True( Fading );
		RunUntil( () => Scene == "ranking" );
	}

	[Fact]
	public void GameoverSceneFadesToTheRankingAfterTenSeconds() {
		BeatBoss();
		Run( "61 Shot" );
		RunUntil( () => Now == eGAMECTL_SCENE.GAMEOVER );
		Run( "590" );
		Assert.False( Fading );
		Run( "20" );
		Assert.True( Fading );
	}

	[Fact]
	public void LoadLevelFadesOutShowsTheLoadingDogLoadsWaitsResumesAndFadesIn() {
		// The tag is set on the prefab so that the copy on screen can be counted; the inactive
		// prefab itself is not found by the lookup.
		game.LoadingDog.tag = "LoadingDog";
		SpriteRenderer fade = Tagged( "FadeController" ).GetComponent<SpriteRenderer>();
		Singleton<PauseManager>.instance.onPause();
		Assert.True( Singleton<FadeManager>.instance.LoadLevel( "ranking", 1.5f ) );
		// While the first load is under way, a second request is refused and returns false.
		Assert.False( Singleton<FadeManager>.instance.LoadLevel( "gameover", 1.5f ) );
		Run( "45" );
		// 45 frames is half of 1.5 s, so an alpha near 0.5 means the fade-out takes the whole
		// interval.
		Assert.InRange( fade.color.a, 0.4f, 0.6f );
		Run( "50" );
		Assert.True( fade.color.a > 0.95f );
		Assert.Single( GameObject.FindGameObjectsWithTag( "LoadingDog" ) );
		Run( "170" );
		Assert.Equal( "title", Scene );
		RunUntil( () => Scene == "ranking" );
		// The game was paused before the load, and on the ranking the time scale is back to 1.
		Assert.Equal( 1f, Time.timeScale );
		Run( "100" );
		Assert.False( Fading );
		Assert.True( fade.color.a < 0.05f );
	}

	[Fact]
	public void FadeOutAndFadeInMoveTheFadeOverTheIntervalWithoutASceneChange() {
		SpriteRenderer fade = Tagged( "FadeController" ).GetComponent<SpriteRenderer>();
		Singleton<FadeManager>.instance.FadeOut( 1f );
		Run( "30" );
		Assert.True( Fading );
		// The fade runs over 1 s: about half after 30 frames, done by 62, and FadeIn undoes it
		// over the same span.
		Assert.InRange( fade.color.a, 0.4f, 0.6f );
		Run( "32" );
		Assert.False( Fading );
		Assert.True( fade.color.a > 0.95f );
		Singleton<FadeManager>.instance.FadeIn( 1f );
		Run( "62" );
		Assert.True( fade.color.a < 0.05f );
		Assert.Equal( "title", Scene );
	}

	[Fact]
	public void ShadeBlurRisesAndFalls() {
		Gauss gauss = Tagged( "PauseController" ).GetComponent<Gauss>();
		Singleton<PauseManager>.instance.EnableShade();
		Run( "1" );
		Assert.True( Shade );
		Run( "10" );
		// Ten frames after the shade comes on, the blur resolution has risen to 5; ten frames
		// after it is turned off, it is back at 0.
		Assert.Equal( 5, gauss.Resolution );
		Singleton<PauseManager>.instance.DisableShade();
		Run( "10" );
		Assert.False( Shade );
		Assert.Equal( 0, gauss.Resolution );
	}
}
