using System;
using System.Collections;
using System.Collections.Generic;
using Fibers;
using UnityEngine;

/// <summary>
/// Plays Unity's part: builds the scene, runs frames and prints what the game shows.
/// </summary>
public static class Program
{
	public static void Main()
	{
		ShowBounds();
		ShowCameraGradient();
		ShowFiberAnimations();
		ShowLevel();
		ShowGameService();
		ShowCharacters();
		ShowAnimations();
		Scene scene = ShowShop();
		ShowCelebration(scene, scene.director.UserSettings.Characters.Current);
		ShowControllerNavigation(scene);
	}

	private static void Print(string format, params object[] args)
	{
		Console.WriteLine(string.Format(format, args));
	}

	private static void ShowBounds()
	{
		Print("== Bounds (J1, J2, J3)");
		Scene scene = Scene.Build();
		Boundable element = scene.element;
		element.MaxX = 2.5f;
		element.MinZ = -2;
		Print("element bounds after resizing: min {0} max {1} size {2}", element.Bounds.min, element.Bounds.max, element.Bounds.size);
		Print("element world corners: min {0} max {1}", element.WorldMin, element.WorldMax);
		element.DrawGizmosSelected();
		foreach (Gizmos.Shape shape in Gizmos.drawn)
		{
			Print("gizmo: {0}", shape);
		}

		BoundableObjectSwitch elementSwitch = scene.elementSwitch;
		for (int set = 0; set < 2; set++)
		{
			elementSwitch.SelectedSwitch = set;
			foreach (float width in new float[] { 2, 6 })
			{
				element.MinX = element.MaxX - width;
				elementSwitch.Refresh();
				Print("pivot set {0}, width {1}: shows {2}", set, width, Shown(elementSwitch));
			}
		}

		Gizmos.drawn.Clear();
		GameObject[] props = new GameObject[] { scene.props };
		Print("props bounds from renderers: {0}", BoundsHelper.GetBoundsFromGameObject(false, props));
		Print("props bounds with colliders: {0}", BoundsHelper.GetBoundsFromGameObject(true, props));
		Bounds complete = BoundsHelper.GetCompleteBounds(scene.props);
		Print("props complete bounds around the average centre: {0}", complete);
		BoundsHelper.DrawBounds(complete, Color.white, 0);
		Print("debug lines drawn: {0}, first {1}", Gizmos.drawn.Count, Gizmos.drawn[0]);
	}

	private static string Shown(BoundableObjectSwitch elementSwitch)
	{
		string shown = "";
		foreach (BoundableObjectSwitch.PivotSwitch pivot in elementSwitch.pivots)
		{
			foreach (BoundableObjectSwitch.Switch s in pivot.switches)
			{
				if (s.gameObject.activeSelf)
				{
					shown += s.gameObject.name + " ";
				}
			}
		}
		return shown == "" ? "nothing" : shown.Trim();
	}

	private static void ShowCameraGradient()
	{
		Print("== Camera gradient (J7)");
		Scene scene = Scene.Build();
		Transform sky = scene.camera.transform.Find("Quad");
		foreach (float height in new float[] { 10, 121, 300 })
		{
			scene.camera.transform.position = new Vector3(0, height, -20);
			Engine.RunFrame(0.1f);
			Print("camera y {0}: sky quad at {1}, scale {2}", height, sky.position, sky.localScale);
		}
		FiberCtrl.Pool.Run(scene.gradient.Animate(1, scene.sunsetGradient));
		Scene.RunFrames(12, 0.1f);
		Print("after Animate: horizon offset {0}, distance {1}", scene.gradient.horizonOffset, scene.gradient.horizonDistance);
	}

