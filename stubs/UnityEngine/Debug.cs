// Stand-in for the Unity engine: the log, one line a message on standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine("[log] " + Text(message));
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("[warning] " + Text(message));
		}

		public static void LogError(object message)
		{
			Console.WriteLine("[error] " + Text(message));
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}
}
