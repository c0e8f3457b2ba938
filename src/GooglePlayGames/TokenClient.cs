/*
 * Supplies access and id tokens and the email, synchronously or by callback, and accepts a
 * rationale text.
 */
namespace GooglePlayGames
{
	using System;
	using GooglePlayGames.BasicApi;
	
	internal interface TokenClient 
	{
		string GetAccessToken();
		string GetEmail();
		void GetEmail(System.Action<CommonStatusCodes, string> callback);
		void GetIdToken(string serverClientId, Action<string> idTokenCallback);
		void SetRationale(string rationale);		
	}
}