	private static void ShowFiberAnimations()
	{
		Print("== Fiber animations (J8)");
		Scene scene = Scene.Build();
		AnimationCurve easeIn = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		FiberCtrl.Pool.Run(FiberAnimations.FadeUILabel(scene.label, 1, 0, null, 0.5f));
		FiberCtrl.Pool.Run(FiberAnimations.ColorUISprite(scene.sprite, Color.white, new Color(1, 0, 0, 1), easeIn, 0.4f));
		FiberCtrl.Pool.Run(FiberAnimations.ColorTextureQuad(scene.quad, Color.white, new Color(0, 0, 1, 0.5f), null, 0.3f));
		FiberCtrl.Pool.Run(FiberAnimations.MoveTransform(scene.box, Vector3.zero, new Vector3(0, 0, 5), easeIn, 1));
		FiberCtrl.Pool.Run(FiberAnimations.FieldOfView(scene.camera, 60, 40, 0.5f, null));
		FiberCtrl.Pool.Run(FiberAnimations.PlayAnimationRealTime(scene.boxAnimation, 1));
		bool fired = false;
		FiberCtrl.Pool.Run(FiberAnimations.TimedEvent(0.25f, delegate() { fired = true; }));
		Scene.RunFrames(3, 0.1f);
		Print("timed event (0.25 s) fired after 3 frames of 0.1 s: {0}", fired);
		Print("after 0.3 s: box at {0}, sprite {1}, bounce time {2}", scene.box.position, scene.sprite.color, scene.boxAnimation["Bounce"].time);
		Scene.RunFrames(10, 0.1f);
		Print("timed event fired after 13 frames: {0}", fired);
		Print("label colour {0}, effect colour {1}", scene.label.color, scene.label.effectColor);
		Print("sprite colour {0}, quad colour {1}", scene.sprite.color, scene.quad.color);
		Print("box at {0}, field of view {1}, bounce time {2}", scene.box.position, scene.camera.fieldOfView, scene.boxAnimation["Bounce"].time);
	}

	private static void ShowLevel()
	{
		Print("== Level module and game camera (J4, J5, J6)");
		Scene scene = Scene.Build();
		scene.module.Spawn(new Vector2(0, 40));
		Building building = (Building)scene.module.Elements[0];
		Print("spawned: {0}", scene.module.Elements.Count);
		Print("building pivot at {0}, scale {1}", building.Pivot.position, building.Pivot.localScale);
		foreach (GameElementTraits element in scene.module.Elements)
		{
			element.gameObject.SendMessage("OnDrawGizmos");
		}
		foreach (Gizmos.Shape shape in Gizmos.drawn)
		{
			Print("gizmo: {0}", shape);
		}

		scene.module.GameEntered(scene.game, 0);
		Transform camera = scene.gameCamera.transform;
		Scene.RunFrames(5, 0.1f);
		Print("camera height before the zone: {0}", camera.position.y);
		GameObject zone = scene.module.Elements[1].gameObject;
		zone.SendMessage("OnTriggerEnter", scene.player);
		Scene.RunFrames(5, 0.1f);
		Print("camera height after 0.5 s inside the zone (target {0}): {1}", ((CameraZone)scene.module.Elements[1]).WorldCameraPosition, camera.position.y);
		Scene.RunFrames(20, 0.1f);
		Print("camera height after 2.5 s inside the zone: {0}", camera.position.y);
		zone.SendMessage("OnTriggerExit", scene.player);
		camera.position = new Vector3(0, 12, -20);
		Scene.RunFrames(5, 0.1f);
		Print("camera height after the zone (moved to 12): {0}", camera.position.y);
		zone.SendMessage("OnTriggerEnter", scene.player);
		scene.module.GameExited(scene.game);
		Scene.RunFrames(5, 0.1f);
		Print("camera height after the player re-entered and the game exited: {0}", camera.position.y);
	}

