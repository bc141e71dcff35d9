/*
 * Static helpers that measure, in world coordinates, the space objects occupy from their renderers
 * and optionally their colliders, plus a debug drawing of a box as twelve lines.
 * GetBoundsFromGameObject gathers components from several roots and grows a box from the first
 * non-empty enabled one. GetCompleteBounds first averages renderer centres in one recursive walk,
 * then encapsulates every renderer in a second. AddBounds and FindBounds do the same depth-first
 * encapsulation.
 */
using UnityEngine;
using System.Collections.Generic;

public static class BoundsHelper
{
	/// <summary>
	/// Every Renderer in the subtree grows the box, with no check of its enabled flag;
	/// Renderer.bounds is the world-space axis-aligned box.
	/// </summary>
	private static void AddBounds(Transform root, ref Bounds bounds)
	{
		Renderer renderer = root.GetComponent<Renderer>();

		if (renderer != null)
		{
			bounds.Encapsulate(renderer.bounds);
		}

		foreach (Transform child in root)
		{
			AddBounds(child, ref bounds);
		}
	}

	/// <summary>
	/// Sums world-space renderer centres and counts them so the caller can average them. Centres
	/// (0,0,0) and (4,0,2) give sum (4,0,2) and count 2, for a mean of (2,0,1).
	/// </summary>
	private static void AddCenter(Transform root, ref Vector3 center, ref int amount)
	{
		Renderer renderer = root.GetComponent<Renderer>();
		
		if (renderer != null)
		{
			center += renderer.bounds.center;
			amount++;
		}
		
		foreach (Transform child in root)
		{
			AddCenter(child, ref center, ref amount);
		}
	}

	/// <summary>
	/// Draws four edges around the min-z face, four around the max-z face, then the four edges
	/// joining them, each shown for duration seconds.
	/// </summary>
	public static void DrawBounds(Bounds b, Color c, float duration)
	{
		Vector3 min = b.min;
		Vector3 max = b.max;
		
		Debug.DrawLine(new Vector3(min.x, min.y, min.z), new Vector3(max.x, min.y, min.z), c, duration);
		Debug.DrawLine(new Vector3(max.x, min.y, min.z), new Vector3(max.x, max.y, min.z), c, duration);
		Debug.DrawLine(new Vector3(max.x, max.y, min.z), new Vector3(min.x, max.y, min.z), c, duration);
		Debug.DrawLine(new Vector3(min.x, max.y, min.z), new Vector3(min.x, min.y, min.z), c, duration);
		
		Debug.DrawLine(new Vector3(min.x, min.y, max.z), new Vector3(max.x, min.y, max.z), c, duration);
		Debug.DrawLine(new Vector3(max.x, min.y, max.z), new Vector3(max.x, max.y, max.z), c, duration);
		Debug.DrawLine(new Vector3(max.x, max.y, max.z), new Vector3(min.x, max.y, max.z), c, duration);
		Debug.DrawLine(new Vector3(min.x, max.y, max.z), new Vector3(min.x, min.y, max.z), c, duration);
		
		Debug.DrawLine(new Vector3(min.x, min.y, min.z), new Vector3(min.x, min.y, max.z), c, duration);
		Debug.DrawLine(new Vector3(max.x, min.y, min.z), new Vector3(max.x, min.y, max.z), c, duration);
		Debug.DrawLine(new Vector3(min.x, max.y, min.z), new Vector3(min.x, max.y, max.z), c, duration);
		Debug.DrawLine(new Vector3(max.x, max.y, min.z), new Vector3(max.x, max.y, max.z), c, duration);
	}

	private static void FindBounds(Transform transform, ref Bounds bounds)
	{
		Renderer renderer = transform.GetComponent<Renderer>();
		
		if (renderer != null)
		{
			bounds.Encapsulate(renderer.bounds);
		}
		
		foreach(Transform child in transform)
		{
			FindBounds(child, ref bounds);
		}
	}

	public static Bounds GetBoundsFromGameObject(bool includeColliders, params GameObject[] gos)
	{
		List<Renderer> renders = new List<Renderer>();

		for (int gameO = 0; gameO < gos.Length; gameO++)
		{
			// The true argument includes inactive children; the filter below then keeps only
			// enabled MeshRenderers.
			renders.AddRange(gos[gameO].GetComponentsInChildren<Renderer>(true));
		}

		// Fallback when nothing qualifies: a zero-size box at the first object's position. gos
		// needs at least one element.
		Bounds bounds = new Bounds(gos[0].transform.position, Vector3.zero);
		bool firstTime = true;

		for (int i = 0; i < renders.Count; i++)
		{
			if (renders[i] is MeshRenderer && renders[i].enabled)
			{
				Vector3 size = renders[i].bounds.size;
				
				// Zero-size boxes are skipped. The first box that passes replaces the fallback
				// instead of merging with it, so the object's position is not pulled in.
				if (!(Mathf.Approximately(size.x, 0) && Mathf.Approximately(size.y, 0) && Mathf.Approximately(size.z, 0)))
				{
					if (firstTime)
					{
						firstTime = false;
						bounds = renders[i].bounds;
					}
					else
					{
						bounds.Encapsulate(renders[i].bounds);
					}
				}
			}
		}

		if (includeColliders)
		{
			List<Collider> colliders = new List<Collider>();

			for (int gameO = 0; gameO < gos.Length; gameO++)
			{
				colliders.AddRange(gos[gameO].GetComponentsInChildren<Collider>(true));
			}

			for (int i = 0; i < colliders.Count; i++)
			{
				// Colliders grow the same box, and one can supply the first box if no renderer
				// qualified.
				if (colliders[i].enabled)
				{
					Vector3 size = colliders[i].bounds.size;
					
					if (!(Mathf.Approximately(size.x, 0) && Mathf.Approximately(size.y, 0) && Mathf.Approximately(size.z, 0)))
					{
						if (firstTime)
						{
							firstTime = false;
							bounds = colliders[i].bounds;
						}
						else
						{
							bounds.Encapsulate(colliders[i].bounds);
						}
					}
				}
			}
		}

		return bounds;
	}

	public static Bounds GetCompleteBounds(GameObject go)
	{
		Vector3 center = Vector3.zero;
		int amount = 0;
		AddCenter(go.transform, ref center, ref amount);
		// With no renderers the box sits at the object's position with zero size.
		center = (amount > 0) ? center / amount : go.transform.position;

		Bounds bounds = new Bounds(center, Vector3.zero);
		AddBounds(go.transform, ref bounds);

		return bounds;
	}
}
