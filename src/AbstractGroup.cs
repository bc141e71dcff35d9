using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A group of buttons that a game controller's selection moves through.
/// </summary>
public abstract class AbstractGroup : MonoBehaviour
{
	public enum BehaviorOnEnter
	{
		GO_TO_FIRST,
		GO_TO_PREVIOUS,
		GO_TO_CLOSEST,
		GO_TO_CUSTOM
	}

	public BehaviorOnEnter behaviorOnEnter;
	public List<Transform> selectionRoots = new List<Transform>();
	public Transform customEntry;

	public List<Transform> activeSelectables = new List<Transform>();
	public int buttonIndex;

	/// <summary>
	/// The screen point the selection entered the group from.
	/// </summary>
	public Vector3 entryPoint;

	private Transform lastSelected;
	private bool isInGroup;

	public Camera CurrentCamera { get; set; }

	public bool IsInGroup
	{
		get { return isInGroup; }
		set
		{
			if (isInGroup != value)
			{
				isInGroup = value;
				OnIsInGroupChanged();
			}
		}
	}

	public Transform LastSelected
	{
		get { return lastSelected; }
		set
		{
			Transform previous = lastSelected;
			lastSelected = value;
			if (previous != value)
			{
				OnSelectedChanged(previous, value);
			}
		}
	}

	/// <summary>
	/// Takes the selection in from a screen point; the group's enter behaviour picks the button.
	/// </summary>
	public void Enter(Vector3 screenPoint)
	{
		entryPoint = screenPoint;
		LastSelected = null;
		IsInGroup = true;
		Refresh();
	}

	public void GoToFirst()
	{
		LastSelected = activeSelectables.Count > 0 ? activeSelectables[0] : null;
	}

	/// <summary>
	/// The button at the index selected before, or the last one when fewer remain.
	/// </summary>
	public void GoToPrevious()
	{
		LastSelected = activeSelectables.Count > 0 ? activeSelectables[Mathf.Min(Mathf.Max(buttonIndex, 0), activeSelectables.Count - 1)] : null;
	}

	/// <summary>
	/// The button nearest to the entry point on screen.
	/// </summary>
	public void GoToClosest()
	{
		Transform closest = null;
		float best = float.MaxValue;
		foreach (Transform button in activeSelectables)
		{
			float distance = ScreenDistance(button, entryPoint);
			if (distance < best)
			{
				best = distance;
				closest = button;
			}
		}
		LastSelected = closest;
	}

	/// <summary>
	/// The button chosen for this group, when it is active; else the first.
	/// </summary>
	public void GoToCustom()
	{
		if (activeSelectables.Contains(customEntry))
		{
			LastSelected = customEntry;
		}
		else
		{
			GoToFirst();
		}
	}

	public float ScreenDistance(Transform button, Vector3 point)
	{
		Vector3 p = CurrentCamera.WorldToScreenPoint(button.position);
		float dx = p.x - point.x;
		float dy = p.y - point.y;
		return dx * dx + dy * dy;
	}

	public abstract Vector2 MoveSelected(ControllerInputManager.Direction direction);

	protected abstract void OnIsInGroupChanged();

	protected abstract void OnSelectedChanged(Transform previous, Transform current);

	public abstract void Refresh();

	public abstract void ViewChanged();
}
