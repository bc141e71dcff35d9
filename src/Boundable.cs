/*
 * Holds a box in the object's local space, exposes each of its six faces as a float that can be
 * set on its own, maps its corners to world space, and draws it as a scene gizmo. The public
 * DrawGizmos wrappers let another component, such as Building, trigger the same drawing. Drawing
 * uses the object's transform as the gizmo matrix and resets it to identity afterwards, so later
 * gizmos are not drawn in this object's space.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class Boundable : MonoBehaviour
{
	public Bounds Bounds;
	public bool MovePivot;
	public bool KeepAspect;
	public Vector3 pivotPosition = new Vector3(0.5f, 0.5f, 0.5f);


	public void DrawGizmos()
	{
		OnDrawGizmos();
	}
	
	public void DrawGizmosSelected()
	{
		OnDrawGizmosSelected();
	}
	
	void OnDrawGizmos()
	{
		Gizmos.matrix = transform.localToWorldMatrix;
		// Alpha zero, so an unselected object shows no visible fill.
		Gizmos.color = new Color(0, 0, 0, 0);
		Gizmos.DrawCube(Bounds.center, Bounds.size);
		Gizmos.matrix = Matrix4x4.identity;
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.matrix = transform.localToWorldMatrix;
		// When selected, a faint fill is drawn with a white wire outline over it.
		Gizmos.color = new Color(0, 0, 0, 0.2f);
		Gizmos.DrawCube(Bounds.center, Bounds.size);
		Gizmos.color = Color.white;
		Gizmos.DrawWireCube(Bounds.center, Bounds.size);
		Gizmos.matrix = Matrix4x4.identity;
	}
	
	[ShowInPrefab(false)]
	public float MaxX
	{
		get
		{
			return Bounds.max.x;
		}
		
		set
		{
			// Vector3 is a struct and Bounds.max is computed, so the corner is copied, edited and
			// written back. Unity's max setter keeps min fixed: with min 0 and max 2, setting MaxX
			// to 5 gives center.x 2.5 and size.x 5.
			Vector3 max = Bounds.max;
			max.x = value;
			Bounds.max = max;
		}
	}
	
	[ShowInPrefab(false)]
	public float MaxY
	{
		get
		{
			return Bounds.max.y;
		}
		
		set
		{
			Vector3 max = Bounds.max;
			max.y = value;
			Bounds.max = max;
		}
	}
	
	[ShowInPrefab(false)]
	public float MaxZ
	{
		get
		{
			return Bounds.max.z;
		}
		
		set
		{
			Vector3 max = Bounds.max;
			max.z = value;
			Bounds.max = max;
		}
	}

	[ShowInPrefab(false)]
	public float MinX
	{
		get
		{
			return Bounds.min.x;
		}
		
		set
		{
			Vector3 min = Bounds.min;
			min.x = value;
			Bounds.min = min;
		}
	}
	
	[ShowInPrefab(false)]
	public float MinY
	{
		get
		{
			return Bounds.min.y;
		}
		
		set
		{
			Vector3 min = Bounds.min;
			min.y = value;
			Bounds.min = min;
		}
	}
	
	[ShowInPrefab(false)]
	public float MinZ
	{
		get
		{
			return Bounds.min.z;
		}
		
		set
		{
			Vector3 min = Bounds.min;
			min.z = value;
			Bounds.min = min;
		}
	
	}

	public Vector3 WorldMax
	{
		get
		{
			// Applies the transform's position, rotation and scale to the local max corner.
			return transform.TransformPoint(Bounds.max);
		}
	}
	
	public Vector3 WorldMin
	{
		get
		{
			return transform.TransformPoint(Bounds.min);
		}
	}
}
