public class BoardDatabase : EntityDatabase<BoardDefinition>
{
}
