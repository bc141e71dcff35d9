/*
 * Builds a scene for each section, drives the game code through it and prints what it reads back.
 * Every section starts with Scene.Build, which clears saved preferences, so no section sees
 * another's settings. ShowCharacters alone restarts with Scene.Start to keep what it saved. Time
 * moves only when Scene.RunFrames or Scene.RunUntilDone runs frames, so each read of an animation
 * or a service reply comes after enough of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Fibers;
using UnityEngine;

/// <summary>
/// Plays Unity's part: builds the scene, starts the game, runs each of its parts once and prints
/// what the game shows.
/// </summary>
public static class Program
{
	public static void Main()
	{
		ShowScene();
		ShowGameService();
		ShowCharacters();
		ShowShop();
	}

	private static void Print(string format, params object[] args)
	{
		Console.WriteLine(string.Format(format, args));
	}

	private static void ShowScene()
	{
		Scene scene = Scene.Build();
		Boundable element = scene.element;
		// The element sits at x 10 with x scale 2. MaxX changes before the gizmo is drawn, so the
		// drawing and the values printed follow the new width.
		element.MaxX = 2.5f;
		element.DrawGizmosSelected();
		Print("Element bounds {0}, world max {1}; gizmo {2}", element.Bounds, element.WorldMax, Gizmos.drawn[0]);
		// Set 1 is chosen before saving, so the printed set shows what the load restored.
		scene.elementSwitch.SelectedSwitch = 1;
		MemoryStream data = new MemoryStream();
		scene.elementSwitch.Save(new SerializerHelper(data));
		// Rewinding is needed because after Save the stream sits at its end, where Load would find
		// nothing to read.
		data.Position = 0;
		scene.elementSwitch.Load(new SerializerHelper(data));
		// pivots[1].switches[1] is LargeBack, the Back switch built for widths 3 to 8.
		Print("Switch at width {0}: LargeBack shown {1}; set {2} loaded", element.Bounds.size.x, scene.elementSwitch.pivots[1].switches[1].gameObject.activeSelf, scene.elementSwitch.SelectedSwitch);
		Gizmos.drawn.Clear();
		// The props hold two visible cubes, a cube with its renderer off and an object with only a
		// collider, so the two measures printed show how each treats those cases.
		Bounds complete = BoundsHelper.GetCompleteBounds(scene.props);
		BoundsHelper.DrawBounds(complete, Color.white, 0);
		Print("Props {0}; average-centred {1}, {2} lines", BoundsHelper.GetBoundsFromGameObject(true, scene.props), complete, Gizmos.drawn.Count);

		scene.camera.transform.position = new Vector3(0, 121, -20);
		FiberCtrl.Pool.Run(scene.gradient.Animate(1, scene.sunsetGradient));
		Scene.RunFrames(12, 0.1f);
		Print("Sky at {0}; horizon {1}, {2}", scene.camera.transform.Find("Quad").position, scene.gradient.horizonOffset, scene.gradient.horizonDistance);

		bool fired = false;
		FiberCtrl.Pool.Run(FiberHelper.Compound(FiberAnimations.FadeUILabel(scene.label, 1, 0, null, 0.5f),
			FiberAnimations.ColorUISprite(scene.sprite, Color.white, new Color(1, 0, 0, 1), null, 0.4f),
			FiberAnimations.ColorTextureQuad(scene.quad, Color.white, new Color(0, 0, 1, 0.5f), null, 0.3f),
			FiberAnimations.MoveTransform(scene.box, Vector3.zero, new Vector3(0, 0, 5), new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)), 1),
			FiberAnimations.FieldOfView(scene.camera, 60, 40, 0.5f, null), FiberAnimations.PlayAnimationRealTime(scene.boxAnimation, 1),
			FiberAnimations.TimedEvent(0.25f, delegate() { fired = true; })));
		// Thirteen frames of 0.1 s give 1.3 s. That is longer than any single animation in the
		// compound, the longest being 1 s, and longer than the 0.25 s event delay.
		Scene.RunFrames(13, 0.1f);
		Print("Animations: box at {0}; label {1}, sprite {2}, quad {3}, view {4}, event {5}", scene.box.position, scene.label.color, scene.sprite.color, scene.quad.color,
			scene.camera.fieldOfView, fired);

		scene.module.Spawn(new Vector2(0, 40));
		// The cast needs Elements[0] to be the building, the first of the module's element
		// entries.
		Transform pivot = ((Building)scene.module.Elements[0]).Pivot;
		Gizmos.drawn.Clear();
		foreach (GameElementTraits spawned in scene.module.Elements)
		{
			spawned.gameObject.SendMessage("OnDrawGizmos");
		}
		Print("Level: {0} spawned; pivot at {1}, scale {2}; {3} gizmos", scene.module.Elements.Count, pivot.position, pivot.localScale, Gizmos.drawn.Count);
		scene.module.GameEntered(scene.game, 0);
		// The second element entry is the camera zone, the only element prefab built with a
		// collider. The player collider goes as the message argument.
		scene.module.Elements[1].gameObject.SendMessage("OnTriggerEnter", scene.player);
		// Twenty-five frames of 0.1 s give 2.5 s for the camera to move. The y value prints with
		// at most two decimals.
		Scene.RunFrames(25, 0.1f);
		Print("Camera y in the zone: {0:0.##}", scene.gameCamera.transform.position.y);
	}

	private static void ShowGameService()
	{
		Scene.Build();
		using (GameService service = new GameService("secret"))
		{
			CloudInterface cloud = Scene.Cloud(service, "secret");
			// Each request runs to completion before the next starts, so both league scores are
			// submitted before the league is read back.
			Scene.RunUntilDone(cloud.LeagueSubmitScore("ann", 3, 1200, 7, new CloudInterface.LeagueSubmitScoreResponse()));
			Scene.RunUntilDone(cloud.LeagueSubmitScore("bob", 3, 1500, 8, new CloudInterface.LeagueSubmitScoreResponse()));
			CloudInterface.LeagueGetScoresResponse league = new CloudInterface.LeagueGetScoresResponse();
			Scene.RunUntilDone(cloud.LeagueGetScores("ann", 3, league));
			Print("League {0}: best {1} by {2}", league.LeagueId, league.Scores[0].Score, league.Users[0].CloudId);
			Scene.RunUntilDone(cloud.TournamentSubmitScore("ann", 9, 800, 3, new CloudInterface.TournamentSubmitScoreResponse()));
			CloudInterface.TournamentGetScoresResponse tournament = new CloudInterface.TournamentGetScoresResponse();
			Scene.RunUntilDone(cloud.TournamentGetLastScores("ann", tournament));
			CloudInterface.SpecialEventGetInfoResponse info = new CloudInterface.SpecialEventGetInfoResponse();
			Scene.RunUntilDone(cloud.SpecialEventGetInfo(info));
			Scene.RunUntilDone(cloud.SpecialEventSubmit("ann", 11, new Hashtable(), "fb-ann", new List<string> { "tw-ann" }, new CloudInterfaceBase.Response()));
			CloudInterface.FriendsAndUserSettingsResponse friends = new CloudInterface.FriendsAndUserSettingsResponse();
			Scene.RunUntilDone(cloud.GetFriendsAndUserSettings("ann", friends));
			Print("Tournament {0}: best {1}; event {2}; friend {3}", tournament.Leaderboard, tournament.Scores[0].Score, info.EventId, friends.Friends[0].CloudId);
		}
	}

	private static void ShowCharacters()
	{
		Scene scene = Scene.Build();
		GameDirector director = scene.director;
		CharacterDatabase database = director.characterDatabase;
		CharacterDefinition veteran = database.GetDefinitionFromName("Veteran");
		Print("Started; Veteran wears {0}", veteran.SkinModel.body.material.mainTexture.name);
		CharacterDefinition rookie = database.GetCharacterFromType(CharacterType.Rookie);
		// Veteran's outfits are veteran_classic, veteran_dj and veteran_star at minimum ranks 0,
		// 10 and 25. The default is chosen against the loaded configuration.
		Print("Rookie: \"{0}\", {1} coins; Veteran's default {2}", rookie.MottoLocalized, rookie.Price.CoinPrice, veteran.FindDefaultOutfit(director.ConfigurationManager.Config).ID);
		CharacterManager characters = director.UserSettings.Characters;
		Character owned = characters.Create(rookie);
		// Scene's six ranks cost 5, 10, 15, 20, 25 and 30 medals, 105 in total, so 200 is more
		// than all of them need.
		owned.Medals = 200;
		characters.Current = owned;
		Print("Rookie with 200 medals: rank {0}, next {1}", owned.GetRank(director.rankDatabase), owned.GetNextOutfit(director.rankDatabase).ID);
		Print("Boosted magnet {0}", database.GetPowerupValue(PowerupType.Magnet, scene.game));
		characters.TryHandleIAPPurchase(director, director.InAppPurchaseManager.FindProduct("character.veteran"));
		// Start keeps PlayerPrefs, unlike Build, so the restarted scene shows what the purchase
		// saved.
		scene = Scene.Start();
		characters = scene.director.UserSettings.Characters;
		Print("Bought Veteran; restarted: {0} owned, current {1}", characters.Entities.Count, characters.Current.Definition.Name);

		AnimationPlayer player = scene.director.characterDatabase.GetDefinitionFromName("Rookie").SkinModel.animationPlayer;
		// In the sets Scene builds for the Rookie, Run lasts 0.5 s in the game sets and
		// LevelUpClaim lasts 3 s in the Skateboard menu set.
		player.LoadGameAnimations();
		Print("Animations: LevelUpClaim {0} s, Run {1} s", player.database.GetDuration("LevelUpClaim"), player.database.GetDuration("Run"));
		CharacterAnimationsTool tool = scene.animationTool;
		tool.gameObject.SetActive(true);
		tool.CurrentBoard = scene.director.boardDatabase.entities[1];
		GamePlayerSkin skin = tool.CurrentCharacter.SkinModel;
		Print("Preview tool: {0} on {1}, {2}, {3}", skin.name, skin.transform.Find("TurntableBoard(Clone)").name, skin.body.material.mainTexture.name, skin.animationPlayer.CurrentAnimation.name);
	}

	private static void ShowShop()
	{
		Scene scene = Scene.Build();
		UserSettings settings = scene.director.UserSettings;
		// The view is pushed onto the overlay stack, then frames run so it can build its coin and
		// bucks rows before they are read.
		BuyCurrencyView shop = scene.game.GameMenu.OverlayViews.PushView<BuyCurrencyView>();
		Scene.RunFrames(5, 0.1f);
		BuyCurrencyItem pack = shop.coinsRoot.transform.GetComponentsInChildren<BuyCurrencyItem>()[1];
		Print("Coin pack {0} (was {1}) for {2}", pack.saleNewAmount.text, pack.saleOldAmount.text, pack.priceLabel.text);
		Print("Board offer {0}, {1}", shop.boardItems[0].uiItem.priceLabel.text, shop.boardItems[0].salePercentageOffLabel.text);
		shop.FollowClicked();
		// Both clicks run before any frame. After four frames the top overlay must be a
		// MessageBoxView, or the cast fails.
		shop.RestorePurchaseClicked();
		Scene.RunFrames(4, 0.1f);
		MessageBoxView message = (MessageBoxView)scene.game.GameMenu.OverlayViews.Top;
		Print("Followed: {0} coins; {1}", settings.Coins, message.messageLabel.text);
		message.ButtonClicked();

		// The tab buttons sit at x -3, -1 and 1 in a horizontal group that is entered at the
		// closest button.
		ControllerInputManager.Instance.DirectionPressed(ControllerInputManager.Direction.RIGHT);
		Print("Controller: {0} selected, hidden {1}", scene.tabButtons.LastSelected.name, !scene.tabButtons.LastSelected.gameObject.renderer.enabled);
		shop.CloseButtonClicked();
		Scene.RunFrames(6, 0.1f);

		BuyButton button = scene.buyButton;
		CharacterDefinition rookie = scene.director.characterDatabase.GetDefinitionFromName("Rookie");
		button.UpdateUI(scene.game, rookie.Price);
		// The callback is registered before the click, so it runs with the outcome and with the
		// coins left after the purchase attempt.
		button.OnPurchase(delegate(bool success)
		{
			Print("Price {0} (was {1}): bought {2}, {3} left", button.coinsLabel.text, button.saleOldPriceLabel.text, success, settings.Coins);
		});
		button.BuyButtonClicked();

		Character character = settings.Characters.Create(rookie);
		GamePlayerSkin skin = rookie.SkinModel;
		// The skin is moved under the menu slot before the celebration shows it, so the last print
		// tells where the view leaves it.
		skin.transform.parent = scene.menuSlot;
		CharacterBoughtView view = scene.game.GameMenu.OverlayViews.PushView<CharacterBoughtView>();
		view.Show(character);
		ShareButton share = view.shareButton.GetInstanceAs<ShareButton>();
		Print("Celebration for {0}: event {1}, confetti {2}, {3}", view.characterName.text, scene.director.GameEventManager.GetTotal(GameEventType.BuyCharacter), view.confetti.isPlaying,
			skin.animationPlayer.CurrentAnimation.name);
		share.Clicked();
		Scene.RunFrames(3, 0.1f);
		view.CloseClicked();
		Print("Share reward {0}: {1} coins; skin under {2}", share.rewardLabel.text, settings.Coins, skin.transform.parent.name);
	}
}
