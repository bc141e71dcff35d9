// Stand-in for the Unity engine's Resources and its asset types (TextAsset, Texture2D, ScriptableObject).
// Asset files are not written: text assets are read from the program's Resources folder, and every
// other asset is what the host registered under its path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>
		/// Registers an asset under a path (stand-in only). A GameObject becomes a prefab: it and
		/// its children get no messages until they are instantiated.
		/// </summary>
		public static void Add(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null)
			{
				bool was = go.activeInHierarchy;
				go.asset = true;
				go.ActivationChanged(was);
			}
			assets[path] = asset;
		}

		/// <summary>
		/// A prefab is returned as registered; any other asset is read afresh as a copy of what was
		/// registered, as when it is loaded again from its file. A missing texture is blank.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(TextAsset))
			{
				string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
				string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
				if (files.Length == 0)
				{
					return null;
				}
				TextAsset text = new TextAsset();
				text.name = path;
				text.text = File.ReadAllText(files[0]);
				return (T)(Object)text;
			}
			Object asset;
			if (!assets.TryGetValue(path, out asset) || !(asset is T))
			{
				return typeof(T) == typeof(Texture2D) ? (T)(Object)Blank(path) : null;
			}
			return asset is GameObject ? (T)asset : (T)Object.Instantiate(asset);
		}

		private static Texture2D Blank(string path)
		{
			Texture2D texture = new Texture2D();
			texture.name = path;
			return texture;
		}

		/// <summary>
		/// Unity frees the asset's memory and reads it again when it is next used; the stand-in holds
		/// no asset data of its own, so there is nothing to free.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload)
		{
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Texture2D : Object
	{
	}

	public class ScriptableObject : Object
	{
	}
}
