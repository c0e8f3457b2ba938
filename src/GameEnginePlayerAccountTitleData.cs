using System;
using System.Collections.Generic;
using System.Reflection;
using PlayFab.Json;
using UnityEngine;

/// <summary>
/// The title's data from the backend. Each key fills the public field of a subclass with the same
/// name, read from its JSON (or taken as it is for a string field).
/// </summary>
public class GameEnginePlayerAccountTitleData
{
	Dictionary<string, string> values = new Dictionary<string, string>();

	public string GetValue(string key)
	{
		string value;
		return values.TryGetValue(key, out value) ? value : null;
	}

	public void SetTitleData(Dictionary<string, string> data)
	{
		values = data != null ? new Dictionary<string, string>(data) : new Dictionary<string, string>();

		foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			string json;
			if (!values.TryGetValue(field.Name, out json))
			{
				continue;
			}
			try
			{
				field.SetValue(this, field.FieldType == typeof(string) ? json : JsonWrapper.DeserializeObject(json, field.FieldType));
			}
			catch (Exception e)
			{
				// A section that cannot be read is left as it was.
				Debug.LogWarning("Title data " + field.Name + " could not be read: " + e.Message);
			}
		}

		OnTitleDataReceived();
	}

	public virtual void OnTitleDataReceived()
	{
	}
}
