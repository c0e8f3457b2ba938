// Stand-in for the GameAnalytics SDK: the layer under GA_Business that hands business events to the SDK.
using System.Collections.Generic;

namespace GameAnalyticsSDK.Wrapper
{
	public static class GA_Wrapper
	{
		/// <summary>
		/// This stub only adds the event to GameAnalytics.recordedEvents and prints it, whereas the
		/// SDK's wrapper passes it on to the native GameAnalytics library.
		/// </summary>
		public static void AddBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType, IDictionary<string, object> fields)
		{
			GameAnalytics.Record(BusinessEvent(currency, amount, itemType, itemId, cartType, fields));
		}

		public static void AddBusinessEventWithReceipt(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string store, string signature, IDictionary<string, object> fields)
		{
			GARecordedEvent recordedEvent = BusinessEvent(currency, amount, itemType, itemId, cartType, fields);
			recordedEvent.fields["store"] = store;
			recordedEvent.fields["receipt"] = receipt;
			recordedEvent.fields["signature"] = signature;
			GameAnalytics.Record(recordedEvent);
		}

		static GARecordedEvent BusinessEvent(string currency, int amount, string itemType, string itemId, string cartType, IDictionary<string, object> fields)
		{
			GARecordedEvent recordedEvent = new GARecordedEvent("business", currency + ":" + itemType + ":" + itemId);
			recordedEvent.fields["currency"] = currency;
			recordedEvent.fields["amount"] = amount;
			recordedEvent.fields["itemType"] = itemType;
			recordedEvent.fields["itemId"] = itemId;
			recordedEvent.fields["cartType"] = cartType;
			if (fields != null)
			{
				foreach (KeyValuePair<string, object> field in fields)
				{
					recordedEvent.fields[field.Key] = field.Value;
				}
			}
			return recordedEvent;
		}
	}
}
