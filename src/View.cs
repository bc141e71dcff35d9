/*
 * Enter activates the view and calls OnEnter before fading in, then reports the fade as In. Leave
 * fades out, reports Out, and only then deactivates the view, so it stays visible during the fade.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A screen of the menu, shown with a fade.
/// </summary>
public class View : MonoBehaviour
{
	public float fadeDuration = 0.2f;

	public IEnumerator Enter()
	{
		gameObject.SetActive(true);
		OnEnter();
		yield return FiberAnimations.FadeUICamera(0, 1, fadeDuration);
		OnFadeDone(IViewFadeDirection.In);
	}

	public IEnumerator Leave()
	{
		yield return FiberAnimations.FadeUICamera(1, 0, fadeDuration);
		OnFadeDone(IViewFadeDirection.Out);
		gameObject.SetActive(false);
	}

	protected virtual void OnEnter()
	{
	}

	protected virtual void OnFadeDone(IViewFadeDirection direction)
	{
	}
}
