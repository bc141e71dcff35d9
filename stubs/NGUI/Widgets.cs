// Stand-in for the NGUI UI library's widgets: nothing is drawn, the widgets keep what is set on them.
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
