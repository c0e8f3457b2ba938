// Stand-in for the Unity engine: the scene management namespace. The game runs in one scene that the
// host builds (EngineLoop.LoadScene), so nothing in here is called.
namespace UnityEngine.SceneManagement
{
}
