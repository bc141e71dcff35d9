using UnityEngine;

/// <summary>
/// Plays a skin's animations from the sets its CharacterAnimationDatabase keeps.
/// </summary>
public class AnimationPlayer : MonoBehaviour
{
	public Animation target;
	public CharacterAnimationDatabase database;

	private AnimationDatabase.AnimationEntry queued;

	public AnimationDatabase.AnimationEntry CurrentAnimation { get; private set; }

	public AnimationDatabase.AnimationEntry GetAnimation(string name)
	{
		return database.GetAnimation(name);
	}

	/// <summary>
	/// Plays the animation now, or once the playing one has ended when queued.
	/// </summary>
	public void Play(AnimationDatabase.AnimationEntry animation, bool queued = false)
	{
		if (queued)
		{
			this.queued = animation;
			target.PlayQueued(animation.name);
		}
		else
		{
			this.queued = null;
			CurrentAnimation = animation;
			target.Play(animation.name);
		}
	}

	public void LoadGameAnimations()
	{
		database.LoadGameAnimationDatabaseAndAttachToAnimation(target);
	}

	/// <summary>
	/// Unloads the game set, if it is loaded.
	/// </summary>
	public void UnloadGameAnimations()
	{
		if (database.GameAnimationDatabase != null)
		{
			database.UnloadGameAnimationDatabaseAndDetachFromAnimation(target);
		}
	}

	private void Update()
	{
		if (queued != null && target.IsPlaying(queued.name))
		{
			CurrentAnimation = queued;
			queued = null;
		}
	}
}
