/// <summary>
/// Abilities named after the five PowerupType values, in the same order.
/// </summary>
public enum SpecialAbility
{
	BoostMagnet,
	BoostCloud,
	BoostScore2x,
	BoostRocket,
	BoostShield
}
