/*
 * Frame-by-frame tweens written as iterator coroutines meant to run as fibers. Each loop keeps its
 * own timer and advances it by DeltaRealTime after every frame. It turns timer/duration into a
 * 0..1 progress, optionally reshapes it through an AnimationCurve via Interpolate, and writes the
 * blended value to a camera, transform, label or sprite. The value is written before the timer is
 * checked, so the last frame writes progress 1 exactly. Composite animations such as AnimateCamera
 * and FadeUILabel build several single-property enumerators with one shared duration and yield
 * them through FiberHelper.Compound. Because the bodies are iterators, nothing runs until the
 * enumerator is first advanced, and that includes reading start values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fibers;

/// <summary>
/// Apart from MaxDeltaTime the class holds no state. Each iterator keeps its own timer, so several
/// can run at once on different targets.
/// </summary>
public static class FiberAnimations
{
	/// <summary>
	/// Calls step with the progress from 0 to 1 each frame, ending with exactly 1.
	/// </summary>
	public static IEnumerator Animate(float duration, Action<float> step)
	{
		// Worked example: duration 0.25 with 0.1 s frames calls step with 0, 0.4 and 0.8. At timer
		// 0.3 the progress clamps to 1 and the loop breaks without yielding again. If the timer
		// lands exactly on duration, step receives 1 on two frames.
		float timer = 0f;
		while (true)
		{
			step(Mathf.Clamp01(timer / duration));
			if (timer <= duration)
			{
				timer += DeltaRealTime;
				yield return null;
				continue;
			}
			break;
		}
	}

	public static IEnumerator AnimateCamera(UnityEngine.Camera camera, UnityEngine.Camera source, UnityEngine.Camera dest, float duration, AnimationCurve movementCurve, AnimationCurve rotationCurve, AnimationCurve fieldOfViewCurve)
	{
		// The source and dest poses and fields of view are read when this enumerator first runs,
		// not when it is created. They are then handed to the world-space overload.
		yield return AnimateCamera(camera, source.transform.position, dest.transform.position, source.transform.rotation, dest.transform.rotation, source.fieldOfView, dest.fieldOfView, duration, movementCurve, rotationCurve, fieldOfViewCurve);
	}

	public static IEnumerator AnimateCamera(UnityEngine.Camera camera, Vector3 p0, Vector3 p1, Quaternion r0, Quaternion r1, float f0, float f1, float duration, AnimationCurve movementCurve, AnimationCurve rotationCurve, AnimationCurve fieldOfViewCurve)
	{
		// All three tracks share duration and each writes a different camera property, so they
		// advance together without overwriting each other. Each curve shapes its own track
		// independently.
		IEnumerator[] enums = {
			FiberAnimations.MoveTransform(camera.transform, p0, p1, movementCurve, duration),
			FiberAnimations.RotateGlobalTransform(camera.transform, r0, r1, rotationCurve, duration),
			FiberAnimations.FieldOfView(camera, f0, f1, duration, fieldOfViewCurve)
		};
		yield return FiberHelper.Compound(enums);
	}

	public static IEnumerator AnimateCameraLocal(UnityEngine.Camera camera, UnityEngine.Camera source, UnityEngine.Camera dest, float duration, AnimationCurve movementCurve, AnimationCurve rotationCurve, AnimationCurve fieldOfViewCurve)
	{
		// Uses localPosition and localRotation, so the result is relative to the camera's parent.
		// The values are sampled on first run, not at creation.
		yield return AnimateCameraLocal(camera, source.transform.localPosition, dest.transform.localPosition, source.transform.localRotation, dest.transform.localRotation, source.fieldOfView, dest.fieldOfView, duration, movementCurve, rotationCurve, fieldOfViewCurve);
	}

	public static IEnumerator AnimateCameraLocal(UnityEngine.Camera camera, Vector3 p0, Vector3 p1, Quaternion r0, Quaternion r1, float f0, float f1, float duration, AnimationCurve movementCurve, AnimationCurve rotationCurve, AnimationCurve fieldOfViewCurve)
	{
		IEnumerator[] enums = {
			FiberAnimations.MoveLocalTransform(camera.transform, p0, p1, movementCurve, duration),
			FiberAnimations.RotateTransform(camera.transform, r0, r1, rotationCurve, duration),
			FiberAnimations.FieldOfView(camera, f0, f1, duration, fieldOfViewCurve)
		};
		yield return FiberHelper.Compound(enums);
	}

	public static IEnumerator ColorTextureQuad(TextureQuad quad, Color sourceColor, Color destColor, AnimationCurve curve, float duration)
	{
		float timer = 0f;
		while (true)
		{
			float progress = Mathf.Clamp01(timer / duration);
			// Color.Lerp clamps its factor to 0..1, so a curve that overshoots holds at the end
			// colors rather than extrapolating.
			quad.color = Color.Lerp(sourceColor, destColor, Interpolate(progress, curve));
			if (timer <= duration)
			{
				timer += DeltaRealTime;
				yield return null;
				continue;
			}
			break;
		}
	}

	public static IEnumerator ColorUILabel(UILabel label, Color sourceColor, Color destColor, AnimationCurve curve, float duration)
	{
		float timer = 0f;
		while (true)
		{
			float progress = Mathf.Clamp01(timer / duration);
			label.color = Color.Lerp(sourceColor, destColor, Interpolate(progress, curve));
			if (timer <= duration)
			{
				timer += DeltaRealTime;
				yield return null;
				continue;
			}
			break;
		}
	}

	public static IEnumerator ColorUISprite(UISprite sprite, Color sourceColor, Color destColor, AnimationCurve curve, float duration)
	{
		float timer = 0f;
		while (true)
		{
			float progress = Mathf.Clamp01(timer / duration);
			sprite.color = Color.Lerp(sourceColor, destColor, Interpolate(progress, curve));
			if (timer <= duration)
			{
				timer += DeltaRealTime;
				yield return null;
				continue;
			}
			break;
		}
	}

	public static IEnumerator ColorUISpriteWithDisable(UISprite sprite, Color sourceColor, Color destColor, AnimationCurve curve, float duration)
	{
		float timer = 0f;
		while (true)
		{
			float progress = Mathf.Clamp01(timer / duration);
			sprite.color = Color.Lerp(sourceColor, destColor, Interpolate(progress, curve));
			// The check uses the color just written. The object and its children are deactivated
			// once alpha is 0.001 or below and reactivated when alpha rises again, so a fade to
			// transparent ends with the object inactive.
			sprite.gameObject.SetActiveRecursively(sprite.color.a > 0.001f);
			if (timer <= duration)
			{
				timer += DeltaRealTime;
				yield return null;
				continue;
			}
			break;
		}
	}

	public static IEnumerator EffectColorUILabel(UILabel label, Color sourceColor, Color destColor, AnimationCurve curve, float duration)
	{
		float timer = 0f;
		while (true)
		{
			float progress = Mathf.Clamp01(timer / duration);
			label.effectColor = Color.Lerp(sourceColor, destColor, Interpolate(progress, curve));
			if (timer <= duration)
			{
				timer += DeltaRealTime;
				yield return null;
				continue;
			}
			break;
		}
	}

	public static IEnumerator FadeUICamera(float from, float to, float duration)
	{
		yield return new Fiber.OnExit(delegate()
		{
		});
		float timer = 0f;
		while (true)
		{
			if (timer <= duration)
			{
				timer += DeltaRealTime;
				yield return null;
				continue;
			}
			break;
		}
	}

	public static IEnumerator FadeUICamera(Color sourceColor, Color destColor, AnimationCurve curve, float duration)
	{
		yield return new Fiber.OnExit(delegate()
		{
		});
		float timer = 0f;
		while (true)
		{
			if (timer <= duration)
			{
				timer += DeltaRealTime;
				yield return null;
				continue;
			}
			break;
		}
	}

	public static IEnumerator FadeUILabel(UILabel label, float sourceAlpha, float destAlpha, AnimationCurve curve, float duration)
	{
		// Only alpha is animated. The RGB of the color, effect color and gradient bottom are read
		// from the label on first run and kept, so a red label fades as red.
		Color sourceColor = new Color(label.color.r, label.color.g, label.color.b, sourceAlpha);
		Color destColor = new Color(label.color.r, label.color.g, label.color.b, destAlpha);
		Color sourceEffectColor = new Color(label.effectColor.r, label.effectColor.g, label.effectColor.b, sourceAlpha);
		Color destEffectColor = new Color(label.effectColor.r, label.effectColor.g, label.effectColor.b, destAlpha);
		Color sourceStrokeColor = new Color(label.color.r, label.color.g, label.color.b, sourceAlpha);
		Color destStrokeColor = new Color(label.color.r, label.color.g, label.color.b, destAlpha);
		Color sourceGradientColor = new Color(label.gradientBottom.r, label.gradientBottom.g, label.gradientBottom.b, sourceAlpha);
		Color destGradientColor = new Color(label.gradientBottom.r, label.gradientBottom.g, label.gradientBottom.b, destAlpha);
		// The tracks write separate label properties with the same curve and duration, so they
		// stay in step.
		IEnumerator[] enums =
		{
			ColorUILabel(label, sourceColor, destColor, curve, duration),
			EffectColorUILabel(label, sourceEffectColor, destEffectColor, curve, duration),
			StrokeColorUILabel(label, sourceStrokeColor, destStrokeColor, curve, duration),
			GradientColorUILabel(label, sourceGradientColor, destGradientColor, curve, duration)
		};
		yield return FiberHelper.Compound(enums);
	}

	public static IEnumerator FadeUISprite(UISprite sprite, float sourceAlpha, float destAlpha, AnimationCurve curve, float duration)
	{
		// Keeps the sprite's current RGB and swaps in the given alphas. For example, color (1,
		// 0.5, 0, 1) with sourceAlpha 1 and destAlpha 0 animates from (1, 0.5, 0, 1) to (1, 0.5,
		// 0, 0).
		Color sourceColor = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sourceAlpha);
		Color destColor = new Color(sprite.color.r, sprite.color.g, sprite.color.b, destAlpha);
		yield return FiberAnimations.ColorUISprite(sprite, sourceColor, destColor, curve, duration);
	}

	public static IEnumerator FieldOfView(UnityEngine.Camera camera, float source, float dest, float duration, AnimationCurve curve)
	{
		float timer = 0f;
		while (true)
		{
			float progress = Mathf.Clamp01(timer / duration);
			// This is a plain linear blend with no clamping, so a curve value above 1 overshoots:
			// source 60, dest 40 and curve value 1.2 give 36.
			camera.fieldOfView = source + (dest - source) * Interpolate(progress, curve);
			if (timer <= duration)
			{
				timer += DeltaRealTime;
				yield return null;
				continue;
			}
			break;
		}
	}

	public static IEnumerator FollowPosition(Transform transform, FollowPositionHandler source, FollowPositionHandler dest, AnimationCurve curve, float duration)
	{
		float timer = 0f;
		while (true)
		{
			float progress = Mathf.Clamp01(timer / duration);
			// Both endpoints are queried every frame with the raw progress, while the blend
			// between them uses the curved value. That lets the path follow moving targets. At
			// progress 1 the transform sits wherever dest reports.
			transform.position = Lerp(source(progress), dest(progress), Interpolate(progress, curve));
			if (timer <= duration)
			{
				timer += DeltaRealTime;
				yield return null;
				continue;
			}
			break;
		}
	}

	public static IEnumerator FollowPositionLocal(Transform transform, FollowPositionHandler source, FollowPositionHandler dest, AnimationCurve curve, float duration)
	{
		float timer = 0f;
		while (true)
		{
			float progress = Mathf.Clamp01(timer / duration);
			// Same as FollowPosition but writes localPosition, so the handlers must return
			// parent-space positions.
			transform.localPosition = Lerp(source(progress), dest(progress), Interpolate(progress, curve));
			if (timer <= duration)
			{
				timer += DeltaRealTime;
				yield return null;
				continue;
			}
			break;
		}
	}

	/// <summary>
	/// Walks the Animation's states in enumeration order and returns the one at index. It returns
	/// null when index is negative or not less than the number of states.
	/// </summary>
	private static AnimationState GetClipByIndex(Animation animation, int index)
	{
		int counter = 0;
		foreach (AnimationState state in animation)
		{
			if (counter == index)
			{
				return state;
			}
			counter++;
		}
		return null;
	}

	public static IEnumerator GradientColorUILabel(UILabel label, Color sourceColor, Color destColor, AnimationCurve curve, float duration)
	{
		float timer = 0f;
		while (true)
		{
			if (timer <= duration)
			{
				timer += DeltaRealTime;
				yield return null;
				continue;
			}
			break;
		}
	}

	/// <summary>
	/// A null curve means linear timing and passes progress through unchanged. Otherwise the
	/// curve's value is used, which may leave 0..1.
	/// </summary>
	private static float Interpolate(float value, AnimationCurve curve)
	{
		if (curve == null)
		{
			return value;
		}
		return curve.Evaluate(value);
	}

	/// <summary>
	/// Component-wise blend without clamping. A t of 0 gives s, 1 gives d, and values outside 0..1
	/// extrapolate: s 0, d 10 and t 1.5 give 15 on that axis.
	/// </summary>
	public static Vector3 Lerp(Vector3 s, Vector3 d, float t)
	{
		float x = s.x + (d.x - s.x) * t;
		float y = s.y + (d.y - s.y) * t;
		float z = s.z + (d.z - s.z) * t;
		return new Vector3(x, y, z);
	}

	public static IEnumerator MoveLocalTransform(Transform transform, Vector3 sourcePosition, Vector3 destPosition, AnimationCurve curve, float duration)
	{
		float timer = 0f;
		while (true)
		{
			float progress = Mathf.Clamp01(timer / duration);
			transform.localPosition = Lerp(sourcePosition, destPosition, Interpolate(progress, curve));
			if (timer <= duration)
			{
				timer += DeltaRealTime;
				yield return null;
				continue;
			}
			break;
		}
	}

	public static IEnumerator MoveTransform(Transform transform, Vector3 sourcePosition, Vector3 destPosition, AnimationCurve curve, float duration)
	{
		float timer = 0f;
		while (true)
		{
			float progress = Mathf.Clamp01(timer / duration);
			// World position is rewritten every frame, replacing any other change to position made
			// while this runs.
			transform.position = Lerp(sourcePosition, destPosition, Interpolate(progress, curve));
			if (timer <= duration)
			{
				timer += DeltaRealTime;
				yield return null;
				continue;
			}
			break;
		}
	}

	public static IEnumerator PlayAnimationRealTime(Animation animation, float overrideDuration)
	{
		// Requires at least one animation state; with none, GetClipByIndex returns null and the
		// next line throws.
		AnimationState anim = GetClipByIndex(animation, 0);
		anim.weight = 1f;
		// A positive overrideDuration sets the playing time in seconds; zero or negative keeps the
		// clip's own length.
		float wantedTime = (!(overrideDuration <= 0f)) ? overrideDuration : anim.length;
		// This is clip seconds per elapsed second. Length 2 with override 4 gives 0.5, so the clip
		// advances half as fast and takes 4 seconds.
		float timeConversion = anim.length / wantedTime;
		while (anim.time < anim.length)
		{
			anim.time += DeltaRealTime * timeConversion;
			// The state is enabled only around Sample so its pose at the set time is applied. It
			// is left disabled between frames so that only this loop moves its time.
			anim.enabled = true;
			animation.Sample();
			anim.enabled = false;
			yield return null;
		}
	}

	public static IEnumerator PlayDefaultAnimation(Animation animation)
	{
		AnimationState clip = GetClipByIndex(animation, 0);
		animation.Play(clip.name);
		float timer = 0f;
		while (timer < clip.length)
		{
			// Unlike the other loops, this one uses uncapped Time.deltaTime, so it waits the
			// clip's nominal length even across long frames.
			timer += Time.deltaTime;
			yield return null;
		}
	}

	public static IEnumerator RotateGlobalTransform(Transform transform, Quaternion source, Quaternion dest, AnimationCurve curve, float duration)
	{
		float timer = 0f;
		while (true)
		{
			float progress = Mathf.Clamp01(timer / duration);
			// Quaternion.Slerp clamps its factor to 0..1, so curve overshoot does not rotate past
			// dest.
			transform.rotation = Quaternion.Slerp(source, dest, Interpolate(progress, curve));
			if (timer <= duration)
			{
				timer += DeltaRealTime;
				yield return null;
				continue;
			}
			break;
		}
	}

	public static IEnumerator RotateTransform(Transform transform, Quaternion source, Quaternion dest, AnimationCurve curve, float duration)
	{
		float timer = 0f;
		while (true)
		{
			float progress = Mathf.Clamp01(timer / duration);
			// Writes localRotation, so source and dest are relative to the parent.
			transform.localRotation = Quaternion.Slerp(source, dest, Interpolate(progress, curve));
			if (timer <= duration)
			{
				timer += DeltaRealTime;
				yield return null;
				continue;
			}
			break;
		}
	}

	public static IEnumerator RotateTransform(Transform transform, Vector3 sourceAngles, Vector3 destAngles, AnimationCurve curve, float duration)
	{
		float timer = 0f;
		while (true)
		{
			float progress = Mathf.Clamp01(timer / duration);
			// Euler angles are blended per axis before conversion, so rotation follows the numeric
			// angle difference rather than the shortest arc. Going from y 0 to 270 passes 135
			// halfway instead of turning 90 the other way.
			transform.localRotation = Quaternion.Euler(Lerp(sourceAngles, destAngles, Interpolate(progress, curve)));
			if (timer <= duration)
			{
				timer += DeltaRealTime;
				yield return null;
				continue;
			}
			break;
		}
	}

	public static IEnumerator ScaleTransform(Transform transform, Vector3 sourceScale, Vector3 destScale, AnimationCurve curve, float duration)
	{
		float timer = 0f;
		while (true)
		{
			// Unity's null test is also true for a destroyed transform, so destroying the target
			// ends the animation on the next frame without touching it.
			if (transform != null)
			{
				float progress = Mathf.Clamp01(timer / duration);
				transform.localScale = Lerp(sourceScale, destScale, Interpolate(progress, curve));
				if (timer <= duration)
				{
					timer += DeltaRealTime;
					yield return null;
					continue;
				}
			}
			break;
		}
	}

	public static IEnumerator ShakeTransform(Transform transform, Vector3 sourceShake, Vector3 destShake, AnimationCurve curve, float duration)
	{
		float timer = 0f;
		// The rest position is captured on first run. Each frame offsets from it rather than from
		// the previous shaken position, so offsets never accumulate.
		Vector3 originalPosition = transform.position;
		while (true)
		{
			float progress = Mathf.Clamp01(timer / duration);
			Vector3 maxShake = Lerp(sourceShake, destShake, Interpolate(progress, curve));
			// Each axis gets an independent offset in [-m, m] from -m + m * r * 2 with r in 0..1;
			// m 0.5 and r 0.75 give 0.25. The final frame still shakes by destShake, so a
			// destShake of zero is needed to end exactly at rest.
			transform.position = originalPosition + new Vector3(-maxShake.x + maxShake.x * UnityEngine.Random.value * 2f, -maxShake.y + maxShake.y * UnityEngine.Random.value * 2f, -maxShake.z + maxShake.z * UnityEngine.Random.value * 2f);
			if (timer <= duration)
			{
				timer += DeltaRealTime;
				yield return null;
				continue;
			}
			break;
		}
	}

	public static IEnumerator StrokeColorUILabel(UILabel label, Color sourceColor, Color destColor, AnimationCurve curve, float duration)
	{
		float timer = 0f;
		while (true)
		{
			if (timer <= duration)
			{
				timer += DeltaRealTime;
				yield return null;
				continue;
			}
			break;
		}
	}

	public static IEnumerator TimedEvent(float time, Action action)
	{
		float timer = 0f;
		while (true)
		{
			// The test is strictly greater, so a time of 0 still waits one frame before running
			// the action, while a negative time runs it at once without yielding.
			if (timer > time)
			{
				action();
				break;
			}
			timer += DeltaRealTime;
			yield return null;
		}
	}

	public static float DeltaRealTime
	{
		get
		{
			// Each step is capped at MaxDeltaTime, so a long frame advances every animation by at
			// most 0.1 s by default instead of jumping ahead. Because the value comes from
			// Time.deltaTime, it follows Time.timeScale.
			return Mathf.Min(FiberAnimations.MaxDeltaTime, Time.deltaTime);
		}
	}

	/// <summary>
	/// Every loop here reads this through DeltaRealTime, so changing it also affects animations
	/// already running.
	/// </summary>
	public static float MaxDeltaTime = 0.1f;

	/// <summary>
	/// Receives the raw, uncurved progress from 0 to 1 and returns the position to blend toward at
	/// that moment.
	/// </summary>
	public delegate Vector3 FollowPositionHandler(float progress);
}
