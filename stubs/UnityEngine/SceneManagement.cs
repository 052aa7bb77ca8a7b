// Stand-in for the Unity engine: scene loading by build index.
namespace UnityEngine.SceneManagement
{
    public struct Scene { }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void Reset() => sceneLoaded = null;

        /// <summary>
        /// Replaces the scene, all but the objects kept by DontDestroyOnLoad, with the objects of
        /// that build index, awakes them, then raises sceneLoaded.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var gameObject in Engine.objects.Where(g => g.transform.parent == null && !g.kept).ToArray())
                gameObject.DestroyTree();
            var first = Engine.objects.Count;
            Engine.loading = true;
            Engine.scenes[sceneBuildIndex]();
            Engine.loading = false;
            foreach (var gameObject in Engine.objects.Skip(first).ToArray())
                gameObject.Awake();
            sceneLoaded?.Invoke(new Scene(), LoadSceneMode.Single);
        }
    }
}
