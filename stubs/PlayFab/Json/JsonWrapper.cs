// Stand-in for the PlayFab SDK: its JSON wrapper, handing on to Newtonsoft.Json.
using System;
using Newtonsoft.Json;

namespace PlayFab.Json
{
	public static class JsonWrapper
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			NullValueHandling = NullValueHandling.Ignore,
			MissingMemberHandling = MissingMemberHandling.Ignore
		};

		public static string SerializeObject(object obj)
		{
			return JsonConvert.SerializeObject(obj, Formatting.None, settings);
		}

		public static T DeserializeObject<T>(string json)
		{
			if (string.IsNullOrEmpty(json))
			{
				return default(T);
			}
			return JsonConvert.DeserializeObject<T>(json, settings);
		}

		public static object DeserializeObject(string json, Type type)
		{
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}
			return JsonConvert.DeserializeObject(json, type, settings);
		}
	}
}
