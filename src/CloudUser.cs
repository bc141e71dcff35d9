/// <summary>
/// A service user holding only its id, which outside code can read but not set.
/// </summary>
public class CloudUser
{
	[JsonSerializable("_id")]
	public string CloudId { get; private set; }
}
