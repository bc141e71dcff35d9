using System;

/// <summary>
/// Marks a level element's property for the level editor; show tells whether the prefab's own
/// value is shown as well.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class ShowInPrefab : Attribute
{
	public ShowInPrefab(bool show)
	{
		Show = show;
	}

	public bool Show { get; private set; }
}
