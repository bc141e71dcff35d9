/// <summary>
/// Board definitions; the lookup returns the first with an equal partial identifier, or null.
/// </summary>
public class BoardDatabase : EntityDatabase<BoardDefinition>
{
	public BoardDefinition FindBoardDefinitionWithPartialInAppId(string partialInAppId)
	{
		return entities.Find(delegate(BoardDefinition board) { return board.PartialIAPIdentifier == partialInAppId; });
	}
}
