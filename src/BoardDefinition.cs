/*
 * A serializable board entry: purchase identifier, board class and model.
 */
using System;
using UnityEngine;

[Serializable]
public class BoardDefinition : EntityDefinition<BoardDefinition>
{
	public enum BoardClass
	{
		Standard,
		DJ
	}

	public string PartialIAPIdentifier;
	public BoardClass boardClass;
	public GameObject model;
}
