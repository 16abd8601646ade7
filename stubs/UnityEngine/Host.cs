// Stand-in for what the Unity player itself does, for the host (the example) and the tests: it runs one frame
// of 1/60 s in Unity's order, sets this frame's buttons and axes, names the user layers and resets the whole world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		private class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator it;
			public float until;
			public int frame;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static List<(Object obj, float time)> destroys = new List<(Object, float)>();
		internal static string[] layers;
		internal static int frame;
		private static List<Routine> routines = new List<Routine>();
		private static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
		private static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		static Host() => Reset();

		public static void Reset() {
			objects.Clear();
			scripts.Clear();
			destroys.Clear();
			routines.Clear();
			contacts.Clear();
			layers = new string[32];
			Array.Copy( new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" }, layers, 6 );
			frame = 0;
			Time.realtimeSinceStartup = 0f;
			Time.deltaTime = 0f;
			Time.time = 0f;
			Time.timeScale = 1f;
			SetInput( new string[0], new Dictionary<string, float>() );
			SceneManager.Reset();
			// Seeded with a fixed 1, so runs repeat, unlike Unity, which seeds differently each
			// run.
			Random.rng = new System.Random( 1 );
		}

		public static void NameLayer( int layer, string name ) => layers[layer] = name;

		public static void SetInput( IEnumerable<string> buttons, IDictionary<string, float> axes ) {
			Input.buttons = new HashSet<string>( buttons );
			Input.axes = new Dictionary<string, float>( axes );
		}

		public static void Frame() {
			Destroys();
			frame++;
			Time.realtimeSinceStartup += 1f / 60f;
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;

			foreach( MonoBehaviour script in scripts.ToArray() ) {
				if( !script.started && Running( script ) ) {
					script.started = true;
					Send( script, "Start" );
				}
			}
			Physics();
			foreach( MonoBehaviour script in scripts.ToArray() ) {
				if( script.started && Running( script ) ) {
					Send( script, "Update" );
				}
			}
			foreach( Routine r in routines.ToArray() ) {
				// Only a destroyed owner ends a routine here; Unity also stops an object's
				// coroutines when that object is deactivated.
				if( !r.owner ) {
					routines.Remove( r );
				} else if( r.frame < frame && Time.time >= r.until ) {
					Step( r );
				}
			}
			SceneManager.Activate();
			Destroys();
		}

		// at the end of a frame; those asked for between frames (by the host), before the next one starts
		private static void Destroys() {
			foreach( (Object obj, float time) d in destroys.ToArray() ) {
				if( d.time <= Time.time ) {
					destroys.Remove( d );
					Kill( d.obj );
				}
			}
		}

		private static bool Running( MonoBehaviour script ) => script && script.enabled && script.gameObject.activeInHierarchy;

		private static T[] Live<T>() => objects.Where( o => o.activeInHierarchy ).SelectMany( o => o.GetComponents<T>() ).ToArray();

		private static void Physics() {
			// Bodies are moved and overlaps tested once per frame with deltaTime; Unity steps 2D
			// physics on its fixed time step and sends FixedUpdate, which is never sent here.
			foreach( Rigidbody2D body in Live<Rigidbody2D>() ) {
				body.transform.position += (Vector3)body.velocity * Time.deltaTime;
			}
			BoxCollider2D[] boxes = Live<BoxCollider2D>();
			HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			for( int i = 0; i < boxes.Length; i++ ) {
				for( int j = i + 1; j < boxes.Length; j++ ) {
					// Every overlapping pair with a body gets OnTriggerEnter2D, with no check of a
					// trigger flag, the collision matrix or the collider's enabled flag; Unity
					// checks these and sends OnCollisionEnter2D to non-trigger pairs.
					bool body = boxes[i].GetComponent<Rigidbody2D>() != null || boxes[j].GetComponent<Rigidbody2D>() != null;
					if( body && boxes[i].Overlaps( boxes[j] ) ) {
						now.Add( (boxes[i], boxes[j]) );
					}
				}
			}
			foreach( (BoxCollider2D a, BoxCollider2D b) in now.Except( contacts ) ) {
				Touch( a, b, "OnTriggerEnter2D" );
			}
			foreach( (BoxCollider2D a, BoxCollider2D b) in contacts.Except( now ) ) {
				if( a && b && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy ) {
					Touch( a, b, "OnTriggerExit2D" );
				}
			}
			contacts = now;
		}

		private static void Touch( Collider2D a, Collider2D b, string message ) {
			foreach( MonoBehaviour script in a.GetComponents<MonoBehaviour>() ) {
				Send( script, message, b );
			}
			foreach( MonoBehaviour script in b.GetComponents<MonoBehaviour>() ) {
				Send( script, message, a );
			}
		}

		// an exception thrown in a message is written to standard error and the frame goes on, as in Unity
		internal static void Send( MonoBehaviour script, string message, params object[] args ) {
			(Type, string) key = (script.GetType(), message);
			if( !messages.TryGetValue( key, out MethodInfo method ) ) {
				messages[key] = method = key.Item1.GetMethod( message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
			}
			try {
				method?.Invoke( script, args.Length == 0 ? null : args );
			} catch( TargetInvocationException e ) {
				Console.Error.WriteLine( e.InnerException );
			}
		}

		internal static void StartCoroutine( MonoBehaviour owner, IEnumerator it ) {
			Routine r = new Routine { owner = owner, it = it };
			routines.Add( r );
			Step( r );
		}

		private static void Step( Routine r ) {
			bool bMore = false;
			try {
				bMore = r.it.MoveNext();
			} catch( Exception e ) {
				Console.Error.WriteLine( e );
			}
			if( !bMore ) {
				routines.Remove( r );
				return;
			}
			r.frame = frame;
			r.until = r.it.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
		}

		internal static GameObject Instantiate( GameObject original, Vector3 position, Quaternion rotation ) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy( original, null, map );
			copy.name = original.name + "(Clone)";
			// The clone is always made active, unlike Unity, which gives it the active state of
			// the original.
			copy.active = true;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach( KeyValuePair<Object, Object> pair in map ) {
				if( pair.Key is Component && !( pair.Key is Transform ) ) {
					CopyFields( pair.Key, pair.Value, map );
				}
			}
			foreach( MonoBehaviour script in map.Values.OfType<MonoBehaviour>().ToArray() ) {
				if( script.gameObject.activeInHierarchy ) {
					Send( script, "Awake" );
				}
			}
			return copy;
		}

		private static GameObject Copy( GameObject original, Transform parent, Dictionary<Object, Object> map ) {
			GameObject copy = new GameObject( original.name ) { tag = original.tag, layer = original.layer, active = original.active };
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.SetParent( parent );
			foreach( Component c in original.components.Skip( 1 ) ) {
				Component made = (Component)Activator.CreateInstance( c.GetType() );
				copy.Attach( made );
				map[c] = made;
			}
			foreach( Transform child in original.transform ) {
				Copy( child.gameObject, copy.transform, map );
			}
			return copy;
		}

		// the serialized fields, as Unity copies them; references inside the original lead to the matching copies
		private static void CopyFields( Object from, Object to, Dictionary<Object, Object> map ) {
			for( Type t = from.GetType(); t != typeof(Component); t = t.BaseType ) {
				foreach( FieldInfo f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) ) {
					if( f.IsPublic || f.IsDefined( typeof(SerializeField) ) ) {
						object value = f.GetValue( from );
						if( value is Object inner && map.ContainsKey( inner ) ) {
							value = map[inner];
						}
						// A list or array is shared with the original, unlike Unity, which gives
						// the clone its own copy of serialized data.
						f.SetValue( to, value );
					}
				}
			}
		}

		// every object not kept by DontDestroyOnLoad, nor under one
		internal static void Unload() {
			foreach( GameObject o in objects.ToArray() ) {
				Transform root = o.transform;
				while( root.parent != null ) {
					root = root.parent;
				}
				if( !root.gameObject.kept ) {
					Kill( o );
				}
			}
		}

		private static void Kill( Object obj ) {
			if( obj.destroyed ) {
				return;
			}
			obj.destroyed = true;
			// No OnDisable or OnDestroy is sent, unlike Unity.
			if( obj is GameObject o ) {
				objects.Remove( o );
				o.transform.parent?.children.Remove( o.transform );
				foreach( Component part in o.components ) {
					part.destroyed = true;
					scripts.Remove( part as MonoBehaviour );
				}
				foreach( Transform child in o.transform ) {
					Kill( child.gameObject );
				}
			} else if( obj is Component c ) {
				c.gameObject.components.Remove( c );
				scripts.Remove( c as MonoBehaviour );
			}
		}
	}
}
