// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement): three scripts import
// the namespace and call nothing in it; the host has one scene, the farm.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
