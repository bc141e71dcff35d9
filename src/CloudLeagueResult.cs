/// <summary>
/// Where a player's score placed in a league.
/// </summary>
public class CloudLeagueResult
{
	[JsonSerializable("_id")]
	public string CloudId { get; private set; }

	[JsonSerializable("leaderboard")]
	public int Leaderboard { get; set; }

	[JsonSerializable("leagueId")]
	public int LeagueId { get; set; }

	[JsonSerializable("periodId")]
	public int PeriodId { get; set; }

	[JsonSerializable("score")]
	public int Score { get; set; }

	[JsonSerializable("rank")]
	public int Rank { get; set; }
}
