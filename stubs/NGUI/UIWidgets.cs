// Stand-in for NGUI (Tasharen Entertainment's UI toolkit): the widget classes the game touches.
// They hold their values; nothing is drawn.
using UnityEngine;

[StandIn]
public abstract class UIRect : MonoBehaviour
{
	public Transform cachedTransform { get { return transform; } }
	public abstract float alpha { get; set; }
}

[StandIn]
public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth;
	// NGUI's default widget size; UITable lays children out by it.
	public int width = 100;
	public int height = 100;

	public override float alpha { get { return color.a; } set { color.a = value; } }

	public virtual void MakePixelPerfect()
	{
		// Only rounds the position and resets the scale to its sign; in NGUI, widgets such as
		// UISprite and UITexture also resize themselves to their image's pixel dimensions here.
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
		Vector3 ls = transform.localScale;
		transform.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
	}
}

[StandIn]
public abstract class UIBasicSprite : UIWidget
{
	public float fillAmount = 1f;
	public bool invert;
}

[StandIn]
public class UISprite : UIBasicSprite
{
	public string spriteName;
}

[StandIn]
public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}

[StandIn]
public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ResizeFreely }

	public string text = string.Empty;
	public Overflow overflowMethod = Overflow.ShrinkContent;
}

[StandIn]
public class UIPanel : UIRect
{
	float mAlpha = 1f;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

[StandIn]
public class UIRoot : MonoBehaviour
{
	public bool fitWidth;
	public bool fitHeight = true;
}

[StandIn]
public class UIAnchor : MonoBehaviour
{
	public Vector2 pixelOffset = Vector2.zero;
}

[StandIn]
public class UISpriteAnimation : MonoBehaviour
{
	public void Play() { }
}
