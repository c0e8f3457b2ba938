using System;
namespace GooglePlayGames
{
	// Defines a delegate for reporting progress on async calls.
	internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}
