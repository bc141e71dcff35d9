/*
 * Shows one named group of alternative objects at a time, and within that group only the objects
 * whose width range contains the box's current width. The group index is read by Load and written
 * by Save. Setting SelectedSwitch reapplies visibility through Refresh, which reads the width from
 * the Boundable. Awake uses the Boundable on the same object when none is assigned, and sets its
 * MovePivot flag.
 */
using UnityEngine;
using System;

[ExecuteInEditMode()]
public class BoundableObjectSwitch : MonoBehaviour, IGameElementHelper
{
	public PivotSwitch[] pivots;
	public Boundable boundable;

	private int selectedSwitch;

	[System.Serializable]
	public class PivotSwitch
	{
		public string name;
		public Switch[] switches;

		public void SetActive(bool active, float width)
		{
			if (!active)
			{
				for (int i = 0; i < switches.Length; i++)
				{
					switches[i].gameObject.SetActive(false);
				}

				return;
			}

			for (int i = 0; i < switches.Length; i++)
			{
				// The range is half-open. With minWidth 1 and maxWidth 2, a width of 2 hides the
				// object, so neighbouring ranges can share an edge without both showing.
				switches[i].gameObject.SetActive(width >= switches[i].minWidth && width < switches[i].maxWidth);
			}
		}
	}

	[System.Serializable]
	public class Switch
	{
		public float minWidth;
		public float maxWidth;
		public GameObject gameObject;
	}

	private void Awake()
	{
		if (boundable == null)
		{
			boundable = GetComponent<Boundable>();
		}

		if (boundable != null)
		{
			boundable.MovePivot = true;
		}
	}

	public void Load(SerializerHelper serializer)
	{
		selectedSwitch = serializer.LoadInt();
	}

	[ShowInPrefab(false)]
	public int SelectedSwitch
	{
		get
		{
			return selectedSwitch;
		}

		set
		{
			// Equal values return early, so Refresh runs only on a real change.
			if (value == selectedSwitch)
			{
				return;
			}

			selectedSwitch = value;
			Refresh();
		}
	}

	public void Refresh()
	{
		if (pivots == null)
		{
			return;
		}

		// Width is the box's local x size.
		float width = boundable.Bounds.size.x;

		// Out-of-range selections are clamped. For example, -3 picks group 0, and 7 with three
		// groups picks group 2.
		int idx = selectedSwitch < 0 ? 0 : selectedSwitch;
		
		if (idx >= pivots.Length)
		{
			idx = pivots.Length - 1;
		}
		
		for (int p = 0; p < pivots.Length; p++)
		{
			pivots[p].SetActive(p == idx, width);
		}
	}

	public void Save(SerializerHelper serializer)
	{
		serializer.Save(selectedSwitch);
	}
}
