/// <summary>
/// The running game.
/// </summary>
public class Game
{
	public GameCamera gameCamera;

	public Game(GameCamera gameCamera)
	{
		this.gameCamera = gameCamera;
	}
}
