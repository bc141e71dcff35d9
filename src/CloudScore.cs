/// <summary>
/// One score as the game service sends it, mapped field by field from JSON.
/// </summary>
public class CloudScore
{
	[JsonSerializable("userId")]
	public string UserId { get; set; }

	[JsonSerializable("leaderboard")]
	public int Leaderboard { get; set; }

	[JsonSerializable("score")]
	public int Score { get; set; }

	[JsonSerializable("videoId")]
	public int VideoId { get; set; }
}
