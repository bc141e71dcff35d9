// Stand-in for the Unity engine's PlayerPrefs (kept in memory), SystemInfo (read from .NET) and
// Application (opening a web page writes its address).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}

		public static string GetString(string key)
		{
			string value;
			return values.TryGetValue(key, out value) ? value : "";
		}

		/// <summary>
		/// Unity writes the values to disk; here they stay in memory for the program's run.
		/// </summary>
		public static void Save()
		{
		}

		public static void DeleteAll()
		{
			values.Clear();
		}
	}

	public static class SystemInfo
	{
		public static int systemMemorySize
		{
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
		}

		public static int processorCount
		{
			get { return Environment.ProcessorCount; }
		}
	}

	public static class Application
	{
		public static void OpenURL(string url)
		{
			Console.WriteLine("Open URL: " + url);
		}
	}
}
