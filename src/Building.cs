/*
 * A building element that loads its box from the serializer, forwards gizmo drawing to its
 * Boundable, and on prefab creation places and scales Pivot to match the box.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class Building : GameElementTraits
{
	public Boundable boundable;
	public Transform Pivot;

	protected override void GameEntered(Game game, int moduleIndex)
	{
	}

	public override void HandleDrawGizmo()
	{
		boundable.DrawGizmos();
	}

	public override void HandleDrawGizmoSelected()
	{
		boundable.DrawGizmosSelected();
	}

	public override void Load(SerializerHelper serializer)
	{
		 boundable.Bounds = serializer.LoadBounds();
	}

	public override void PrefabCreated()
	{
		Refresh();
	}

	private void Refresh()
	{
		Vector3 c = boundable.Bounds.center;

		// Places Pivot at the centre of the top face. For example, centre (1,2,3) with max.y 4
		// gives local position (1,4,3).
		Pivot.transform.localPosition = new Vector3(c.x, boundable.Bounds.max.y, c.z);
		Pivot.localScale = boundable.Bounds.size;
	}
}
