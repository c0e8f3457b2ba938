// Stand-in for the GameAnalytics SDK: one event as it was handed to the SDK, kept so it can be looked at afterwards.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GameAnalyticsSDK
{
	public class GARecordedEvent
	{
		// "design", "business", "resource" or "dimension"
		public string category;
		// Design path, "currency:itemType:itemId" for business and resource events, or the custom dimension's slot ("01" to "03").
		public string eventId;
		public Dictionary<string, object> fields = new Dictionary<string, object>();

		// Already part of eventId, or too long for one line.
		static readonly string[] unprintedFields = { "currency", "itemType", "itemId", "receipt", "signature" };

		public GARecordedEvent(string category, string eventId)
		{
			this.category = category;
			this.eventId = eventId;
		}

		public override string ToString()
		{
			string line = category + " " + eventId;
			foreach (KeyValuePair<string, object> field in fields)
			{
				if (field.Value == null || Array.IndexOf(unprintedFields, field.Key) >= 0) continue;
				line += " " + field.Key + "=" + Convert.ToString(field.Value, CultureInfo.InvariantCulture);
			}
			return line.Replace("\r", " ").Replace("\n", " ");
		}
	}
}
