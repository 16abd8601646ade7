// Stand-in for Unity's scene loading. Unity's scene files are not written: when a scene is carried out,
// sceneLoaded tells the host (the example), which makes that scene's objects.
using UnityEngine.Events;

namespace UnityEngine
{
	public class AsyncOperation
	{
		internal string scene;
		internal int frame;

		public bool allowSceneActivation = true;

		public float progress => Host.frame > frame ? 0.9f : 0f;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public static class SceneManager
	{
		private static string active;
		private static AsyncOperation pending;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		internal static void Reset() {
			active = "";
			pending = null;
			sceneLoaded = null;
		}

		public static Scene GetActiveScene() => new Scene { name = active };

		public static void LoadScene( string sceneName ) {
			Host.Unload();
			active = sceneName;
			sceneLoaded?.Invoke( GetActiveScene(), LoadSceneMode.Single );
		}

		public static AsyncOperation LoadSceneAsync( string sceneName ) {
			pending = new AsyncOperation { scene = sceneName, frame = Host.frame };
			return pending;
		}

		// at the end of a frame, before the destroys
		internal static void Activate() {
			if( pending != null && pending.allowSceneActivation && pending.progress >= 0.9f ) {
				string sceneName = pending.scene;
				pending = null;
				LoadScene( sceneName );
			}
		}
	}
}