	private static void ShowGameService()
	{
		Print("== Game-service client (J21)");
		Scene.Build();
		using (GameService service = new GameService("secret"))
		{
			CloudInterface cloud = Scene.Cloud(service, "secret");
			Print("game service stand-in at {0}", service.Url);
			CloudInterface.LeagueSubmitScoreResponse submitted = new CloudInterface.LeagueSubmitScoreResponse();
			Scene.RunUntilDone(cloud.LeagueSubmitScore("ann", 3, 1200, 7, submitted));
			Scene.RunUntilDone(cloud.LeagueSubmitScore("bob", 3, 1500, 8, submitted));
			Print("league submit: league {0}, period {1}, ends in {2} s, score {3} by {4}", submitted.LeagueId, submitted.PeriodId, submitted.LeagueEndsInSeconds, submitted.Score.Score, submitted.Score.UserId);
			CloudInterface.LeagueGetScoresResponse league = new CloudInterface.LeagueGetScoresResponse();
			Scene.RunUntilDone(cloud.LeagueGetScores("ann", 3, league));
			Print("league get: leaderboard {0}, league {1}, period {2}", league.Leaderboard, league.LeagueId, league.PeriodId);
			foreach (CloudScore score in league.Scores)
			{
				Print("  score {0} by {1} (video {2})", score.Score, score.UserId, score.VideoId);
			}
			foreach (CloudUser user in league.Users)
			{
				Print("  user {0}", user.CloudId);
			}

			CloudInterface.TournamentSubmitScoreResponse tournamentSubmit = new CloudInterface.TournamentSubmitScoreResponse();
			Scene.RunUntilDone(cloud.TournamentSubmitScore("ann", 9, 800, 3, tournamentSubmit));
			Print("tournament submit: score {0} on leaderboard {1}", tournamentSubmit.Score.Score, tournamentSubmit.Score.Leaderboard);
			CloudInterface.TournamentGetScoresResponse tournament = new CloudInterface.TournamentGetScoresResponse();
			Scene.RunUntilDone(cloud.TournamentGetScores("bob", 9, tournament));
			Print("tournament get: leaderboard {0}, {1} score(s), best {2}", tournament.Leaderboard, tournament.Scores.Count, tournament.Scores[0].Score);

			Hashtable data = new Hashtable();
			data["distance"] = 4200;
			CloudInterfaceBase.Response entry = new CloudInterfaceBase.Response();
			Scene.RunUntilDone(cloud.SpecialEventSubmit("ann", 11, data, "fb-ann", new List<string> { "tw-ann" }, entry));
			Print("special event submit: event {0}, entries {1}, sent {2}", entry.data["eventId"], entry.data["entries"], JsonSerializer.Serialize(entry.data["entry"]));
			CloudInterface.SpecialEventGetInfoResponse info = new CloudInterface.SpecialEventGetInfoResponse();
			Scene.RunUntilDone(cloud.SpecialEventGetInfo(info));
			Print("special event info: event {0}, draw at {1}, ends in {2} s", info.EventId, info.SpecialEventDrawAtTimeUtcEpochSeconds, info.SpecialEventEndsInSeconds);

			CloudInterface.FriendsAndUserSettingsResponse friends = new CloudInterface.FriendsAndUserSettingsResponse();
			Scene.RunUntilDone(cloud.GetFriendsAndUserSettings("ann", friends));
			Print("friends of ann: {0}", friends.Friends[0].CloudId);

			CloudInterfaceBase.Response refused = new CloudInterfaceBase.Response();
			Scene.RunUntilDone(Scene.Cloud(service, "wrong").SpecialEventGetInfo(refused));
			Print("with a wrong secret: {0}", refused.error);
		}
	}

