// Stand-in for the Unity engine: SceneManager (the player builds scene i at the end of the frame)
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive,
	}

	public struct Scene
	{
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			Runtime.pendingScene = sceneBuildIndex;
		}

		public static Scene GetActiveScene()
		{
			Scene scene = new Scene();
			scene.buildIndex = Runtime.activeScene;
			return scene;
		}
	}
}
