// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement.SceneManager): there is
// one scene, the host's farm; LoadScene hands the name to the host.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Stand-in only: the host's reload of the farm, called by LoadScene.</summary>
        public static Action<string> OnLoadScene;

        public static void LoadScene(string sceneName) { OnLoadScene?.Invoke(sceneName); }
    }
}
