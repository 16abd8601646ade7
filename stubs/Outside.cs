// Stand-ins for the two pieces of outside code that the scripts call (not the real libraries):
// iTween (a tweening library): Hash, and ShakePosition, which shakes an object for a time and sets it back;
// iTweenPath: its static table of paths, which FadeController clears;
// Gauss: the blur image effect, a renderer part: it holds the Resolution that PauseController sets and draws nothing.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private Vector3 origin;
	private float x;
	private float y;
	private float time;
	private float elapsed;

	public static Hashtable Hash( params object[] args ) {
		Hashtable table = new Hashtable();
		for( int i = 0; i + 1 < args.Length; i += 2 ) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	// moves the object by random amounts up to x and y, less as the time runs out, then sets it back
	public static void ShakePosition( GameObject target, Hashtable args ) {
		iTween shake = target.AddComponent<iTween>();
		shake.origin = target.transform.position;
		shake.x = (float)args["x"];
		shake.y = (float)args["y"];
		shake.time = (float)args["time"];
	}

	void Update() {
		elapsed += Time.deltaTime;
		if( elapsed >= time ) {
			transform.position = origin;
			Destroy( this );
		} else {
			float left = 1f - elapsed / time;
			transform.position = origin + new Vector3( Random.Range( -x, x ) * left, Random.Range( -y, y ) * left );
		}
	}
}

public class iTweenPath : MonoBehaviour
{
	public static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();
}

public class Gauss : MonoBehaviour
{
	public int Resolution;
}
