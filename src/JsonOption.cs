public enum JsonOption
{
	None,
	/// <summary>
	/// The property is a list of elements of the type given with it.
	/// </summary>
	Container
}
