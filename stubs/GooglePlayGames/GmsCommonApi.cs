// Stand-in for the Google Play services client library: the API client, pending results and status that the Google Play Games interfaces name.
namespace Com.Google.Android.Gms.Common.Api
{
	public class GoogleApiClient
	{
	}

	public class PendingResult<R>
	{
	}

	public class Status
	{
	}
}
