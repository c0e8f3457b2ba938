// Stand-in for the Unity engine: the web request namespace. The game imports it but makes no web
// requests of its own, so it holds nothing.
namespace UnityEngine.Networking
{
}
