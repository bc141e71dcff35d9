/// <summary>
/// The two character kinds; Scene builds one definition of each.
/// </summary>
public enum CharacterType
{
	Rookie,
	Veteran
}
