// Stand-in for the Unity engine (UnityEngine.SceneManagement): not Unity's code; scenes are made by builders registered with EngineHost.RegisterScene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene(Engine.ActiveScene); }

        /// <summary>
        /// Takes effect at the end of the frame: every object not kept by DontDestroyOnLoad is destroyed, then the
        /// scene's builder makes the new objects. A name with no builder logs Unity's error and changes nothing.
        /// </summary>
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}
