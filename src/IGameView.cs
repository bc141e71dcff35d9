/// <summary>
/// A view of the game menu; the menu leaves it once it is finished.
/// </summary>
public interface IGameView
{
	void Initialize(GameMenu gameMenu);
	bool Finished { get; }
}
