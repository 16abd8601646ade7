// The start: the game from its title, played from standard input, one line a step:
// "<frames> [Button ...] [Axis=value ...]" holds those buttons and axes for that many frames of 1/60 s.
Scenes game = new Scenes();
string sLine;
while( ( sLine = System.Console.ReadLine() ) != null ) {
	game.Step( sLine );
}
