using UnityEngine;

/// <summary>
/// A level element spawned from a module's level data; the level code calls these hooks.
/// </summary>
public abstract class GameElementTraits : MonoBehaviour
{
	/// <summary>
	/// Tells the element that the game entered its module.
	/// </summary>
	public void EnterGame(Game game, int moduleIndex)
	{
		GameEntered(game, moduleIndex);
	}

	protected virtual void GameEntered(Game game, int moduleIndex)
	{
	}

	public virtual void GameExited(Game game)
	{
	}

	public abstract void HandleDrawGizmo();

	public abstract void HandleDrawGizmoSelected();

	/// <summary>
	/// Reads the element's own part of the level data.
	/// </summary>
	public virtual void Load(SerializerHelper serializer)
	{
	}

	/// <summary>
	/// Called once the element and its helpers have loaded their data.
	/// </summary>
	public virtual void PrefabCreated()
	{
	}

	/// <summary>
	/// Asked on the prefab before spawning: by default only elements whose position lies inside
	/// the stretch being spawned are created.
	/// </summary>
	public virtual bool ShouldSpawn(ref Vector2 minMax, float position)
	{
		return position >= minMax.x && position <= minMax.y;
	}

	private void OnDrawGizmos()
	{
		HandleDrawGizmo();
	}

	private void OnDrawGizmosSelected()
	{
		HandleDrawGizmoSelected();
	}
}
