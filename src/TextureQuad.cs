using UnityEngine;

/// <summary>
/// A textured quad whose colour tints its material.
/// </summary>
public class TextureQuad : MonoBehaviour
{
	public Color color
	{
		get { return gameObject.renderer.material.color; }
		set { gameObject.renderer.material.color = value; }
	}
}
