using System.Collections.Generic;

/// <summary>
/// The boards the player owns.
/// </summary>
public class BoardManager : EntityManager<BoardDefinition, Board>
{
	[JsonSerializable("entities", JsonOption.Container, typeof(Board))]
	public override List<Board> Entities
	{
		get { return entities; }
		set { entities = value; }
	}
}
