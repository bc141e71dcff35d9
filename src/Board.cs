/// <summary>
/// An entity of BoardDefinition that adds no members.
/// </summary>
public class Board : Entity<Board, BoardDefinition>
{
}
