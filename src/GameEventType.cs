/// <summary>
/// The kinds of game event that GameEventManager keeps a total for.
/// </summary>
public enum GameEventType
{
	BuyCharacter
}
