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

	private void Awake()
	{
		Instance = this;
	}

	public void NewViewEvent(View view)
	{
		CurrentView = view;
	}
}
