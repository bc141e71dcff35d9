public enum SpecialAbility
{
	None,
	BoostMagnet,
	BoostCloud,
	BoostScore2x,
	BoostRocket,
	BoostShield
}