	private static void ShowCharacters()
	{
		Print("== Characters and the start (J15, J16, J17, J18, J22)");
		Scene scene = Scene.Build();
		GameDirector director = scene.director;
		Configuration config = director.ConfigurationManager.Config;
		foreach (CharacterDefinition definition in director.characterDatabase.entities)
		{
			Print("{0} ({1}): motto \"{2}\", coins {3} (normal {4}), in-app {5}; default outfit {6}, shown {7}",
				definition.Name, definition.SkinModel.characterType, definition.MottoLocalized, definition.Price.CoinPrice, definition.Price.NormalCoinPrice,
				definition.Price.IAP, definition.FindDefaultOutfit(config).ID, definition.SkinModel.body.material.mainTexture.name);
		}

		CharacterManager characters = director.UserSettings.Characters;
		Character rookie = characters.Create(director.characterDatabase.GetDefinitionFromName("Rookie"));
		characters.Current = rookie;
		rookie.Medals = 200;
		rookie.Rank = -1;
		Print("Rookie with 200 medals: rank {0}, cap {1}, outfit {2}, next {3}, highest unlocked {4}, maximum unlocked rank {5}, new outfits {6}",
			rookie.GetRank(director.rankDatabase), rookie.MaxRank, rookie.CurrentOutfitID, rookie.GetNextOutfit(director.rankDatabase).ID,
			rookie.GetHighestUnlockedOutfit(director.rankDatabase).ID, rookie.GetMaximumUnlockedOutfit(director.rankDatabase), rookie.IsNewOutfitsAvailable(director.rankDatabase));
		Print("magnet value with Rookie's boost: {0}; cloud value: {1}",
			director.characterDatabase.GetPowerupValue(PowerupType.Magnet, scene.game), director.characterDatabase.GetPowerupValue(PowerupType.Cloud, scene.game));

		InAppProduct product = director.InAppPurchaseManager.FindProduct("character.veteran");
		Print("in-app purchase of Veteran handled: {0}, again: {1}; owned {2}, current {3}",
			characters.TryHandleIAPPurchase(director, product), characters.TryHandleIAPPurchase(director, product), characters.Entities.Count, characters.Current.Definition.Name);
		Print("Veteran wears the try-out outfit {0}", characters.Current.CurrentOutfitID);

		director.UserSettings.Save();
		scene = Scene.Start();
		characters = scene.director.UserSettings.Characters;
		Print("after a restart: current {0}", characters.Current.Definition.Name);
		foreach (Character character in characters.Entities)
		{
			Print("  {0}: medals {1}, rank {2}, cap {3}, outfit {4} shown as {5}", character.Definition.Name, character.Medals,
				character.Rank, character.MaxRank, character.CurrentOutfitID, character.Definition.SkinModel.body.material.mainTexture.name);
		}
	}

	private static void ShowAnimations()
	{
		Print("== Animation sets and the preview tool (J19, J20)");
		Scene scene = Scene.Build();
		GamePlayerSkin skin = scene.director.characterDatabase.GetDefinitionFromName("Rookie").SkinModel;
		skin.gameObject.SetActive(true);
		skin.LoadAnimations("Skateboard");
		skin.animationPlayer.Play(skin.animationPlayer.GetAnimation("MainMenuIdle"));
		skin.animationPlayer.LoadGameAnimations();
		CharacterAnimationDatabase sets = skin.animationPlayer.database;
		foreach (string clip in new string[] { "MainMenuIdle", "LevelUpClaim", "Run", "Jump" })
		{
			Print("Rookie {0}: {1} s", clip, sets.GetDuration(clip));
		}
		Scene.RunFrames(25, 0.1f);
		Print("after 2.5 s: {0} plays at {1:0.##} s", skin.animationPlayer.CurrentAnimation.name, skin.animationPlayer.target["MainMenuIdle"].time);

		CharacterAnimationsTool tool = scene.animationTool;
		tool.gameObject.SetActive(true);
		PrintPreview("preview tool started", tool);
		tool.CurrentCharacter = scene.director.characterDatabase.GetDefinitionFromName("Rookie");
		PrintPreview("character switched", tool);
		tool.CurrentBoard = scene.director.boardDatabase.entities[1];
		PrintPreview("board switched", tool);
		tool.CurrentOutfit = tool.CurrentCharacter.Outfits[1];
		PrintPreview("outfit switched", tool);
		tool.ReloadSkin();
		PrintPreview("skin reloaded", tool);
	}

