/// <summary>
/// Something the player owns, made from its definition; saved with the user settings.
/// </summary>
public class Entity<T, D> where T : Entity<T, D> where D : EntityDefinition<D>
{
	private string definitionId;

	public D Definition { get; set; }

	/// <summary>
	/// Saved in place of the definition, which is found again by it when the settings load.
	/// </summary>
	[JsonSerializable("definition")]
	public string DefinitionId
	{
		get { return Definition != null ? Definition.id : definitionId; }
		set { definitionId = value; }
	}
}
