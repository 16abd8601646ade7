// Stand-in for Unity's objects (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour, Transform):
// it keeps the objects and their components; Host calls the scripts' messages. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		// false for null or a destroyed object, as in Unity
		public static implicit operator bool( Object obj ) => obj != null && !obj.destroyed;

		public static void Destroy( Object obj ) => Destroy( obj, 0f );

		public static void Destroy( Object obj, float t ) {
			if( obj != null ) {
				Host.destroys.Add( (obj, Time.time + t) );
			}
		}

		public static Object Instantiate( Object original, Vector3 position, Quaternion rotation ) => Host.Instantiate( (GameObject)original, position, rotation );

		/// <summary>
		/// Only a GameObject is accepted: the cast throws for a component, which Unity accepts by
		/// keeping its object.
		/// </summary>
		public static void DontDestroyOnLoad( Object target ) => ((GameObject)target).kept = true;
	}

	[AttributeUsage( AttributeTargets.Field )]
	public class SerializeField : Attribute
	{
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool active = true;
		internal bool kept;
		internal List<Component> components = new List<Component>();

		public GameObject( string name ) {
			this.name = name;
			Attach( new Transform() );
			Host.objects.Add( this );
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf => active;
		public bool activeInHierarchy => active && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy );

		/// <summary>
		/// Only the flag changes: no OnEnable or OnDisable is sent, nor the Awake that Unity sends
		/// when an inactive object first becomes active.
		/// </summary>
		public void SetActive( bool value ) => active = value;

		internal void Attach( Component c ) {
			c.gameObject = this;
			components.Add( c );
			if( c is MonoBehaviour script ) {
				Host.scripts.Add( script );
			}
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Attach( c );
			if( c is MonoBehaviour script && activeInHierarchy ) {
				Host.Send( script, "Awake" );
			}
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		/// <summary>
		/// An undefined tag gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag( string tag ) => Host.objects.Where( o => o.tag == tag && o.activeInHierarchy ).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine( IEnumerator routine ) => Host.StartCoroutine( this, routine );

		public static void print( object message ) => Debug.Log( message );
	}

	// positions are world positions: a child does not follow its parent
	public class Transform : Component, IEnumerable
	{
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 localScale = new Vector3( 1f, 1f, 1f );
		internal List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }

		public Vector3 up {
			get {
				double rad = rotation.eulerAngles.z * Math.PI / 180.0;
				return new Vector3( (float)-Math.Sin( rad ), (float)Math.Cos( rad ) );
			}
		}

		public void SetParent( Transform p ) {
			parent?.children.Remove( this );
			parent = p;
			p?.children.Add( this );
		}

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}
}
