/*
 * Checks the fiber runtime. Animation routines step once per frame, and a yielded routine runs to
 * its end before its parent resumes. Timed waits pause a fiber, exit handlers run on finish or on
 * Terminate, and compounds run routines side by side. Scene.RunFrames and Engine.RunFrame advance
 * frames with a fixed delta.
 */
using System.Collections;
using System.Collections.Generic;
using Fibers;
using UnityEngine;
using Xunit;

public class FiberTests
{
	[Fact]
	public void AnimationsStepFrameByFrameToTheirEndValues()
	{
		Scene scene = Scene.Build();
		// Both animations last 0.4 s. At 0.2 s a linear move would put z at 2, but 1 is expected,
		// and alpha is 0.75, so the curve is not linear. After 0.6 s both hold their end values.
		FiberCtrl.Pool.Run(FiberAnimations.MoveTransform(scene.box, Vector3.zero, new Vector3(0, 0, 4), null, 0.4f));
		FiberCtrl.Pool.Run(FiberAnimations.FadeUILabel(scene.label, 1, 0, null, 0.4f));
		Scene.RunFrames(2, 0.1f);
		Assert.Equal(1, scene.box.position.z, 3);
		Assert.Equal(0.75f, scene.label.color.a, 3);
		Scene.RunFrames(4, 0.1f);
		Assert.Equal(4, scene.box.position.z);
		Assert.Equal(0, scene.label.effectColor.a);

		Transform rig = new GameObject("Rig").transform;
		rig.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
		// The rig is turned 90° about y. The camera's world rotation must end at dest, so the
		// target rotation is reached in world space, not relative to the rig.
		scene.camera.transform.parent = rig;
		Quaternion dest = Quaternion.Euler(new Vector3(0, 30, 0));
		FiberCtrl.Pool.Run(FiberAnimations.AnimateCamera(scene.camera, Vector3.zero, Vector3.one, Quaternion.identity, dest, 60, 60, 0.2f, null, null, null));
		Scene.RunFrames(4, 0.1f);
		Vector3 forward = new Vector3(0, 0, 1);
		Assert.Equal((dest * forward).x, (scene.camera.transform.rotation * forward).x, 3);
	}

	private static IEnumerator Record(List<string> log, string name, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			log.Add(name + i);
			yield return null;
		}
	}

	private static IEnumerator Parent(List<string> log)
	{
		// Registered before anything else, so it runs last, when the fiber ends normally or is
		// terminated.
		yield return new Fiber.OnExit(delegate() { log.Add("exit"); });
		yield return Record(log, "child", 2);
		log.Add("parent");
		yield return new Fiber.Wait(0.25f);
		log.Add("waited");
	}

	[Fact]
	public void NestedRoutineEndsBeforeItsParentGoesOnAndWaitPauses()
	{
		Scene.Build();
		List<string> log = new List<string>();
		FiberCtrl.Pool.Run(Parent(log));
		Scene.RunFrames(3, 0.1f);
		Assert.Equal(new string[] { "child0", "child1", "parent" }, log);
		// One frame after "parent" the 0.25 s wait is still running; the next frame logs "waited"
		// and then "exit".
		Engine.RunFrame(0.1f);
		Assert.Equal(3, log.Count);
		Engine.RunFrame(0.1f);
		Assert.Equal(new string[] { "child0", "child1", "parent", "waited", "exit" }, log);
	}

	[Fact]
	public void TerminateRunsTheExitHandlers()
	{
		Scene.Build();
		List<string> log = new List<string>();
		Fiber fiber = FiberCtrl.Pool.Run(Parent(log));
		// "child0" still appears, so the first step ran before Terminate; the exit handler runs on
		// the next frame.
		fiber.Terminate();
		Engine.RunFrame(0.1f);
		Assert.Equal(new string[] { "child0", "exit" }, log);
	}

	[Fact]
	public void CompoundEndsWhenAllItsRoutinesEnd()
	{
		Scene.Build();
		List<string> log = new List<string>();
		// All log lines are in after two frames but the fiber is not finished; it ends on the next
		// frame, when b's last yield returns.
		Fiber fiber = FiberCtrl.Pool.Run(FiberHelper.Compound(Record(log, "a", 1), Record(log, "b", 3)));
		Scene.RunFrames(2, 0.1f);
		Assert.False(fiber.IsFinished);
		Assert.Equal(new string[] { "a0", "b0", "b1", "b2" }, log);
		Engine.RunFrame(0.1f);
		Assert.True(fiber.IsFinished);
	}
}
