/// <summary>
/// In the order of CharacterDatabase.powerupValues.
/// </summary>
public enum PowerupType
{
	Magnet,
	Cloud,
	Score2x,
	Rocket,
	Shield
}
