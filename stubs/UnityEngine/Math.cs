// Stand-in for Unity's math types (Vector2, Vector3, Quaternion, Color) and Mathf: what the scripts call.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2( float x, float y ) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3( Vector2 v ) => new Vector3( v.x, v.y );
		public static implicit operator Vector2( Vector3 v ) => new Vector2( v.x, v.y );
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3( float x, float y ) : this( x, y, 0f ) {
		}

		public Vector3( float x, float y, float z ) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3 normalized {
			get {
				float len = (float)Math.Sqrt( x * x + y * y + z * z );
				return len > 0f ? this * ( 1f / len ) : this;
			}
		}

		public static Vector3 operator +( Vector3 a, Vector3 b ) => new Vector3( a.x + b.x, a.y + b.y, a.z + b.z );
		public static Vector3 operator -( Vector3 a, Vector3 b ) => new Vector3( a.x - b.x, a.y - b.y, a.z - b.z );
		public static Vector3 operator *( Vector3 a, float d ) => new Vector3( a.x * d, a.y * d, a.z * d );
		public static Vector3 operator *( float d, Vector3 a ) => a * d;

		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	// only the rotation about z matters
	public struct Quaternion
	{
		public Vector3 eulerAngles { get; set; }

		/// <summary>
		/// The angles are kept as given, unlike Unity, which stores a rotation and reads
		/// eulerAngles back within 0 to 360: Euler( 0, 0, -90 ) reads back as -90 here but as 270
		/// in Unity.
		/// </summary>
		public static Quaternion Euler( float x, float y, float z ) => new Quaternion { eulerAngles = new Vector3( x, y, z ) };
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color( float r, float g, float b ) : this( r, g, b, 1f ) {
		}

		public Color( float r, float g, float b, float a ) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black => new Color( 0f, 0f, 0f );

		public override string ToString() => $"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})";
	}

	public static class Mathf
	{
		public const float Deg2Rad = 0.017453292f;
		public const float Rad2Deg = 57.29578f;

		public static float Atan2( float y, float x ) => (float)Math.Atan2( y, x );
		public static float Sin( float f ) => (float)Math.Sin( f );
		public static float Cos( float f ) => (float)Math.Cos( f );
		public static float Clamp01( float value ) => value < 0f ? 0f : value > 1f ? 1f : value;
		public static float Lerp( float a, float b, float t ) => a + ( b - a ) * Clamp01( t );
	}
}
