/*
 * Checks three things: a resizable box element, a switch that shows one child object per size
 * range and saves its chosen set, and the bounds helper that measures objects and draws boxes as
 * gizmos. Parallel runs are turned off for the whole assembly. These tests read static state such
 * as Gizmos.drawn, FiberCtrl.Pool and PlayerPrefs, which parallel tests would share.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BoundsTests
{
	[Fact]
	public void BoundableResizesPerAxisAndDrawsItsBoxInWorldSpace()
	{
		Boundable element = Scene.Build().element;
		// Only the faces that are set move; the other faces keep their built values. WorldMax and
		// the gizmo box start are in world space, so they differ from the local bounds by the
		// element's placement.
		element.MaxX = 3;
		element.MinY = -1;
		Assert.Equal(new Vector3(-1, -1, -1), element.Bounds.min);
		Assert.Equal(new Vector3(3, 2, 1), element.Bounds.max);
		Assert.Equal(new Vector3(16, 2, 1), element.WorldMax);
		element.DrawGizmos();
		Gizmos.Shape box = Gizmos.drawn[0];
		Assert.Equal(new Vector3(8, -1, -1), box.from);
		Assert.Equal(0, box.color.a);
	}

	[Fact]
	public void SwitchShowsTheFittingObjectAndSavesItsSet()
	{
		Scene scene = Scene.Build();
		// With set 1 and MaxX 3 the width is 4 (from -1 to 3), and only the fifth switch is shown.
		// Saving stores the selected set, which loading restores after it was changed to 0.
		scene.elementSwitch.SelectedSwitch = 1;
		scene.element.MaxX = 3;
		scene.elementSwitch.Refresh();
		Assert.Equal(new bool[] { false, false, false, false, true }, Shown(scene.elementSwitch));

		MemoryStream data = new MemoryStream();
		scene.elementSwitch.Save(new SerializerHelper(data));
		scene.elementSwitch.SelectedSwitch = 0;
		data.Position = 0;
		scene.elementSwitch.Load(new SerializerHelper(data));
		Assert.Equal(1, scene.elementSwitch.SelectedSwitch);
	}

	[Theory]
	[InlineData(0, 2, 1)]
	[InlineData(-3, 2, 1)]
	[InlineData(7, 3, 4)]
	[InlineData(0, 9, -1)]
	public void SwitchRangesAreHalfOpenAndTheSetIndexClamps(int set, float width, int shownIndex)
	{
		// Each case sets the width by moving MinX relative to MaxX, and shownIndex -1 expects
		// nothing shown. Set -3 behaves like set 0, and set 7 picks from the last set, so the
		// index is clamped.
		Scene scene = Scene.Build();
		scene.elementSwitch.SelectedSwitch = set;
		scene.element.MinX = scene.element.MaxX - width;
		scene.elementSwitch.Refresh();
		bool[] shown = Shown(scene.elementSwitch);
		for (int i = 0; i < shown.Length; i++)
		{
			Assert.Equal(i == shownIndex, shown[i]);
		}
	}

	private static bool[] Shown(BoundableObjectSwitch elementSwitch)
	{
		// Flattens the switches of all pivots in order into five slots, the switch count of the
		// built scene.
		bool[] shown = new bool[5];
		int i = 0;
		foreach (BoundableObjectSwitch.PivotSwitch pivot in elementSwitch.pivots)
		{
			foreach (BoundableObjectSwitch.Switch s in pivot.switches)
			{
				shown[i++] = s.gameObject.activeSelf;
			}
		}
		return shown;
	}

	[Fact]
	public void BoundsHelperMeasuresRenderersCollidersAndDrawsTheBox()
	{
		GameObject props = Scene.Build().props;
		// The flag changes what is measured: with true the max y grows from 4 to 6.5. Drawing the
		// complete bounds adds twelve gizmo shapes.
		Bounds renderers = BoundsHelper.GetBoundsFromGameObject(false, props);
		Assert.Equal(new Vector3(-0.5f, 0, -1), renderers.min);
		Assert.Equal(new Vector3(4, 4, 1), renderers.max);
		Assert.Equal(new Vector3(4, 6.5f, 1), BoundsHelper.GetBoundsFromGameObject(true, props).max);
		Bounds complete = BoundsHelper.GetCompleteBounds(props);
		Assert.Equal(new Vector3(-20.5f, -0.5f, -1), complete.min);
		BoundsHelper.DrawBounds(complete, Color.white, 0);
		Assert.Equal(12, Gizmos.drawn.Count);
	}
}
