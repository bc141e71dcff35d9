using UnityEngine;

/// <summary>
/// The game's sound effects, on the root object.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public AudioSource levelUp;
}
