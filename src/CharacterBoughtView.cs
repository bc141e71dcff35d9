/*
 * Celebration screen shown after a character is bought. It fires a purchase event, plays a sound
 * and confetti, and moves the character's skin model into the view's pivot to play claim and idle
 * animations. Show records the skin's parent and layer so CloseClicked can put the skin back and
 * return it to MainMenuIdle. Initialize must run first because Show uses the game it stores. The
 * share reward is 10 for IAP characters, otherwise a tenth of the price.
 */
using System.Collections;
using UnityEngine;

public class CharacterBoughtView : View, IGameView
{
	public UILabel characterName;
	public ParticleSystem confetti;
	public Transform characterPivot;

	public Instantiator2 shareButton;
	public Instantiator2 background;

	private bool finished;

	private Game game;
	private AnimationDatabase.AnimationEntry idle;
	private Transform oldTransform;
	private GamePlayerSkin skin;
	private int skinLayer;
	private AnimationDatabase.AnimationEntry yeah;

	public bool Finished
	{
		get { return finished; }
	}

	public void CloseClicked()
	{
		// Guards against a second close, since the skin reference is cleared after the first.
		if (!finished)
		{
			finished = true;
			confetti.Stop();
			skin.transform.parent = oldTransform;
			skin.transform.localScale = Vector3.one;
			skin.transform.localRotation = Quaternion.identity;
			skin.transform.localPosition = Vector3.zero;
			NGUITools.SetLayer(skin.gameObject, skinLayer);
			skin.animationPlayer.Play(skin.animationPlayer.GetAnimation("MainMenuIdle"));
			skin = null;
		}
	}

	public void Initialize(GameMenu gameMenu)
	{
		game = gameMenu.Game;
		shareButton.DisableAutomaticInstanceCreation = true;
		shareButton.GetInstanceAs<ShareButton>().Initialize(game);
	}

	public void Show(Character character)
	{
		finished = false;

		game.Director.GameEventManager.FireEvent(GameEventType.BuyCharacter, 1, true,
			character.Definition.SkinModel.characterType.ToString());
		characterName.text = character.Definition.Name;
		game.Director.Sounds.levelUp.Play();
		// Stopping, rewinding and simulating a tiny step restarts the confetti from its beginning
		// even if it was still playing.
		confetti.Stop();
		confetti.time = 0;
		confetti.Simulate(0.001f);
		confetti.Play();

		skin = character.Definition.SkinModel;
		skinLayer = skin.gameObject.layer;
		oldTransform = skin.transform.parent;

		skin.transform.parent = characterPivot;
		skin.transform.localScale = Vector3.one;
		skin.transform.localPosition = Vector3.zero;
		skin.transform.localRotation = Quaternion.identity;
		NGUITools.SetLayer(skin.gameObject, gameObject.layer);
		skin.gameObject.SetActive(true);

		idle = skin.animationPlayer.GetAnimation("LevelUpIdle");
		yeah = skin.animationPlayer.GetAnimation("LevelUpClaim");

		skin.animationPlayer.Play(yeah);
		skin.animationPlayer.Play(idle, true);

		if (!string.IsNullOrEmpty(character.Definition.PartialIAPIdentifier))
		{
			shareButton.GetInstanceAs<ShareButton>()
				.Refresh(10, false, (service, didShareCallback) => WaitOneFrame(), true);
		}
		else
		{
			bool coins = character.Definition.Price.CoinPrice > 0;
			int price = coins ? character.Definition.Price.CoinPrice : character.Definition.Price.BucksPrice;
			// A tenth of the price, rounded: a coin price of 2500 gives 250. With no coin price
			// the bucks price is used, so 25 bucks gives 2, because RoundToInt rounds halves to
			// the even number.
			price = Mathf.RoundToInt(price * 0.1f);
			shareButton.GetInstanceAs<ShareButton>()
				.Refresh(price, coins, (service, didShareCallback) => WaitOneFrame(), true);

			ControllerInputManager.Instance.RefreshGroups();
		}

		background.GetInstanceAs<CelebrationBackground>().UpdateUI(CelebrationBackground.TabToContinueState.Left);
	}

	/// <summary>
	/// Passed as the share callback; it only waits one frame.
	/// </summary>
	private IEnumerator WaitOneFrame()
	{
		yield return null;
	}
}
