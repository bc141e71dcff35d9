using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scene object holding the definitions of one kind of entity.
/// </summary>
public class EntityDatabase<D> : MonoBehaviour where D : EntityDefinition<D>
{
	public List<D> entities = new List<D>();

	public void Initialize(ConfigurationManager configurationManager)
	{
		foreach (D definition in entities)
		{
			definition.Initialize(configurationManager);
		}
		OnInitialize(configurationManager);
	}

	protected virtual void OnInitialize(ConfigurationManager configurationManager)
	{
	}
}
