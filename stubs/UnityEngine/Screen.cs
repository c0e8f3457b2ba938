// Stand-in for the Unity engine: the screen size in pixels (portrait phone by default, set by the host).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
	}
}
