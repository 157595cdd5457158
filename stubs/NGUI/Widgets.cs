// Stands in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UITexture, UISlider, UIButton, UIAtlas):
// a small working replacement of the members src/ uses, written from its callers. Nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public UIRect parent
    {
        get { Transform t = transform.parent; return t != null ? NGUITools.FindInParents<UIRect>(t.gameObject) : null; }
    }

    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;

    public override float alpha { get { return color.a; } set { color.a = Mathf.Clamp01(value); } }

    public void SetDimensions(int w, int h) { width = w; height = h; }

    // Pixel-perfect sizing needs the source image; the stand-in keeps the set size.
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
    float mFill = 1f;
    public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UISlider : MonoBehaviour
{
    float mValue = 1f;
    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIButton : MonoBehaviour { }

public class UIAtlas : MonoBehaviour { }
