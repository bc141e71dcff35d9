using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// A stretch of the level, built from its level data: each element's prefab, position and saved
/// data.
/// </summary>
public class LevelModule : MonoBehaviour
{
	[Serializable]
	public class ElementData
	{
		public string prefab;
		public Vector3 position;
		public byte[] data;
	}

	public List<ElementData> elementData = new List<ElementData>();

	private readonly List<GameElementTraits> elements = new List<GameElementTraits>();

	public List<GameElementTraits> Elements
	{
		get { return elements; }
	}

	/// <summary>
	/// Creates the elements that agree to spawn in the stretch minMax along the track, under this
	/// module.
	/// </summary>
	public void Spawn(Vector2 minMax)
	{
		foreach (ElementData entry in elementData)
		{
			GameObject prefab = Resources.Load<GameObject>(entry.prefab);
			if (!prefab.GetComponent<GameElementTraits>().ShouldSpawn(ref minMax, entry.position.z))
			{
				continue;
			}

			GameObject go = (GameObject)Instantiate(prefab);
			go.transform.parent = transform;
			go.transform.localPosition = entry.position;

			GameElementTraits element = go.GetComponent<GameElementTraits>();
			SerializerHelper serializer = new SerializerHelper(new MemoryStream(entry.data));
			element.Load(serializer);
			foreach (IGameElementHelper helper in go.GetComponents<IGameElementHelper>())
			{
				helper.Load(serializer);
				helper.Refresh();
			}
			element.PrefabCreated();
			elements.Add(element);
		}
	}

	public void GameEntered(Game game, int moduleIndex)
	{
		foreach (GameElementTraits element in elements)
		{
			element.EnterGame(game, moduleIndex);
		}
	}

	public void GameExited(Game game)
	{
		foreach (GameElementTraits element in elements)
		{
			element.GameExited(game);
		}
	}
}
