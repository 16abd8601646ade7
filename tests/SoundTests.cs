/*
 * Drives the shared SoundPlayer singleton and checks it through the music source's state and the
 * log of audio calls kept in heard. It covers starting, pausing, resuming and stopping music,
 * one-shot effects played over it, and names that find no clip.
 */
using System.Text.RegularExpressions;
using Xunit;

public class SoundTests : Play
{
	[Fact]
	public void MusicSwitchesPausesResumesAndStopsAndSoundEffectsLeaveItAlone() {
		SoundPlayer sound = Singleton<SoundPlayer>.instance;
		sound.playBGM( "cirrus" );
		Assert.Equal( "cirrus", Music.clip.name );
		Assert.True( Music.isPlaying );
		sound.pauseBGM();
		Assert.False( Music.isPlaying );
		sound.resumeBGM();
		Assert.True( Music.isPlaying );
		sound.playSE( "SoundClearStage" );
		// A sound effect shows up in the log as a one-shot play, and the music keeps playing under
		// it.
		Assert.Contains( "audio: play once SoundClearStage", heard.ToString() );
		Assert.True( Music.isPlaying );
		sound.stopBGM();
		Assert.False( Music.isPlaying );
	}

	[Fact]
	public void MusicAlreadyPlayingIsNotStartedAgainAndAMissingPieceIsWarned() {
		Singleton<SoundPlayer>.instance.playBGM( "hald" );
		// Asking again for the piece already playing must leave exactly one play entry in the log,
		// so the second request does not restart it.
		Assert.Single( Regex.Matches( heard.ToString(), "audio: play hald" ) );
		Singleton<SoundPlayer>.instance.playBGM( "nothing" );
		Assert.Contains( "BGM BGM/nothing is not found.", heard.ToString() );
		Assert.Equal( "hald", Music.clip.name );
		Singleton<SoundPlayer>.instance.playSE( "nothing" );
		Assert.Contains( "SE SE/nothing is not found.", heard.ToString() );
	}
}
