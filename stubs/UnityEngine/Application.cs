// Stand-in for the Unity engine: the running application (a player build, not the editor).
using System;

namespace UnityEngine
{
	public static class Application
	{
		public static bool isEditor
		{
			get { return false; }
		}

		// Set by Quit, so the host can end.
		public static bool quitRequested { get; internal set; }

		public static void OpenURL(string url)
		{
			Console.WriteLine("[url] " + url);
		}

		public static void Quit()
		{
			Console.WriteLine("[quit]");
			quitRequested = true;
		}
	}
}
