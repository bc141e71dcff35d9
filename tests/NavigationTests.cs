/*
 * Checks controller navigation through button groups and the view shown after a character is
 * bought. Before each test the constructor opens the shop overlay and runs five frames. A button
 * counts as hidden when its renderer is off, which is how the selected button blinks.
 */
using UnityEngine;
using Xunit;

public class NavigationTests
{
	private readonly Scene scene = Scene.Build();

	public NavigationTests()
	{
		scene.game.GameMenu.OverlayViews.PushView<BuyCurrencyView>();
		Scene.RunFrames(5, 0.1f);
	}

	private static bool Hidden(Transform button)
	{
		return !button.gameObject.renderer.enabled;
	}

	[Fact]
	public void DirectionsMoveTheBlinkingSelectionThroughTheGroups()
	{
		ButtonGroup tabs = scene.tabButtons;
		Assert.Equal("TabButtons0", tabs.LastSelected.name);
		// RIGHT moves from the first tab to the second, which starts hidden while the old tab is
		// shown again. The blink toggles every three frames of 0.1 s.
		ControllerInputManager.Instance.DirectionPressed(ControllerInputManager.Direction.RIGHT);
		Transform selected = tabs.LastSelected;
		Assert.Equal("TabButtons1", selected.name);
		Assert.True(Hidden(selected));
		Assert.False(Hidden(tabs.activeSelectables[0]));
		Scene.RunFrames(3, 0.1f);
		Assert.False(Hidden(selected));
		Scene.RunFrames(3, 0.1f);
		Assert.True(Hidden(selected));

		// Two more RIGHT presses go past the third and last tab and hand the selection to the side
		// group, and the third tab is left shown.
		ControllerInputManager.Instance.DirectionPressed(ControllerInputManager.Direction.RIGHT);
		ControllerInputManager.Instance.DirectionPressed(ControllerInputManager.Direction.RIGHT);
		Assert.False(tabs.IsInGroup);
		Assert.True(scene.sideButtons.IsInGroup);
		Assert.False(Hidden(tabs.activeSelectables[2]));
	}

	[Fact]
	public void VerticalGroupMovesUpAndDownAndLeavesSideways()
	{
		ButtonGroup side = scene.sideButtons;
		// In this vertical group Enter selects the first button, UP goes to the next one and DOWN
		// back, and a sideways move leaves the group.
		side.Enter(Vector3.zero);
		Assert.Equal("SideButtons0", side.LastSelected.name);
		side.MoveSelected(ControllerInputManager.Direction.UP);
		Assert.Equal("SideButtons1", side.LastSelected.name);
		side.MoveSelected(ControllerInputManager.Direction.DOWN);
		Assert.Equal("SideButtons0", side.LastSelected.name);
		Assert.True(side.IsInGroup);
		side.MoveSelected(ControllerInputManager.Direction.LEFT);
		Assert.False(side.IsInGroup);
	}

	[Fact]
	public void RefreshDropsASelectionThatWentInactive()
	{
		ButtonGroup tabs = scene.tabButtons;
		ControllerInputManager.Instance.DirectionPressed(ControllerInputManager.Direction.RIGHT);
		Transform hidden = tabs.LastSelected;
		// The deactivated tab drops out of the active list, and the selection and index fall back
		// to the first tab.
		hidden.gameObject.SetActive(false);
		tabs.Refresh();
		Assert.Equal(2, tabs.activeSelectables.Count);
		Assert.Equal("TabButtons0", tabs.LastSelected.name);
		Assert.Equal(0, tabs.buttonIndex);
	}

	[Theory]
	[InlineData("Rookie", "+200", true)]
	[InlineData("Veteran", "+10", false)]
	public void CelebrationShowsTheSkinRewardsTheShareAndClosesOnce(string name, string reward, bool inCoins)
	{
		Character character = scene.director.UserSettings.Characters.Create(scene.director.characterDatabase.GetDefinitionFromName(name));
		GamePlayerSkin skin = character.Definition.SkinModel;
		skin.transform.parent = scene.menuSlot;
		CharacterBoughtView view = scene.game.GameMenu.OverlayViews.PushView<CharacterBoughtView>();
		// Show fires the buy-character event, plays the level-up sound and confetti, and moves the
		// skin under the view's pivot with its body on layer 5. LevelUpClaim plays and turns into
		// LevelUpIdle within 5 s (50 frames of 0.1 s).
		view.Show(character);
		Assert.Equal(1, scene.director.GameEventManager.GetTotal(GameEventType.BuyCharacter));
		Assert.True(scene.director.Sounds.levelUp.isPlaying);
		Assert.True(view.confetti.isPlaying);
		Assert.Same(view.characterPivot, skin.transform.parent);
		Assert.Equal(5, skin.transform.Find("Body").gameObject.layer);
		Assert.Equal("LevelUpClaim", skin.animationPlayer.CurrentAnimation.name);
		Scene.RunFrames(50, 0.1f);
		Assert.Equal("LevelUpIdle", skin.animationPlayer.CurrentAnimation.name);

		ShareButton share = view.shareButton.GetInstanceAs<ShareButton>();
		// The reward depends on the character, 200 coins or 10 bucks per the cases, and the two
		// clicks pay it only once.
		Assert.Equal(reward, share.rewardLabel.text);
		share.Clicked();
		share.Clicked();
		Scene.RunFrames(3, 0.1f);
		Assert.Equal(inCoins ? 200 : 10, inCoins ? scene.director.UserSettings.Coins : scene.director.UserSettings.Bucks);

		// A second close changes nothing. The skin goes back to its earlier parent on layer 0 with
		// MainMenuIdle, and the confetti stops.
		view.CloseClicked();
		view.CloseClicked();
		Assert.Same(scene.menuSlot, skin.transform.parent);
		Assert.Equal(0, skin.gameObject.layer);
		Assert.Equal("MainMenuIdle", skin.animationPlayer.CurrentAnimation.name);
		Assert.False(view.confetti.isPlaying);
	}
}
