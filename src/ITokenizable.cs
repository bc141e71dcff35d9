/// <summary>
/// Something that can be won by collecting tokens.
/// </summary>
public interface ITokenizable
{
	string TokenID { get; set; }
}
