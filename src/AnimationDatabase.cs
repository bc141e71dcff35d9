/*
 * Holds named clips and copies them into or out of an Animation component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of animation clips by name, kept as an asset in Resources.
/// </summary>
public class AnimationDatabase : ScriptableObject
{
	[Serializable]
	public class AnimationEntry
	{
		public string name;
		public AnimationClip clip;
	}

	public List<AnimationEntry> animations = new List<AnimationEntry>();

	/// <summary>
	/// Returns the first entry with that name, or null if none has it.
	/// </summary>
	public AnimationEntry GetAnimation(string name)
	{
		foreach (AnimationEntry entry in animations)
		{
			if (entry.name == name)
			{
				return entry;
			}
		}
		return null;
	}

	public void AttachToAnimation(Animation animation)
	{
		foreach (AnimationEntry entry in animations)
		{
			animation.AddClip(entry.clip, entry.name);
		}
	}

	public void DetachFromAnimation(Animation animation)
	{
		foreach (AnimationEntry entry in animations)
		{
			// Removal goes by clip, so the names given on attach play no part here.
			animation.RemoveClip(entry.clip);
		}
	}
}
