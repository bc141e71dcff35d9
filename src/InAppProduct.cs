/// <summary>
/// A product of the app store, with the game's information on it.
/// </summary>
public class InAppProduct
{
	public InAppProduct(string identifier, InAppProductTactileInfo tactileInfo)
	{
		Identifier = identifier;
		TactileInfo = tactileInfo;
	}

	public string Identifier { get; private set; }

	public InAppProductTactileInfo TactileInfo { get; private set; }
}
