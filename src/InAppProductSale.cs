/// <summary>
/// A sale read from JSON; InAppProduct.Amount divides by 100 minus PercentageOff.
/// </summary>
public class InAppProductSale
{
	[JsonSerializable("percentageOff")]
	public int PercentageOff { get; set; }
}
