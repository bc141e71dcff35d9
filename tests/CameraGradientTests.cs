/*
 * Checks that the sky quad under the camera follows the camera after one frame, and that Animate
 * moves the gradient's horizon values toward another gradient.
 */
using UnityEngine;
using Xunit;

public class CameraGradientTests
{
	[Fact]
	public void SkyQuadFollowsTheCameraAndAnimatesTowardAnotherGradient()
	{
		Scene scene = Scene.Build();
		Transform sky = scene.camera.transform.Find("Quad");
		scene.camera.transform.position = new Vector3(0, 121, 0);
		Engine.RunFrame(0.1f);
		Assert.Equal(-339, sky.position.y, 3);
		Assert.Equal(500, sky.position.z, 3);

		FiberCtrl.Pool.Run(scene.gradient.Animate(0.5f, scene.sunsetGradient));
		Scene.RunFrames(2, 0.1f);
		// After 0.2 s of 0.5 s the fraction is 0.4, so the offset is expected at 161 - 100 × 0.4 =
		// 121.
		Assert.Equal(161 - 100 * 0.4f, scene.gradient.horizonOffset, 3);
		Scene.RunFrames(5, 0.1f);
		Assert.Equal(221, scene.gradient.horizonDistance);
	}
}
