using System.Collections.Generic;
using GameAnalyticsSDK.Wrapper;

namespace GameAnalyticsSDK.Events
{
	public static class GA_Business
	{
		#region New Event

		/// <summary>
		/// Method For adding event with extra fields & receipt enabled
		/// </summary>
		/// <param name="currency">Currency.</param>
		/// <param name="amount">Amount.</param>
		/// <param name="itemType">Item type.</param>
		/// <param name="itemId">Item identifier.</param>
		/// <param name="cartType">Cart type.</param>
		/// <param name="receipt">Receipt.</param>
		/// <param name="signature">Signature.</param>
		/// <param name="fields">Fields.</param>
		public static void NewEventGooglePlay (string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature, IDictionary<string, object> fields)
		{
			// The store is fixed to "google_play". The receipt and signature are forwarded
			// together for that store.
			GA_Wrapper.AddBusinessEventWithReceipt (currency, amount, itemType, itemId, cartType, receipt, "google_play", signature, fields);
		}

		/// <summary>
		/// Method For adding event with extra fields
		/// </summary>
		/// <param name="currency">Currency.</param>
		/// <param name="amount">Amount.</param>
		/// <param name="itemType">Item type.</param>
		/// <param name="itemId">Item identifier.</param>
		/// <param name="cartType">Cart type.</param>
		/// <param name="fields">Fields.</param>
		public static void NewEvent (string currency, int amount, string itemType, string itemId, string cartType, IDictionary<string, object> fields)
		{
			// Same event with no receipt, so there is no store-side check of the purchase.
			GA_Wrapper.AddBusinessEvent (currency, amount, itemType, itemId, cartType, fields);
		}
		#endregion
	}
}
