using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's camera. Camera zones register a target height while the player is inside them; the
/// zone entered last of those still registered sets the height, and with none the camera keeps its
/// height.
/// </summary>
public class GameCamera : MonoBehaviour
{
	public float heightSmoothing = 5;

	private readonly List<int> zoneIds = new List<int>();
	private readonly Dictionary<int, float> zoneHeights = new Dictionary<int, float>();

	public void AddZone(int id, float cameraHeight)
	{
		zoneIds.Remove(id);
		zoneIds.Add(id);
		zoneHeights[id] = cameraHeight;
	}

	public void RemoveZone(int id)
	{
		zoneIds.Remove(id);
		zoneHeights.Remove(id);
	}

	private void LateUpdate()
	{
		if (zoneIds.Count == 0)
		{
			return;
		}
		Vector3 position = transform.position;
		position.y = Mathf.Lerp(position.y, zoneHeights[zoneIds[zoneIds.Count - 1]], Time.deltaTime * heightSmoothing);
		transform.position = position;
	}
}
