/// <summary>
/// The two directions a view fade can run: in or out.
/// </summary>
public enum IViewFadeDirection
{
	In,
	Out
}