	private static void PrintPreview(string step, CharacterAnimationsTool tool)
	{
		GamePlayerSkin skin = tool.CurrentCharacter.SkinModel;
		string board = "none";
		foreach (Transform child in skin.transform)
		{
			if (child.name.EndsWith("Board(Clone)"))
			{
				board = child.name;
			}
		}
		Print("{0}: {1} under {2}, board {3}, outfit {4}, shadow shown {5}, playing {6} ({7} s)", step, skin.name, skin.transform.parent.name, board,
			skin.body.material.mainTexture.name, skin.Shadow.gameObject.activeSelf, skin.animationPlayer.CurrentAnimation.name,
			skin.animationPlayer.database.GetDuration(skin.animationPlayer.CurrentAnimation.name));
	}

	private static Scene ShowShop()
	{
		Print("== The shop and the store (J10, J11, J12, J13)");
		Scene scene = Scene.Build();
		UserSettings settings = scene.director.UserSettings;
		BuyCurrencyView shop = scene.game.GameMenu.OverlayViews.PushView<BuyCurrencyView>();
		Scene.RunFrames(5, 0.1f);
		Print("shop open: {0}; controller on {1}; bucks: \"{2}\"", shop.gameObject.activeSelf, ControllerInputManager.Instance.CurrentView.name, shop.bucksDescription.text);
		foreach (GameObject root in new GameObject[] { shop.coinsRoot, shop.bucksRoot })
		{
			foreach (Transform row in root.transform)
			{
				BuyCurrencyItem item = row.GetComponent<BuyCurrencyItem>();
				Print("  {0} row at {1}: price {2}, amount {3} (shown {4}), sale {5} {6} -> {7}, background {8}", root.name, row.localPosition, item.priceLabel.text,
					item.amountLabel.text, item.amountLabel.gameObject.activeSelf, item.salePivot.activeSelf, item.saleOldAmount.text, item.saleNewAmount.text, item.background.color);
			}
		}
		PrintShop(shop, settings);
		BuyBoardItem board = shop.boardItems[0];
		Print("board offer: bought {0}, not bought {1}, price {2}, sale {3} {4} {5}", board.bought.activeSelf, board.notBought.activeSelf, board.uiItem.priceLabel.text,
			board.salePivot.activeSelf, board.salePriceLabel.text, board.salePercentageOffLabel.text);
		Print("remove ads: shown {0}, price {1}", shop.removeAdsPivot.activeSelf, shop.removeAdsPriceLabel.text);

		shop.Clicked(shop.coinsRoot.transform.Find("CoinsItem(Clone)").gameObject);
		Scene.RunFrames(2, 0.1f);
		Print("tapped a coin pack (the store answers unpaid): coins {0}", settings.Coins);
		shop.FollowClicked();
		shop.FollowClicked();
		Print("tapped follow twice: coins {0}", settings.Coins);
		PrintShop(shop, settings);
		shop.RestorePurchaseClicked();
		Scene.RunFrames(4, 0.1f);
		MessageBoxView message = (MessageBoxView)scene.game.GameMenu.OverlayViews.Top;
		Print("tapped restore: message \"{0}\" [{1}]", message.messageLabel.text, message.buttonLabel.text);
		message.ButtonClicked();
		shop.tab.TabClicked(1);
		Print("switched tab: coins tab {0}, bucks tab {1}", shop.tabs[0].activeSelf, shop.tabs[1].activeSelf);
		shop.CloseButtonClicked();
		Scene.RunFrames(6, 0.1f);
		Print("closed: finished {0}, shown {1}", shop.Finished, shop.gameObject.activeSelf);

		BuyButton button = scene.buyButton;
		CharacterDefinition rookie = scene.director.characterDatabase.GetDefinitionFromName("Rookie");
		button.UpdateUI(scene.game, rookie.Price);
		Print("price button for Rookie: coins {0} (shown {1}), sale {2}, was {3}", button.coinsLabel.text, button.coinsPivot.activeSelf, button.salePivot.activeSelf, button.saleOldPriceLabel.text);
		button.OnPurchase(delegate(bool success)
		{
			Print("buying Rookie: {0}, coins left {1}", success, settings.Coins);
			if (success)
			{
				settings.Characters.Current = settings.Characters.Create(rookie);
			}
		});
		button.BuyButtonClicked();
		button.BuyButtonClicked();
		return scene;
	}

