/*
 * Flattens a JSON config into a map from slash-joined paths to value strings, and reads those
 * values back as booleans. Null or empty JSON gives an empty map, and a repeated path keeps the
 * last value.
 */
using System;
using System.Collections.Generic;
using PlayFab.Json;

/// <summary>
/// The app config's values by path, e.g. "Pricing/RemoveAdsInAppDisabled" for {"Pricing":
/// {"RemoveAdsInAppDisabled": true}}.
/// </summary>
public class GameEngineAppConfigData
{
	Dictionary<string, string> values = new Dictionary<string, string>();

	public static GameEngineAppConfigData Parse(string json)
	{
		GameEngineAppConfigData data = new GameEngineAppConfigData();
		if (!string.IsNullOrEmpty(json))
		{
			data.Add(string.Empty, json);
		}
		return data;
	}

	void Add(string path, string json)
	{
		Dictionary<string, object> section = JsonWrapper.DeserializeObject<Dictionary<string, object>>(json);
		if (section == null)
		{
			return;
		}
		foreach (KeyValuePair<string, object> entry in section)
		{
			string key = path.Length > 0 ? path + "/" + entry.Key : entry.Key;
			string value = entry.Value is string ? (string)entry.Value : JsonWrapper.SerializeObject(entry.Value);
			// A nested object serializes to text starting with '{' and is walked again under the
			// longer path, so Pricing's object yields Pricing/RemoveAdsInAppDisabled = true. A
			// string value that starts with '{' is also parsed as a section.
			if (value.StartsWith("{"))
			{
				Add(key, value);
			}
			else
			{
				values[key] = value.Trim('"');
			}
		}
	}

	public bool getBool(string key, bool def = false)
	{
		string value;
		if (!values.TryGetValue(key, out value))
		{
			return def;
		}
		bool result;
		// "True" and "false" parse as booleans, "1" gives true and "0" gives false; any other text
		// returns def.
		if (bool.TryParse(value, out result))
		{
			return result;
		}
		int number;
		if (int.TryParse(value, out number))
		{
			return number != 0;
		}
		return def;
	}
}
