/// <summary>
/// A kind of token: the icon shown, and how many win what it is for.
/// </summary>
public class TokenDefinition
{
	[JsonSerializable("id")]
	public string ID { get; set; }

	[JsonSerializable("icon")]
	public string Icon { get; set; }

	[JsonSerializable("amount")]
	public int Amount { get; set; }
}
