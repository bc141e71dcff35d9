/*
 * Keeps two animation databases per character: a menu set and a game set. Both are loaded from
 * Resources using path strings looked up by database type. LoadAndAttachMenuAnimations swaps the
 * menu set only when the type changes or is forced. The game set is loaded using the type last
 * recorded there, so the menu call must come first. Lookups search the menu set before the game
 * set, and unloading detaches clips from the Animation before releasing each one.
 */
using System;
using UnityEngine;

public class CharacterAnimationDatabase : MonoBehaviour
{
	[Serializable]
	public class DatabaseReference
	{
		public string databaseType;
		public string MenuDatabase;
		public string GameDatabase;
	}

	public DatabaseReference[] databases;

	private string currentDatabaseType;

	private AnimationDatabase gameAnimationDatabase;
	private AnimationDatabase menuAnimationDatabase;

	public AnimationDatabase GameAnimationDatabase { get { return gameAnimationDatabase; } }
	public AnimationDatabase MenuAnimationDatabase { get { return menuAnimationDatabase; } }

	/// <summary>
	/// Returns the first entry whose type matches; an unknown or null type falls back to the first
	/// entry.
	/// </summary>
	private DatabaseReference FindDatabase(string databaseType)
	{
		for (int i = 0; i < databases.Length; i++)
		{
			if (databases[i].databaseType == databaseType)
				return databases[i];
		}
		return databases[0];
	}

	/// <summary>
	/// Menu entries win over game entries of the same name; the game set is only searched while it
	/// is loaded.
	/// </summary>
	public AnimationDatabase.AnimationEntry GetAnimation(string name)
	{
		AnimationDatabase.AnimationEntry entry = menuAnimationDatabase.GetAnimation(name);
		if (entry == null && gameAnimationDatabase != null)
		{
			entry = gameAnimationDatabase.GetAnimation(name);
		}
		return entry;
	}

	public float GetDuration(string name)
	{
		return GetAnimation(name).clip.length;
	}

	public void Initialize()
	{
		menuAnimationDatabase = null;
		gameAnimationDatabase = null;
		currentDatabaseType = null;
	}
	
	public void LoadAndAttachMenuAnimations(string databaseType, Animation animation, bool force = false)
	{
		// Passing the same type again does nothing unless force is set.
		if (currentDatabaseType != databaseType || force)
		{
			currentDatabaseType = databaseType;
			// The old set is detached before its clips are unloaded, so the Animation keeps no
			// reference to a released clip.
			if (menuAnimationDatabase != null)
			{
				menuAnimationDatabase.DetachFromAnimation(animation);
				foreach (AnimationDatabase.AnimationEntry entry in menuAnimationDatabase.animations)
				{
					Resources.UnloadAsset(entry.clip);
				}
				menuAnimationDatabase.animations.Clear();
				menuAnimationDatabase = null;
			}
			DatabaseReference reference = FindDatabase(currentDatabaseType);
			menuAnimationDatabase = Resources.Load<AnimationDatabase>(reference.MenuDatabase);
			menuAnimationDatabase.AttachToAnimation(animation);
		}
	}

	public void LoadGameAnimationDatabase()
	{
		DatabaseReference reference = FindDatabase(currentDatabaseType);
		gameAnimationDatabase = Resources.Load<AnimationDatabase>(reference.GameDatabase);
	}

	public void LoadGameAnimationDatabaseAndAttachToAnimation(Animation animation)
	{
		LoadGameAnimationDatabase();
		gameAnimationDatabase.AttachToAnimation(animation);
	}

	public void UnloadGameAnimationDatabaseAndDetachFromAnimation(Animation animation)
	{
		gameAnimationDatabase.DetachFromAnimation(animation);
		foreach (AnimationDatabase.AnimationEntry entry in gameAnimationDatabase.animations)
		{
			Resources.UnloadAsset(entry.clip);
		}
		gameAnimationDatabase.animations.Clear();
		gameAnimationDatabase = null;
	}
}
