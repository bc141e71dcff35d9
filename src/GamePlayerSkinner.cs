using UnityEngine;

/// <summary>
/// Shows a character's skin under itself, with a board's model on it.
/// </summary>
public class GamePlayerSkinner : MonoBehaviour
{
	private GamePlayerSkin skin;
	private GameObject board;

	public GamePlayerSkin CreateSkin(CharacterDefinition character)
	{
		skin = character.SkinModel;
		skin.transform.parent = transform;
		skin.transform.localPosition = Vector3.zero;
		skin.transform.localRotation = Quaternion.identity;
		skin.transform.localScale = Vector3.one;
		skin.gameObject.SetActive(true);
		return skin;
	}

	/// <summary>
	/// Puts the board's model on the skin in place of the last one.
	/// </summary>
	public GameObject CreateBoard(BoardDefinition definition)
	{
		RemoveBoard();
		board = (GameObject)Instantiate(definition.model);
		board.transform.parent = skin.transform;
		board.transform.localPosition = Vector3.zero;
		return board;
	}

	public void RemoveBoard()
	{
		if (board != null)
		{
			Destroy(board);
			board = null;
		}
	}
}
