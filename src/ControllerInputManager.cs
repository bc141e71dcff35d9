using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a game controller's selection through the buttons of the view in front.
/// </summary>
public class ControllerInputManager : MonoBehaviour
{
	public enum Direction
	{
		LEFT,
		RIGHT,
		UP,
		DOWN
	}

	public static ControllerInputManager Instance { get; private set; }

	public View CurrentView { get; private set; }

	private AbstractGroup[] groups = new AbstractGroup[0];
	private AbstractGroup currentGroup;

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The view in front changed: its button groups take over from the last view's, and the
	/// selection enters the first of them.
	/// </summary>
	public void NewViewEvent(View view)
	{
		foreach (AbstractGroup group in groups)
		{
			group.ViewChanged();
		}
		CurrentView = view;
		groups = view.gameObject.GetComponentsInChildren<AbstractGroup>(false);
		RefreshGroups();
		currentGroup = groups.Length > 0 ? groups[0] : null;
		if (currentGroup != null)
		{
			currentGroup.Enter(Vector3.zero);
		}
	}

	public void RefreshGroups()
	{
		foreach (AbstractGroup group in groups)
		{
			group.Refresh();
		}
	}

	/// <summary>
	/// A direction pressed on the controller moves the selection; when it leaves a group, it goes
	/// on into the group nearest the point where it left, or back into the same one when there is
	/// no other.
	/// </summary>
	public void DirectionPressed(Direction direction)
	{
		if (currentGroup == null)
		{
			return;
		}

		Vector2 point = currentGroup.MoveSelected(direction);
		if (currentGroup.IsInGroup)
		{
			return;
		}
		Vector3 screenPoint = new Vector3(point.x, point.y, 0);
		AbstractGroup nearest = currentGroup;
		float best = float.MaxValue;
		foreach (AbstractGroup group in groups)
		{
			if (group == currentGroup)
			{
				continue;
			}
			foreach (Transform button in group.activeSelectables)
			{
				float distance = group.ScreenDistance(button, screenPoint);
				if (distance < best)
				{
					best = distance;
					nearest = group;
				}
			}
		}
		currentGroup = nearest;
		currentGroup.Enter(screenPoint);
	}
}
