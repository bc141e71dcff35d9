// Stand-in for the NGUI UI library: nothing is drawn, the widgets keep what is set on them.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	/// <summary>
	/// NGUI sizes the widget to its art; art is not loaded here, so the size stays as it is.
	/// </summary>
	public void MakePixelPerfect()
	{
	}
}

public class UILabel : UIWidget
{
	public string text;
	public Color effectColor = Color.black;
	public Color gradientBottom = Color.white;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

/// <summary>
/// Lays its active children out in cells, row by row.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200;
	public float cellHeight = 200;
	public int maxPerLine = 4;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
			{
				child.localPosition = new Vector3(i % maxPerLine * cellWidth, -(i / maxPerLine) * cellHeight, 0);
				i++;
			}
		}
	}
}

/// <summary>
/// The event passed to a button's click handler.
/// </summary>
public class UIEvent
{
}

/// <summary>
/// A camera that draws the UI: buttons on the layers it renders are navigated on its screen.
/// </summary>
public class UICamera : MonoBehaviour
{
	private static readonly List<UICamera> cameras = new List<UICamera>();

	public Camera cachedCamera;

	private void Awake()
	{
		cachedCamera = GetComponent<Camera>();
		cameras.Add(this);
	}

	public static UICamera FindCameraForLayer(int layer)
	{
		cameras.RemoveAll(delegate(UICamera c) { return c == null; });
		foreach (UICamera camera in cameras)
		{
			if ((camera.cachedCamera.cullingMask & (1 << layer)) != 0)
			{
				return camera;
			}
		}
		return null;
	}
}

public static class NGUITools
{
	/// <summary>
	/// Puts the object and everything under it on the layer.
	/// </summary>
	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform)
		{
			SetLayer(child.gameObject, layer);
		}
	}
}
