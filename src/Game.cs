/// <summary>
/// The running game.
/// </summary>
public class Game
{
	public GameCamera gameCamera;

	public Game(GameDirector director, GameCamera gameCamera, GameMenu gameMenu)
	{
		Director = director;
		this.gameCamera = gameCamera;
		GameMenu = gameMenu;
	}

	public GameDirector Director { get; private set; }
	public GameMenu GameMenu { get; private set; }

	/// <summary>
	/// The current character's special ability is the one active in the game.
	/// </summary>
	public bool IsSpecialAbilityActive(SpecialAbility ability)
	{
		Character current = Director.UserSettings.Characters.Current;
		return current != null && current.Definition.Ability == ability;
	}
}
