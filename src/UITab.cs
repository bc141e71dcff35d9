using System;
using UnityEngine;

/// <summary>
/// A row of tab buttons; tapping one selects its index.
/// </summary>
public class UITab : MonoBehaviour
{
	private int tabIndex;

	public event Action<int> TabIndexChanged;

	public int TabIndex
	{
		get { return tabIndex; }
	}

	public void TabClicked(int index)
	{
		if (index != tabIndex)
		{
			tabIndex = index;
			if (TabIndexChanged != null)
			{
				TabIndexChanged(index);
			}
		}
	}
}
