// Stand-in for the NGUI UI library's widgets: nothing is drawn, the widgets keep what is set on them.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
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
