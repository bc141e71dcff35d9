using System;

[Serializable]
public class BoardDefinition : EntityDefinition<BoardDefinition>
{
	public string Name;
}
