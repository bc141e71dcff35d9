/*
 * Previews one character from the character database with a board and outfit, reloading its game
 * animations when either changes. Awake loads every skin and hides it from the hierarchy and from
 * saving. It then loads the "Skateboard" animations on each character and picks the last character
 * and the first board. Setting CurrentCharacter hides the previous skin, builds the new one
 * through the skinner, adds the current board and reloads animations. The board setter rebuilds
 * the board the same way, but only once a character is set.
 */
using UnityEngine;

public class CharacterAnimationsTool : MonoBehaviour
{
	public CharacterDatabase characterDatabase;
	public BoardDatabase boardDatabase;
	public GamePlayerSkinner skinner;

	private BoardDefinition currentBoard;
	private CharacterDefinition currentCharacter;
	private CharacterDefinition.Outfit currentOutfit;

	private int frameCounter;

	public BoardDefinition CurrentBoard
	{
		get
		{
			return currentBoard;
		}
		set
		{
			if (currentBoard != value)
			{
				currentBoard = value;
				// Without a character the board is only stored; the character setter applies it
				// later.
				if (currentCharacter != null)
				{
					if (currentBoard != null)
					{
						skinner.CreateBoard(currentBoard);
					}
					else
					{
						skinner.RemoveBoard();
					}
					ReloadAnimations();
				}
			}
		}
	}

	public CharacterDefinition CurrentCharacter
	{
		get
		{
			return currentCharacter;
		}
		set
		{
			if (currentCharacter != value)
			{
				// The previous skin is hidden and unparented so only one model stays under the
				// skinner.
				if (currentCharacter != null)
				{
					currentCharacter.SkinModel.gameObject.SetActive(false);
					currentCharacter.SkinModel.transform.parent = null;
				}

				currentCharacter = value;

				if (currentCharacter != null)
				{
					skinner.CreateSkin(currentCharacter);
					currentCharacter.SkinModel.Shadow.gameObject.SetActive(false);
					if (currentBoard != null)
					{
						skinner.CreateBoard(currentBoard);
					}

					ReloadAnimations();

					// Each new character starts in its last outfit; the outfit setter ignores
					// assignments while no character is set.
					CurrentOutfit = currentCharacter.Outfits[currentCharacter.Outfits.Count - 1];
				}
			}
		}
	}

	public CharacterDefinition.Outfit CurrentOutfit
	{
		get
		{
			return currentOutfit;
		}
		set
		{
			if (currentOutfit != value && currentCharacter != null)
			{
				currentOutfit = value;
				currentCharacter.SkinModel.ApplyOutfit(currentOutfit);
			}
		}
	}

	private void Awake()
	{
		characterDatabase.LoadSkins();
		foreach (var e in characterDatabase.Skins)
		{
			SetHideFlags(e.Value.transform, HideFlags.HideAndDontSave);
		}

		SetHideFlags(skinner.transform, HideFlags.HideAndDontSave);
		SetHideFlags(Camera.allCameras[0].transform, HideFlags.HideAndDontSave);

		for (int i = 0; i < characterDatabase.entities.Count; i++)
		{
			characterDatabase.entities[i].SkinModel.LoadAnimations("Skateboard");
		}

		CurrentCharacter = characterDatabase.entities[characterDatabase.entities.Count - 1];
		CurrentBoard = boardDatabase.entities[0];
	}

	private BoardDefinition FindBoardDefinitionWithClass(BoardDefinition.BoardClass klass)
	{
		for (int i = 0; i < boardDatabase.entities.Count; i++)
		{
			if (boardDatabase.entities[i].boardClass == klass)
				return boardDatabase.entities[i];
		}
		return null;
	}

	public void ReloadAnimations()
	{
		// The playing animation's name is kept so playback resumes on the same clip after the
		// reload; with nothing playing, MainMenuIdle is used.
		string oldAnimation = currentCharacter.SkinModel.animationPlayer.CurrentAnimation != null ? currentCharacter.SkinModel.animationPlayer.CurrentAnimation.name : null;
		currentCharacter.SkinModel.animationPlayer.UnloadGameAnimations();
		currentCharacter.SkinModel.animationPlayer.LoadGameAnimations();
		currentCharacter.SkinModel.animationPlayer.Play(
			currentCharacter.SkinModel.animationPlayer.GetAnimation(oldAnimation ?? "MainMenuIdle"));
	}

	public void ReloadSkin()
	{
		BoardDefinition current = CurrentBoard;
		// Switches to a board of another class and back, so the setter rebuilds the board and
		// animations twice: a Standard board swaps through DJ, any other through Standard. If no
		// board of that class exists, the value is null and the board is removed before being
		// restored.
		CurrentBoard = FindBoardDefinitionWithClass(current.boardClass != BoardDefinition.BoardClass.Standard ? BoardDefinition.BoardClass.Standard : BoardDefinition.BoardClass.DJ);
		CurrentBoard = current;
	}

	/// <summary>
	/// Applies the flags to the transform, its GameObject and, recursively, every descendant.
	/// </summary>
	public void SetHideFlags(Transform p, HideFlags flags)
	{
		p.hideFlags = flags;
		p.gameObject.hideFlags = flags;
		foreach (Transform t in p)
		{
			SetHideFlags(t, flags);
		}
	}
}
