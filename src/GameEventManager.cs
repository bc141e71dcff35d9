/// <summary>
/// Receives the game's events.
/// </summary>
public class GameEventManager
{
}