	private static void ShowCelebration(Scene scene, Character character)
	{
		Print("== Character-bought celebration (J14)");
		GamePlayerSkin skin = character.Definition.SkinModel;
		skin.transform.parent = scene.menuSlot;
		skin.gameObject.SetActive(true);
		scene.director.GameEventManager.EventFired += delegate(GameEventType type, int total, string parameter)
		{
			Print("event {0} ({1}), total {2}", type, parameter, total);
		};
		CharacterBoughtView view = scene.game.GameMenu.OverlayViews.PushView<CharacterBoughtView>();
		view.Show(character);
		ShareButton share = view.shareButton.GetInstanceAs<ShareButton>();
		Print("celebrating {0}: level-up sound {1}, confetti {2}; skin under {3} on layer {4}, playing {5}; share reward {6} in coins {7}", view.characterName.text,
			scene.director.Sounds.levelUp.isPlaying, view.confetti.isPlaying, skin.transform.parent.name, skin.gameObject.layer,
			skin.animationPlayer.CurrentAnimation.name, share.rewardLabel.text, share.coinsIcon.activeSelf);
		Scene.RunFrames(35, 0.1f);
		Print("after 3.5 s playing {0}", skin.animationPlayer.CurrentAnimation.name);
		share.Clicked();
		Scene.RunFrames(3, 0.1f);
		Print("shared: coins {0}", scene.director.UserSettings.Coins);
		view.CloseClicked();
		view.CloseClicked();
		Scene.RunFrames(5, 0.1f);
		Print("closed: view shown {0}; skin under {1} on layer {2}, playing {3}", view.gameObject.activeSelf, skin.transform.parent.name, skin.gameObject.layer,
			skin.animationPlayer.CurrentAnimation.name);
	}

	private static void ShowControllerNavigation(Scene scene)
	{
		Print("== Controller navigation (J9)");
		scene.game.GameMenu.OverlayViews.PushView<BuyCurrencyView>();
		Scene.RunFrames(5, 0.1f);
		PrintSelection("shop open", scene);
		foreach (ControllerInputManager.Direction direction in new ControllerInputManager.Direction[] { ControllerInputManager.Direction.RIGHT,
			ControllerInputManager.Direction.RIGHT, ControllerInputManager.Direction.RIGHT, ControllerInputManager.Direction.LEFT })
		{
			ControllerInputManager.Instance.DirectionPressed(direction);
			PrintSelection(direction.ToString(), scene);
		}
	}

	private static void PrintSelection(string step, Scene scene)
	{
		string selected = "";
		string blinking = "";
		foreach (ButtonGroup group in new ButtonGroup[] { scene.tabButtons, scene.sideButtons })
		{
			if (group.IsInGroup)
			{
				selected = group.LastSelected.name;
			}
			foreach (Transform button in group.activeSelectables)
			{
				blinking += button.gameObject.renderer.enabled ? "" : button.name;
			}
		}
		Print("{0}: selected {1}, blinking (hidden now) {2}", step, selected, blinking);
	}

	private static void PrintShop(BuyCurrencyView shop, UserSettings settings)
	{
		Print("tabs shown {0} {1}; like {2} (button {3}, checkmark {4}); follow {5} (button {6}, checkmark {7})", shop.tabs[0].activeSelf, shop.tabs[1].activeSelf,
			shop.facebookLikeRewardLabel.text, shop.likeButton.activeSelf, shop.likeCheckmark.activeSelf, shop.twitterFollowRewardLabel.text, shop.followButton.activeSelf, shop.followCheckmark.activeSelf);
	}
}
