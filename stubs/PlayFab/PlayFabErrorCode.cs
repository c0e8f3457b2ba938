// Stand-in for the PlayFab SDK: the error codes the title's calls can answer with.
namespace PlayFab
{
	/// <summary>
	/// Only a few of the codes in the SDK's PlayFabErrorCode are listed here.
	/// </summary>
	public enum PlayFabErrorCode
	{
		ServiceUnavailable = 1123,
		InvalidParams = 1000,
		AccountNotFound = 1001,
		AccountBanned = 1002,
		InvalidUsernameOrPassword = 1003,
		InvalidEmailAddress = 1005,
		EmailAddressNotAvailable = 1006,
		InvalidUsername = 1007,
		InvalidPassword = 1008,
		UsernameNotAvailable = 1009,
		InsufficientFunds = 1059,
		InvalidEmailOrPassword = 1142,
		ItemNotFound = 1047,
		WrongVirtualCurrency = 1062,
		WrongPrice = 1063,
		NameNotAvailable = 1058,
		InvalidDisplayName = 1160,
		AccountAlreadyLinked = 1011,
		LinkedAccountAlreadyClaimed = 1012,
		NotAuthenticated = 1074,
		InvalidSessionTicket = 1102,
		InvalidReceipt = 1080,
		ReceiptAlreadyUsed = 1081,
		InvalidGoogleToken = 1185,
		InvalidFacebookToken = 1072
	}
}
