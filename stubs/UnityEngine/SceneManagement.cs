// Stand-in for Unity's SceneManager: a scene is the action the host registered with EngineHost.RegisterScene.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            if (!EngineHost.s_Scenes.TryGetValue(sceneName, out var build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered");
                return;
            }
            EngineHost.DestroyRoots(false);
            build();
        }
    }
}
