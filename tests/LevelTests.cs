/*
 * Checks the level elements of a module: spawning for a range, gizmo drawing, and a camera zone
 * that moves the game camera toward its height while the player is inside. Spawned spawns the
 * module for a range and enters the game. Element<T> returns the first spawned element of that
 * type, or null.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
	private static Scene Spawned(float min, float max)
	{
		Scene scene = Scene.Build();
		scene.module.Spawn(new Vector2(min, max));
		scene.module.GameEntered(scene.game, 0);
		return scene;
	}

	private static T Element<T>(Scene scene) where T : GameElementTraits
	{
		foreach (GameElementTraits element in scene.module.Elements)
		{
			if (element is T)
			{
				return (T)element;
			}
		}
		return null;
	}

	[Fact]
	public void BuildingLoadsItsBoundsAndPutsThePivotOnTop()
	{
		// For range 0 to 40 the building spawns with its pivot at y 4 and scale (4, 4, 6). The
		// selected-gizmo message draws a wire cube ending at (2, 4, 13).
		Building building = Element<Building>(Spawned(0, 40));
		Assert.Equal(new Vector3(0, 4, 10), building.Pivot.position);
		Assert.Equal(new Vector3(4, 4, 6), building.Pivot.localScale);
		building.gameObject.SendMessage("OnDrawGizmosSelected");
		Assert.Contains(Gizmos.drawn, shape => shape.kind == "WireCube" && shape.to.Equals(new Vector3(2, 4, 13)));
	}

	[Fact]
	public void CameraLocationAlwaysSpawnsAndDrawsItsMarker()
	{
		CameraLocation location = Element<CameraLocation>(Spawned(100, 200));
		location.HandleDrawGizmoSelected();
		Assert.Equal(4, Gizmos.drawn.Count);
		Assert.Equal(new Vector3(-5, 3, 30), Gizmos.drawn[2].from);
		Assert.Equal(0.8f, Gizmos.drawn[3].color.a);
	}

	[Fact]
	public void CameraZoneMovesTheCameraToItsHeightWhileThePlayerIsInside()
	{
		Scene scene = Spawned(0, 40);
		CameraZone zone = Element<CameraZone>(scene);
		Transform camera = scene.gameCamera.transform;
		zone.gameObject.SendMessage("OnTriggerEnter", scene.player);
		Engine.RunFrame(0.1f);
		// From the start height 10 the camera is at 9 after one frame and settles at 8 after
		// thirty more. After the exit it stays where it is put.
		Assert.Equal(9, camera.position.y, 3);
		Scene.RunFrames(30, 0.1f);
		Assert.Equal(8, camera.position.y, 3);
		zone.gameObject.SendMessage("OnTriggerExit", scene.player);
		camera.position = new Vector3(0, 12, 0);
		Engine.RunFrame(0.1f);
		Assert.Equal(12, camera.position.y);
	}

	[Fact]
	public void GameExitRemovesTheZoneWithoutATriggerExit()
	{
		Scene scene = Spawned(0, 40);
		Element<CameraZone>(scene).gameObject.SendMessage("OnTriggerEnter", scene.player);
		// Leaving the game removes the zone's effect without an exit trigger, so the camera stays
		// at 10.
		scene.module.GameExited(scene.game);
		Engine.RunFrame(0.1f);
		Assert.Equal(10, scene.gameCamera.transform.position.y);
	}

	[Fact]
	public void ElementThatShouldNotSpawnIsSkipped()
	{
		// For range 15 to 40 the building is not spawned, leaving two elements, and the zone's
		// CameraPosition is 0.3.
		Scene scene = Spawned(15, 40);
		Assert.Null(Element<Building>(scene));
		Assert.Equal(2, scene.module.Elements.Count);
		Assert.Equal(0.3f, Element<CameraZone>(scene).CameraPosition);
	}
}
