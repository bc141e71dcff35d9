/*
 * Maps objects to Hashtables and back through their JsonSerializable properties, and Hashtables to
 * JSON text and back. Serialize first reduces a value to Hashtables, ArrayLists and plain values
 * with ToJsonValue, then Write emits them. Deserialize builds the same shapes with Read, and
 * HashtableToObject fills typed objects from them through FromJsonValue. The renamed-key table
 * kept by JsonSerializable is the only shared state; it is read when objects are filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

/// <summary>
/// Converts objects to and from Hashtables through their JsonSerializable properties, and
/// Hashtables to and from JSON text. Parsed numbers are always double, objects Hashtable and arrays
/// ArrayList.
/// </summary>
public static class JsonSerializer
{
	public static T HashtableToObject<T>(Hashtable table) where T : new()
	{
		return (T)HashtableToObject(typeof(T), table);
	}

	public static object HashtableToObject(Type type, Hashtable table)
	{
		// The true flag lets types with a non-public parameterless constructor be built. A
		// property whose key is missing keeps whatever value that constructor gave it.
		object obj = Activator.CreateInstance(type, true);
		Dictionary<string, string> renamed = JsonSerializable.GetRenamedKeys(type);
		foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			JsonSerializable attribute = property.GetCustomAttribute<JsonSerializable>(true);
			if (attribute == null)
			{
				continue;
			}
			string key = attribute.Name;
			// This only runs when the current key is absent. Each renamed entry maps an old key to
			// the current one, so data saved under the old key is still read. If several old keys
			// are present, the last one enumerated wins.
			if (!table.ContainsKey(key) && renamed != null)
			{
				foreach (KeyValuePair<string, string> pair in renamed)
				{
					if (pair.Value == key && table.ContainsKey(pair.Key))
					{
						key = pair.Key;
					}
				}
			}
			if (table.ContainsKey(key))
			{
				property.SetValue(obj, FromJsonValue(table[key], property.PropertyType, attribute.Type));
			}
		}
		return obj;
	}

	private static object FromJsonValue(object value, Type type, Type elementType)
	{
		if (value == null)
		{
			return null;
		}
		// An array becomes a List of the attribute's element type only when that type is given,
		// and each item is converted to it. Without an element type, the ArrayList falls through
		// unchanged.
		if (value is ArrayList && elementType != null)
		{
			IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
			foreach (object item in (ArrayList)value)
			{
				list.Add(FromJsonValue(item, elementType, null));
			}
			return list;
		}
		// Nested objects are filled recursively, unless the property itself holds a raw Hashtable
		// or object, as the configuration tables do.
		if (value is Hashtable && type != typeof(Hashtable) && type != typeof(object))
		{
			return HashtableToObject(type, (Hashtable)value);
		}
		if (type.IsEnum)
		{
			// Serialize writes enums as numbers, which parse back as doubles; 2.0 gives the member
			// whose value is 2. Names in strings are parsed too.
			return value is string ? Enum.Parse(type, (string)value) : Enum.ToObject(type, Convert.ToInt32(value));
		}
		// Parsed numbers are doubles, so an int property receives 12.0 converted to 12. Values
		// already of the property's type pass through unchanged.
		return type == typeof(object) || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type);
	}

	public static Hashtable ObjectToHashtable(object obj)
	{
		Hashtable table = new Hashtable();
		foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			JsonSerializable attribute = property.GetCustomAttribute<JsonSerializable>(true);
			if (attribute != null)
			{
				table[attribute.Name] = ToJsonValue(property.GetValue(obj));
			}
		}
		return table;
	}

	private static object ToJsonValue(object value)
	{
		// A Hashtable is passed on whole, and Write converts its entries when it reaches them.
		if (value == null || value is string || value is Hashtable || value.GetType().IsPrimitive)
		{
			return value;
		}
		if (value is Enum)
		{
			return Convert.ToInt32(value);
		}
		// Lists and arrays become ArrayLists, with each item converted in turn.
		if (value is IList)
		{
			ArrayList list = new ArrayList();
			foreach (object item in (IList)value)
			{
				list.Add(ToJsonValue(item));
			}
			return list;
		}
		return ObjectToHashtable(value);
	}

	public static ArrayList GenericListToArrayList<T>(List<T> list)
	{
		return (ArrayList)ToJsonValue(list);
	}

	/// <summary>
	/// JSON text of a Hashtable, ArrayList, plain value, or object with JsonSerializable properties.
	/// </summary>
	public static string Serialize(object value)
	{
		MemoryStream stream = new MemoryStream();
		using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
		{
			Write(writer, ToJsonValue(value));
		}
		// The stream is read only after the using block, because disposing the writer flushes its
		// buffered bytes into the stream.
		return Encoding.UTF8.GetString(stream.ToArray());
	}

	private static void Write(Utf8JsonWriter writer, object value)
	{
		if (value == null)
		{
			writer.WriteNullValue();
		}
		else if (value is string)
		{
			writer.WriteStringValue((string)value);
		}
		else if (value is bool)
		{
			writer.WriteBooleanValue((bool)value);
		}
		else if (value is Hashtable)
		{
			writer.WriteStartObject();
			foreach (DictionaryEntry entry in (Hashtable)value)
			{
				// Keys may be any object; the ToString of each key becomes the property name.
				writer.WritePropertyName(entry.Key.ToString());
				Write(writer, ToJsonValue(entry.Value));
			}
			writer.WriteEndObject();
		}
		else if (value is ArrayList)
		{
			writer.WriteStartArray();
			foreach (object item in (ArrayList)value)
			{
				Write(writer, ToJsonValue(item));
			}
			writer.WriteEndArray();
		}
		else
		{
			writer.WriteNumberValue(Convert.ToDouble(value));
		}
	}

	/// <summary>
	/// Parses JSON text into Hashtables, ArrayLists, strings, doubles, bools and nulls.
	/// </summary>
	public static object Deserialize(string json)
	{
		using (JsonDocument document = JsonDocument.Parse(json))
		{
			// Read copies every value into Hashtables and ArrayLists before the document is
			// disposed, since its elements cannot be read after disposal.
			return Read(document.RootElement);
		}
	}

	private static object Read(JsonElement element)
	{
		switch (element.ValueKind)
		{
		case JsonValueKind.Object:
			Hashtable table = new Hashtable();
			foreach (JsonProperty property in element.EnumerateObject())
			{
				// A repeated property name keeps its last value.
				table[property.Name] = Read(property.Value);
			}
			return table;
		case JsonValueKind.Array:
			ArrayList list = new ArrayList();
			foreach (JsonElement item in element.EnumerateArray())
			{
				list.Add(Read(item));
			}
			return list;
		case JsonValueKind.String:
			return element.GetString();
		case JsonValueKind.Number:
			return element.GetDouble();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		default:
			return null;
		}
	}
}
