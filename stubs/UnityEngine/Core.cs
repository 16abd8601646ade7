// Stand-in for Unity's Time, Input, Random, Debug, LayerMask, WaitForSeconds and Resources.
// Time is simulated (Host adds 1/60 s a frame), never the wall clock; Input reads what the host set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; }
		internal static float time;		// scaled time, for WaitForSeconds and Destroy( obj, t )
	}

	public static class Input
	{
		internal static HashSet<string> buttons;
		internal static Dictionary<string, float> axes;

		public static bool GetButton( string buttonName ) => buttons.Contains( buttonName );
		public static float GetAxis( string axisName ) => axes.TryGetValue( axisName, out float value ) ? value : 0f;
		public static float GetAxisRaw( string axisName ) => GetAxis( axisName );
	}

	public static class Random
	{
		internal static System.Random rng;

		public static int Range( int min, int max ) => rng.Next( min, max );
		public static float Range( float min, float max ) => min + (float)rng.NextDouble() * ( max - min );
	}

	public static class Debug
	{
		public static void Log( object message ) => Console.WriteLine( string.Format( CultureInfo.InvariantCulture, "{0,7:0.00} {1}", Time.realtimeSinceStartup, message ) );
		public static void LogWarning( object message ) => Log( "warning: " + message );
	}

	public struct LayerMask
	{
		public static string LayerToName( int layer ) => Host.layers[layer] ?? "";
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds( float seconds ) => this.seconds = seconds;
	}

	// reads the folder Resources/ beside the program: a .png gives a Sprite, a .wav an AudioClip, named after the file
	public static class Resources
	{
		private static string Folder( string path ) => Path.Combine( AppContext.BaseDirectory, "Resources", path );

		private static Object Asset( string file ) {
			string name = Path.GetFileNameWithoutExtension( file );
			switch( Path.GetExtension( file ) ) {
			case ".png":
				return new Sprite { name = name };
			case ".wav":
				return new AudioClip { name = name };
			}
			return null;
		}

		public static Object Load( string path ) {
			string dir = Folder( Path.GetDirectoryName( path ) );
			return Directory.Exists( dir ) ? Directory.GetFiles( dir, Path.GetFileName( path ) + ".*" ).Select( Asset ).FirstOrDefault( a => a != null ) : null;
		}

		public static Object[] LoadAll( string path ) {
			string dir = Folder( path );
			return Directory.Exists( dir ) ? Directory.GetFiles( dir ).OrderBy( f => f ).Select( Asset ).Where( a => a != null ).ToArray() : new Object[0];
		}
	}
}
