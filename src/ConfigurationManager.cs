/*
 * Reads the Configuration text asset from Resources once, on construction, and parses its JSON
 * into Config.
 */
using System.Collections;
using UnityEngine;

public class ConfigurationManager
{
	public ConfigurationManager()
	{
		string json = Resources.Load<TextAsset>("Configuration").text;
		Config = JsonSerializer.HashtableToObject<Configuration>((Hashtable)JsonSerializer.Deserialize(json));
	}

	public Configuration Config { get; private set; }
}
