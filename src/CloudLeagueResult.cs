/// <summary>
/// A league in which the player has a result waiting.
/// </summary>
public class CloudLeagueResult
{
	[JsonSerializable("leaderboard")]
	public int Leaderboard { get; set; }

	[JsonSerializable("leagueId")]
	public int LeagueId { get; set; }

	[JsonSerializable("periodId")]
	public int PeriodId { get; set; }
}
