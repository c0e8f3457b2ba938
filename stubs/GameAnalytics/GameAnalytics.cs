// Stand-in for the GameAnalytics SDK: the component and its static event calls, which record and print each event.
using System;
using System.Collections.Generic;
using GameAnalyticsSDK.Events;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public class GameAnalytics : MonoBehaviour
	{
		public static bool isInitialized { get; private set; }

		// Every event sent, oldest first.
		public static readonly List<GARecordedEvent> recordedEvents = new List<GARecordedEvent>();

		/// <summary>
		/// This stub only sets the flag, whereas the SDK's Initialize also starts the native
		/// library using the settings asset.
		/// </summary>
		public static void Initialize()
		{
			isInitialized = true;
		}

		public static void NewDesignEvent(string eventName)
		{
			Record(new GARecordedEvent("design", eventName));
		}

		public static void NewDesignEvent(string eventName, float eventValue)
		{
			GARecordedEvent recordedEvent = new GARecordedEvent("design", eventName);
			recordedEvent.fields["value"] = eventValue;
			Record(recordedEvent);
		}

		public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
		{
			GA_Business.NewEventGooglePlay(currency, amount, itemType, itemId, cartType, receipt, signature, null);
		}

		public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
		{
			GARecordedEvent recordedEvent = new GARecordedEvent("resource", currency + ":" + itemType + ":" + itemId);
			recordedEvent.fields["flowType"] = flowType;
			recordedEvent.fields["currency"] = currency;
			recordedEvent.fields["amount"] = amount;
			recordedEvent.fields["itemType"] = itemType;
			recordedEvent.fields["itemId"] = itemId;
			Record(recordedEvent);
		}

		public static void SetCustomDimension01(string customDimension)
		{
			SetCustomDimension("01", customDimension);
		}

		public static void SetCustomDimension02(string customDimension)
		{
			SetCustomDimension("02", customDimension);
		}

		public static void SetCustomDimension03(string customDimension)
		{
			SetCustomDimension("03", customDimension);
		}

		static void SetCustomDimension(string slot, string customDimension)
		{
			GARecordedEvent recordedEvent = new GARecordedEvent("dimension", slot);
			recordedEvent.fields["value"] = customDimension;
			Record(recordedEvent);
		}

		/// <summary>
		/// This stub keeps and prints each event in place of sending it to the GameAnalytics
		/// service, which the SDK does.
		/// </summary>
		internal static void Record(GARecordedEvent recordedEvent)
		{
			recordedEvents.Add(recordedEvent);
			Console.WriteLine("[analytics] " + recordedEvent);
		}
	}
}
