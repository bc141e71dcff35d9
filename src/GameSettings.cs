using UnityEngine;

/// <summary>
/// The game's settings asset, kept in Resources.
/// </summary>
public class GameSettings : ScriptableObject
{
	public Material gradientMaterial;
	public GameObject skyObjectPrefab;

	public static GameSettings GetSettings()
	{
		return Resources.Load<GameSettings>("GameSettings");
	}
}
