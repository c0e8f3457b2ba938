// Stand-in for the PlayFab title backend: a call the backend refuses, with the error it answers.
using System;

namespace PlayFab.Internal
{
	public class TitleBackendException : Exception
	{
		public readonly PlayFabError Error;

		public TitleBackendException(PlayFabErrorCode code, string message) : base(message)
		{
			Error = new PlayFabError(code, message);
		}
	}
}
