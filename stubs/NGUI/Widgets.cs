// Stand-in for Tasharen NGUI's widgets and panels (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel, UIPanel; not NGUI's code): they hold their values, nothing is drawn.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	float rectAlpha = 1f;

	public virtual float alpha { get { return rectAlpha; } set { rectAlpha = Mathf.Clamp01(value); } }
}

public class UIWidget : UIRect
{
	Color widgetColor = Color.white;

	public Color color { get { return widgetColor; } set { widgetColor = value; } }
	public override float alpha { get { return widgetColor.a; } set { widgetColor.a = value; } }
	public int depth { get; set; }
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;
	public Vector2 localSize { get { return new Vector2(width, height); } }

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	/// <summary>
	/// Empty in this stub; NGUI's version snaps the widget's position to whole pixels.
	/// </summary>
	public virtual void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget
{
	float fill = 1f;

	public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	public bool invert { get; set; }
}

public class UISprite : UIBasicSprite
{
	public string spriteName { get; set; }
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture { get; set; }
}

public class UILabel : UIWidget
{
	string labelText = "";

	public string text { get { return labelText; } set { labelText = value ?? ""; } }
	public Color effectColor { get; set; } = Color.black;
	public Color gradientTop { get; set; } = Color.white;
	public Color gradientBottom { get; set; } = new Color(0.7f, 0.7f, 0.7f);
	public Font trueTypeFont { get; set; }
	/// <summary>
	/// Keeps only a Font; NGUI's setter also accepts a bitmap UIFont.
	/// </summary>
	public Object ambigiousFont { get { return trueTypeFont; } set { trueTypeFont = value as Font; } }
}

public class UIPanel : UIRect
{
	public int depth { get; set; }
	public int sortingOrder { get; set; }
}
