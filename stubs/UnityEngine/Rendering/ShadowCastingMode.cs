// Stand-in for the Unity engine: shadow settings of renderers.
namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off = 0,
		On = 1
	}
}
