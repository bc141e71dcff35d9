using UnityEngine;

/// <summary>
/// The menu's views, under this object; overlay views are left once they are finished.
/// </summary>
public class GameMenu : MonoBehaviour
{
	public Game Game { get; private set; }
	public ViewStack OverlayViews { get; private set; }

	public void Initialize(Game game)
	{
		Game = game;
		View[] views = gameObject.GetComponentsInChildren<View>(true);
		OverlayViews = new ViewStack(views);
		foreach (View view in views)
		{
			if (view is IGameView)
			{
				((IGameView)view).Initialize(this);
			}
		}
	}

	private void Update()
	{
		IGameView top = OverlayViews.Top as IGameView;
		if (top != null && top.Finished)
		{
			OverlayViews.PopView();
		}
	}
}
