using System;

/// <summary>
/// Tells how tokens are collected; calls back when it is closed.
/// </summary>
public class TokenInfoView : View, IGameView
{
	private Action onClosed;
	private bool finished;

	public bool Finished
	{
		get { return finished; }
	}

	public void Initialize(GameMenu gameMenu)
	{
	}

	public void Show(Action onClosed)
	{
		this.onClosed = onClosed;
		finished = false;
	}

	public void CloseClicked()
	{
		finished = true;
		onClosed();
	}
}
