/*
 * Provides controller navigation within a group of buttons, where the buttons are the colliders
 * found under the selection roots. Refresh rebuilds that list and picks a camera. It then sorts
 * the buttons by screen position for horizontal or vertical groups, or through a subclass's
 * SortCustom. When the group is entered with no usable selection, Refresh chooses one by the enter
 * behaviour. MoveSelected then steps buttonIndex along the sorted order and leaves the group at
 * either end. The selected button blinks through a Fiber that restarts whenever the selection or
 * group membership changes, and stops when the view changes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Fibers;

using Object = UnityEngine.Object;

public class ButtonGroup : AbstractGroup
{
	/// <summary>
	/// Reused buffer, refilled with the blinking button's renderers each time a blink starts.
	/// </summary>
	private List<MeshRenderer> renderers = new List<MeshRenderer>();

	public enum GroupType
	{
		HORIZONTAL,
		VERTICAL,
		CUSTOM
	}
	
	public GroupType groupType;

	private Fiber blinkFiber;

	private IEnumerator BlinkButton(Transform button)
	{
		renderers.Clear();
		renderers.AddRange(button.gameObject.GetComponents<MeshRenderer>());
		renderers.AddRange(button.GetComponentsInChildren<MeshRenderer>());

		// Yields a delegate that re-enables every renderer as the fiber's exit action, so the
		// button is not left hidden when the blink is terminated.
		yield return new Fiber.OnExit(delegate
		{
			foreach (MeshRenderer renderer in renderers)
			{
				renderer.enabled = true;
			}
		});
		
		// Loops until terminated: 0.3 s hidden, then 0.3 s shown, for a 0.6 s cycle.
		while (true)
		{
			foreach (MeshRenderer renderer in renderers)
			{
				renderer.enabled = false;
			}
			
			yield return new Fiber.Wait(0.3f);
			
			foreach (MeshRenderer renderer in renderers)
			{
				renderer.enabled = true;
			}
			
			yield return new Fiber.Wait(0.3f);
		}
	}

	/// <summary>
	/// Returns the selected button's screen x,y. Past an end, the index is clamped, IsInGroup
	/// becomes false, and the unchanged selection's position is returned. For example, with three
	/// buttons at index 2, RIGHT makes the index 3, which clamps back to 2 and leaves the group.
	/// </summary>
	public override Vector2 MoveSelected(ControllerInputManager.Direction direction)
	{
		if (groupType == GroupType.HORIZONTAL)
		{
			if (direction == ControllerInputManager.Direction.LEFT)
			{
				buttonIndex--;

				if (buttonIndex < 0)
				{
					buttonIndex = 0;
					IsInGroup = false;
				}
				else
				{
					LastSelected = activeSelectables[buttonIndex];
				}

				Vector3 p = CurrentCamera.WorldToScreenPoint(LastSelected.transform.position);
				
				return new Vector2(p.x, p.y);
			}
			else if (direction == ControllerInputManager.Direction.RIGHT)
			{
				buttonIndex++;
				
				if (buttonIndex >= activeSelectables.Count)
				{
					buttonIndex = activeSelectables.Count - 1;
					IsInGroup = false;
				}
				else
				{
					LastSelected = activeSelectables[buttonIndex];
				}
				
				Vector3 p = CurrentCamera.WorldToScreenPoint(LastSelected.transform.position);
				
				return new Vector2(p.x, p.y);
			}
		}
		else if (groupType == GroupType.VERTICAL)
		{
			// DOWN lowers the index because the vertical sort orders by increasing screen y, and
			// screen y grows upward.
			if (direction == ControllerInputManager.Direction.DOWN)
			{
				buttonIndex--;
				
				if (buttonIndex < 0)
				{
					buttonIndex = 0;
					IsInGroup = false;
				}
				else
				{
					LastSelected = activeSelectables[buttonIndex];
				}
				
				Vector3 p = CurrentCamera.WorldToScreenPoint(LastSelected.transform.position);

				Debug.DrawRay(CurrentCamera.ScreenToWorldPoint(p), Vector3.up);
				
				return new Vector2(p.x, p.y);
			}
			else if (direction == ControllerInputManager.Direction.UP)
			{
				buttonIndex++;
				
				if (buttonIndex >= activeSelectables.Count)
				{
					buttonIndex = activeSelectables.Count - 1;
					IsInGroup = false;
				}
				else
				{
					LastSelected = activeSelectables[buttonIndex];
				}
				
				Vector3 p = CurrentCamera.WorldToScreenPoint(LastSelected.transform.position);
				
				return new Vector2(p.x, p.y);
			}
		}
		
		// A direction across the group's axis, such as UP in a horizontal group, leaves the group.
		IsInGroup = false;
		Vector3 pos = CurrentCamera.WorldToScreenPoint(LastSelected.transform.position);

		return new Vector2(pos.x, pos.y);
	}

	protected override void OnIsInGroupChanged()
	{
		// Any running blink stops. A new one starts only when the group is entered with a
		// selection.
		if (blinkFiber != null)
		{
			blinkFiber.Terminate();
		}
		
		if (IsInGroup && LastSelected != null)
		{
			blinkFiber = new Fiber(BlinkButton(LastSelected));
		}
	}

	protected override void OnSelectedChanged(Transform previous, Transform current)
	{
		if (blinkFiber != null)
		{
			blinkFiber.Terminate();
		}
		
		if (current != null)
		{
			blinkFiber = new Fiber(BlinkButton(current));
		}
	}

	public override void Refresh()
	{
		// Uses the UI camera for this object's layer, overridden below by the first Camera found
		// under any selection root.
		UICamera c = UICamera.FindCameraForLayer(gameObject.layer);

		if (c != null)
		{
			CurrentCamera = c.cachedCamera;
		}

		Camera newCam = null;

		// The active buttons (objects with a collider) under the selection roots.
		activeSelectables.Clear();
		
		foreach (Transform t in selectionRoots)
		{
			if (t != null && newCam == null)
			{
				newCam = t.gameObject.GetComponentInChildren<Camera>();
			}

			if (t != null)
			{
				// The false argument collects colliders only on active objects.
				foreach (Collider button in t.gameObject.GetComponentsInChildren<Collider>(false))
				{
					activeSelectables.Add(button.transform);
				}
			}
		}
		
		if (newCam != null)
		{
			CurrentCamera = newCam;
		}
		
		if (activeSelectables.Count == 0)
		{
			LastSelected = null;
			buttonIndex = -1;
		}
		
		// A selection no longer in the list is dropped, so the enter behaviour below picks a new
		// one.
		if (LastSelected != null && !activeSelectables.Contains(LastSelected))
		{
			LastSelected = null;
			buttonIndex = -1;
		}
		
		switch (groupType)
		{
		case GroupType.HORIZONTAL:
			SortHorizontal(activeSelectables);
			break;
		case GroupType.VERTICAL:
			SortVertical(activeSelectables);
			break;
		case GroupType.CUSTOM:
			SortCustom(activeSelectables);
			break;
		}

		if (IsInGroup)
		{
			if (LastSelected == null || !LastSelected.gameObject.activeInHierarchy)
			{
				if (LastSelected != null && !LastSelected.gameObject.activeInHierarchy)
				{
					entryPoint = CurrentCamera.WorldToScreenPoint(LastSelected.transform.position);
				}

				// Runs only when inside the group with no usable selection.
				switch (behaviorOnEnter)
				{
					case BehaviorOnEnter.GO_TO_FIRST:
						GoToFirst();
						break;
					
					case BehaviorOnEnter.GO_TO_PREVIOUS:
						GoToPrevious();
						break;
					
					case BehaviorOnEnter.GO_TO_CLOSEST:
						GoToClosest();
						break;

					case BehaviorOnEnter.GO_TO_CUSTOM:
						GoToCustom();
						break;
				}
			}
		}

		// buttonIndex is realigned to the selection's place in the sorted list. With no selection
		// it becomes 0, replacing the -1 set above.
		if (LastSelected != null)
		{
			buttonIndex = activeSelectables.IndexOf(LastSelected);
		}
		else
		{
			buttonIndex = 0;
		}
	}

	protected virtual void SortCustom(List<Transform> buttons)
	{
		// Override this layout the buttons in a custom way.
	}
	
	private void SortHorizontal(List<Transform> buttons)
	{
		buttons.Sort(delegate(Transform b1, Transform b2) {

			Vector3 p1 = CurrentCamera.WorldToScreenPoint(b1.position);
			Vector3 p2 = CurrentCamera.WorldToScreenPoint(b2.position);

			// The int cast truncates the pixel difference, so buttons less than one pixel apart
			// compare equal and have no guaranteed relative order.
			return (int)(p1.x - p2.x);
		});
	}
	
	private void SortVertical(List<Transform> buttons)
	{
		buttons.Sort(delegate(Transform b1, Transform b2) {
			
			Vector3 p1 = CurrentCamera.WorldToScreenPoint(b1.position);
			Vector3 p2 = CurrentCamera.WorldToScreenPoint(b2.position);
			
			return (int)(p1.y - p2.y);
		});
	}

	public override void ViewChanged()
	{
		IsInGroup = false;

		if (blinkFiber != null)
		{
			blinkFiber.Terminate();
		}
	}
}
