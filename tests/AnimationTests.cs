/*
 * Checks that a character skin's animation player loads game and menu animation sets from its
 * database, and unloads the game set while menu clips stay attached. Also checks that the preview
 * tool swaps the shown character, board and outfit. xUnit builds a new instance per test, so every
 * test gets a fresh scene. The constructor picks the skin of the character named Rookie and its
 * animation database, which the tests use through fields.
 */
using UnityEngine;
using Xunit;

public class AnimationTests
{
	private readonly Scene scene = Scene.Build();
	private readonly GamePlayerSkin skin;
	private readonly CharacterAnimationDatabase sets;

	public AnimationTests()
	{
		skin = scene.director.characterDatabase.GetDefinitionFromName("Rookie").SkinModel;
		sets = skin.animationPlayer.database;
	}

	[Fact]
	public void SkinLoadsAndUnloadsItsSetsAndMenuClipsWin()
	{
		skin.LoadAnimations("Skateboard");
		skin.animationPlayer.LoadGameAnimations();
		// Durations come from the loaded data: "LevelUpClaim" and "MainMenuIdle" resolve next to
		// the game clip "Run", so menu clips are reachable together with the game set.
		Assert.Equal(3, sets.GetDuration("LevelUpClaim"));
		Assert.Equal(0.5f, sets.GetDuration("Run"));
		Assert.Equal(1, sets.GetDuration("MainMenuIdle"));
		// After unloading, the game clip "Run" is gone from the target but "LevelUpClaim", a menu
		// clip, is still attached.
		skin.animationPlayer.UnloadGameAnimations();
		Assert.Null(skin.animationPlayer.target["Run"]);
		Assert.NotNull(skin.animationPlayer.target["LevelUpClaim"]);
	}

	[Fact]
	public void PreviewToolShowsTheChosenCharacterBoardAndOutfit()
	{
		CharacterAnimationsTool tool = scene.animationTool;
		tool.gameObject.SetActive(true);
		// Activating the tool shows its current character, expected to be Veteran. The skin is
		// parented under the skinner and carries a board clone and the star outfit texture.
		GamePlayerSkin veteran = tool.CurrentCharacter.SkinModel;
		Assert.Equal("Veteran", tool.CurrentCharacter.Name);
		Assert.Same(tool.skinner.transform, veteran.transform.parent);
		Assert.NotNull(veteran.transform.Find("ClassicBoard(Clone)"));
		Assert.Equal("Outfits/veteran_star", veteran.body.material.mainTexture.name);
		Assert.Equal("MainMenuIdle", veteran.animationPlayer.CurrentAnimation.name);

		// Switching character and board deactivates and detaches the previous skin. The new skin
		// carries only the chosen board's clone, and ReloadSkin keeps that clone and attaches game
		// clips such as "Run".
		tool.CurrentCharacter = tool.characterDatabase.entities[0];
		tool.CurrentBoard = tool.boardDatabase.entities[1];
		Assert.False(veteran.gameObject.activeSelf);
		Assert.Null(veteran.transform.parent);
		Transform rookie = tool.CurrentCharacter.SkinModel.transform;
		Assert.Null(rookie.Find("ClassicBoard(Clone)"));
		Assert.NotNull(rookie.Find("TurntableBoard(Clone)"));
		tool.ReloadSkin();
		Assert.NotNull(rookie.Find("TurntableBoard(Clone)"));
		Assert.NotNull(tool.CurrentCharacter.SkinModel.animationPlayer.target["Run"]);
	}

	[Fact]
	public void UnknownTypeFallsBackToTheFirstSet()
	{
		// An unknown type still loads a menu set: the one with "LevelUpClaim" and without
		// "Scratch".
		sets.LoadAndAttachMenuAnimations("Unknown", skin.animationPlayer.target);
		Assert.NotNull(sets.GetAnimation("LevelUpClaim"));
		Assert.Null(sets.GetAnimation("Scratch"));
	}

	[Fact]
	public void MenuSetIsReloadedOnlyWhenTheTypeChangesUnlessForced()
	{
		Animation target = skin.animationPlayer.target;
		// Loading the same type twice keeps the same database instance, passing true forces a new
		// one, and switching type replaces the attached clips, so "Scratch" from the earlier set
		// is gone.
		sets.LoadAndAttachMenuAnimations("DJ", target);
		AnimationDatabase loaded = sets.MenuAnimationDatabase;
		sets.LoadAndAttachMenuAnimations("DJ", target);
		Assert.Same(loaded, sets.MenuAnimationDatabase);
		sets.LoadAndAttachMenuAnimations("DJ", target, true);
		Assert.NotSame(loaded, sets.MenuAnimationDatabase);
		sets.LoadAndAttachMenuAnimations("Skateboard", target);
		Assert.Null(target["Scratch"]);
		Assert.NotNull(target["LevelUpClaim"]);
	}
}
