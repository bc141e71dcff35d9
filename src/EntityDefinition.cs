using System;

/// <summary>
/// The data an entity is made from, kept in an EntityDatabase.
/// </summary>
[Serializable]
public class EntityDefinition<D> where D : EntityDefinition<D>
{
	public string id;

	[NonSerialized] private ConfigurationManager configurationManager;

	public ConfigurationManager ConfigurationManager
	{
		get { return configurationManager; }
	}

	public void Initialize(ConfigurationManager configurationManager)
	{
		this.configurationManager = configurationManager;
		OnInitialize();
	}

	protected virtual void OnInitialize()
	{
	}
}
