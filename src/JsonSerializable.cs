using System;
using System.Collections.Generic;

/// <summary>
/// Marks a property that JsonSerializer reads and writes under the given key.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class JsonSerializable : Attribute
{
	private static readonly Dictionary<Type, Dictionary<string, string>> renamedKeys = new Dictionary<Type, Dictionary<string, string>>();

	public JsonSerializable(string name) : this(name, JsonOption.None, null)
	{
	}

	public JsonSerializable(string name, JsonOption option, Type type)
	{
		Name = name;
		Type = type;
	}

	public string Name { get; private set; }

	/// <summary>
	/// The element type of a Container.
	/// </summary>
	public Type Type { get; private set; }

	/// <summary>
	/// Registers keys of the type that were renamed: data saved under an old key is read under its
	/// new one.
	/// </summary>
	public static void CheckDeprecated(Type type, Dictionary<string, string> renamedKeys)
	{
		JsonSerializable.renamedKeys[type] = renamedKeys;
	}

	public static Dictionary<string, string> GetRenamedKeys(Type type)
	{
		Dictionary<string, string> keys;
		renamedKeys.TryGetValue(type, out keys);
		return keys;
	}
}
