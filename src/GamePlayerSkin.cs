using UnityEngine;

/// <summary>
/// A character's model in the scene.
/// </summary>
public class GamePlayerSkin : MonoBehaviour
{
	public CharacterType characterType;
	public Renderer body;

	/// <summary>
	/// Dresses the model in the outfit's texture.
	/// </summary>
	public void ApplyOutfit(CharacterDefinition.Outfit outfit)
	{
		body.material.mainTexture = Resources.Load<Texture2D>("Outfits/" + outfit.Visual);
	}
}
