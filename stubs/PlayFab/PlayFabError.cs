// Stand-in for the PlayFab SDK: the error a failed call answers with.
using System;
using System.Collections.Generic;
using System.Text;

namespace PlayFab
{
	public class PlayFabError
	{
		public int HttpCode;
		public string HttpStatus;
		public PlayFabErrorCode Error;
		public string ErrorMessage;
		public Dictionary<string, List<string>> ErrorDetails;

		public PlayFabError(PlayFabErrorCode error, string errorMessage, int httpCode = 400)
		{
			Error = error;
			ErrorMessage = errorMessage;
			HttpCode = httpCode;
			HttpStatus = httpCode == 0 ? "NoResponse" : (httpCode == 503 ? "ServiceUnavailable" : "BadRequest");
		}

		public string GenerateErrorReport()
		{
			StringBuilder report = new StringBuilder();
			report.Append(Error.ToString());
			if (!string.IsNullOrEmpty(ErrorMessage))
			{
				report.Append(": ").Append(ErrorMessage);
			}
			if (ErrorDetails != null)
			{
				foreach (KeyValuePair<string, List<string>> detail in ErrorDetails)
				{
					report.Append("\n").Append(detail.Key).Append(": ").Append(string.Join(", ", detail.Value));
				}
			}
			return report.ToString();
		}

		public override string ToString()
		{
			return GenerateErrorReport();
		}
	}
}
