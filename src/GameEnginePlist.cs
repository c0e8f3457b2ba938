using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Typed key/value store (int, bool, string) kept in memory and written as an XML property list.
/// A key holds one value; reading it as another type gives the default.
/// </summary>
public class GameEnginePlist
{
	Dictionary<string, object> values = new Dictionary<string, object>();
	string path;
	bool changed;

	public GameEnginePlist(string path)
	{
		this.path = path;
	}

	public int getInt(string key, int def)
	{
		object value;
		if (values.TryGetValue(key, out value) && value is int)
		{
			return (int)value;
		}
		return def;
	}

	public void setInt(string key, int v)
	{
		Set(key, v);
	}

	/// <summary>
	/// Adds to the stored int (0 when unset) and returns the new value.
	/// </summary>
	public int addInt(string key, int v)
	{
		int value = getInt(key, 0) + v;
		setInt(key, value);
		return value;
	}

	public bool getBool(string key, bool def)
	{
		object value;
		if (values.TryGetValue(key, out value) && value is bool)
		{
			return (bool)value;
		}
		return def;
	}

	public void setBool(string key, bool v)
	{
		Set(key, v);
	}

	public string getString(string key, string def)
	{
		object value;
		if (values.TryGetValue(key, out value) && value is string)
		{
			return (string)value;
		}
		return def;
	}

	public void setString(string key, string v)
	{
		if (v == null)
		{
			if (values.Remove(key))
			{
				changed = true;
			}
			return;
		}
		Set(key, v);
	}

	void Set(string key, object value)
	{
		object old;
		if (values.TryGetValue(key, out old) && old.Equals(value))
		{
			return;
		}
		values[key] = value;
		changed = true;
	}

	/// <summary>
	/// Writes the values when they changed since the last load or save, or when no file exists yet.
	/// </summary>
	public void Save()
	{
		if (!changed && File.Exists(path))
		{
			return;
		}

		XElement dict = new XElement("dict");
		foreach (KeyValuePair<string, object> pair in values)
		{
			dict.Add(new XElement("key", pair.Key));
			if (pair.Value is int)
			{
				dict.Add(new XElement("integer", (int)pair.Value));
			}
			else if (pair.Value is bool)
			{
				dict.Add(new XElement((bool)pair.Value ? "true" : "false"));
			}
			else
			{
				dict.Add(new XElement("string", (string)pair.Value));
			}
		}
		XDocument document = new XDocument(new XElement("plist", new XAttribute("version", "1.0"), dict));

		try
		{
			string directory = Path.GetDirectoryName(Path.GetFullPath(path));
			Directory.CreateDirectory(directory);
			// Written beside the file first, so a crash while writing leaves the old file intact.
			string temporaryPath = path + ".tmp";
			// Stored strings may hold control characters (a vehicle's unlock mark): they are written
			// as character references.
			using (XmlWriter writer = XmlWriter.Create(temporaryPath, new XmlWriterSettings { Indent = true, CheckCharacters = false }))
			{
				document.Save(writer);
			}
			File.Move(temporaryPath, path, true);
			changed = false;
		}
		catch (Exception e)
		{
			Debug.LogError("GameEnginePlist: could not save " + path + ": " + e.Message);
		}
	}

	/// <summary>
	/// Reads the file at path; a missing or unreadable file gives an empty list.
	/// </summary>
	public static GameEnginePlist Load(string path)
	{
		GameEnginePlist plist = new GameEnginePlist(path);
		if (!File.Exists(path))
		{
			return plist;
		}

		try
		{
			XElement dict;
			using (XmlReader reader = XmlReader.Create(path, new XmlReaderSettings { CheckCharacters = false }))
			{
				dict = XDocument.Load(reader).Root.Element("dict");
			}
			string key = null;
			foreach (XElement element in dict.Elements())
			{
				if (element.Name == "key")
				{
					key = element.Value;
					continue;
				}
				if (key == null)
				{
					continue;
				}
				switch (element.Name.LocalName)
				{
				case "integer":
					plist.values[key] = int.Parse(element.Value);
					break;
				case "true":
					plist.values[key] = true;
					break;
				case "false":
					plist.values[key] = false;
					break;
				case "string":
					plist.values[key] = element.Value;
					break;
				}
				key = null;
			}
		}
		catch (Exception e)
		{
			Debug.LogError("GameEnginePlist: could not read " + path + ": " + e.Message);
			plist.values.Clear();
		}
		return plist;
	}
}
