// Stand-in for Unity's parts that the scripts use: Rigidbody2D and box triggers (no physics engine: Host moves
// the bodies and finds the overlaps), and the sound and sprite parts, which play and draw nothing:
// the AudioSource writes one line for what would be heard.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2( 1f, 1f );

		private Vector2 Extent() => new Vector2( size.x * System.Math.Abs( transform.localScale.x ), size.y * System.Math.Abs( transform.localScale.y ) );

		internal bool Overlaps( BoxCollider2D other ) {
			Vector3 diff = transform.position - other.transform.position;
			Vector2 mine = Extent();
			Vector2 theirs = other.Extent();
			return System.Math.Abs( diff.x ) * 2f < mine.x + theirs.x && System.Math.Abs( diff.y ) * 2f < mine.y + theirs.y;
		}
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Color color = new Color( 1f, 1f, 1f );
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public bool isPlaying { get; private set; }

		private static void Say( string what, AudioClip sound ) => Debug.Log( "audio: " + what + " " + sound?.name );

		public void Play() {
			isPlaying = true;
			Say( "play", clip );
		}

		public void Pause() {
			isPlaying = false;
			Say( "pause", clip );
		}

		public void Stop() {
			isPlaying = false;
			Say( "stop", clip );
		}

		public void PlayOneShot( AudioClip sound ) => Say( "play once", sound );
	}
}
