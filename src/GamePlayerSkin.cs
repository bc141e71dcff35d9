using UnityEngine;

/// <summary>
/// A character's model in the scene.
/// </summary>
public class GamePlayerSkin : MonoBehaviour
{
	public CharacterType characterType;
	public Renderer body;
	public AnimationPlayer animationPlayer;
	public Transform Shadow;

	/// <summary>
	/// Dresses the model in the outfit's texture.
	/// </summary>
	public void ApplyOutfit(CharacterDefinition.Outfit outfit)
	{
		body.material.mainTexture = Resources.Load<Texture2D>("Outfits/" + outfit.Visual);
	}

	/// <summary>
	/// Loads the menu animations of the animation set type and attaches them to the skin.
	/// </summary>
	public void LoadAnimations(string animationSet)
	{
		animationPlayer.database.LoadAndAttachMenuAnimations(animationSet, animationPlayer.target);
	}
}
