using System.Collections.Generic;

/// <summary>
/// The entities of one kind that the player owns, and the current one.
/// </summary>
public class EntityManager<D, E> where D : EntityDefinition<D> where E : Entity<E, D>, new()
{
	protected List<E> entities = new List<E>();

	private E current;
	private string currentId;

	public virtual List<E> Entities
	{
		get { return entities; }
		set { entities = value; }
	}

	public E Current
	{
		get { return current; }
		set
		{
			E old = current;
			current = value;
			if (old != value)
			{
				CurrentChanged(value, old);
			}
		}
	}

	[JsonSerializable("current")]
	public string CurrentId
	{
		get { return current != null ? current.DefinitionId : currentId; }
		set { currentId = value; }
	}

	public E Create(D definition)
	{
		E entity = new E();
		entity.Definition = definition;
		entities.Add(entity);
		EntityCreated(entity);
		return entity;
	}

	public E GetEntityFromDefinition(D definition)
	{
		foreach (E entity in entities)
		{
			if (entity.Definition == definition)
			{
				return entity;
			}
		}
		return null;
	}

	/// <summary>
	/// Points the loaded entities, and the current one, at their definitions again.
	/// </summary>
	public void FindDefinitions(List<D> definitions)
	{
		foreach (E entity in entities)
		{
			entity.Definition = definitions.Find(delegate(D d) { return d.id == entity.DefinitionId; });
		}
		Current = entities.Find(delegate(E e) { return e.DefinitionId == currentId; });
	}

	protected virtual void CurrentChanged(E current, E old)
	{
	}

	protected virtual void EntityCreated(E entity)
	{
	}
}
