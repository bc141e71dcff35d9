/*
 * Sets a message and button text with ShowMessage; a click then marks the box finished before
 * calling the callback given there, if there is one.
 */
using System;

public class MessageBoxView : View, IGameView
{
	public UILabel messageLabel;
	public UILabel buttonLabel;

	private Action onClosed;
	private bool finished;

	public bool Finished
	{
		get { return finished; }
	}

	public void Initialize(GameMenu gameMenu)
	{
	}

	public void ShowMessage(string message, string buttonText, Action onClosed)
	{
		messageLabel.text = message;
		buttonLabel.text = buttonText;
		this.onClosed = onClosed;
		// Reset so that a reused box reads as unfinished until it is clicked again.
		finished = false;
	}

	public void ButtonClicked()
	{
		finished = true;
		if (onClosed != null)
		{
			onClosed();
		}
	}
}
