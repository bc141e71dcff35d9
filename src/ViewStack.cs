using System.Collections.Generic;

/// <summary>
/// Views shown over one another; the last pushed is on top.
/// </summary>
public class ViewStack
{
	private readonly View[] views;
	private readonly List<View> shown = new List<View>();

	public ViewStack(View[] views)
	{
		this.views = views;
	}

	public View Top
	{
		get { return shown.Count > 0 ? shown[shown.Count - 1] : null; }
	}

	/// <summary>
	/// Shows and enters the view of the type, on top of the others.
	/// </summary>
	public T PushView<T>() where T : View
	{
		foreach (View view in views)
		{
			if (view is T)
			{
				shown.Remove(view);
				shown.Add(view);
				FiberCtrl.Pool.Run(view.Enter());
				return (T)view;
			}
		}
		return null;
	}

	public void PopView()
	{
		View view = Top;
		shown.Remove(view);
		FiberCtrl.Pool.Run(view.Leave());
	}
}
