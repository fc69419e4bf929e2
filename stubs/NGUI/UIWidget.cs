// Stand-in for NGUI 2.x (Tasharen) widgets: UIWidget, UILabel, UISprite, UISlicedSprite, UIFilledSprite, UITexture.
// Nothing is drawn: widgets keep what the code sets (text, colour, alpha, sprite, fill) and give it back.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    Color mColor = Color.white;
    Pivot mPivot = Pivot.Center;
    Texture mTexture;

    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; mColor = c; } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public Transform cachedTransform { get { return transform; } }
    public virtual Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

    // Size relative to the transform's scale (NGUI 2.x widgets are sized by their localScale).
    public virtual Vector2 relativeSize { get { return Vector2.one; } }
    public virtual void MakePixelPerfect() { }
    public virtual void MarkAsChanged() { }
}

[StandIn]
public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline }

    string mText = "";
    UIFont mFont;
    public UIFont font { get { return mFont != null ? mFont : UIFont.Default; } set { mFont = value; } }
    public string text { get { return mText; } set { mText = value ?? ""; } }
    public int lineWidth { get; set; }
    public UIFont.SymbolStyle symbolStyle { get; set; } = UIFont.SymbolStyle.Uncolored;
    public Effect effectStyle { get; set; }
    public Color effectColor { get; set; } = Color.black;
    public Vector2 effectDistance { get; set; } = Vector2.one;
    // The game's modified NGUI: second (gradient) colour of a label.
    public Color color01 { get; set; } = Color.white;

    // Printed size in units of the font size: half a unit per character, one unit per line.
    public override Vector2 relativeSize
    {
        get
        {
            string[] lines = NGUITools.StripSymbols(mText).Split('\n');
            int longest = 0;
            foreach (string l in lines) if (l.Length > longest) longest = l.Length;
            return new Vector2(longest * UIFont.CharWidth, lines.Length);
        }
    }
}

[StandIn]
public class UISprite : UIWidget
{
    UIAtlas mAtlas;
    public UIAtlas atlas { get { return mAtlas != null ? mAtlas : UIAtlas.Default; } set { mAtlas = value; } }
    public string spriteName { get; set; }
    public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
    float mFill = 1f;
}

[StandIn] public class UISlicedSprite : UISprite { }
[StandIn] public class UIFilledSprite : UISprite { }

[StandIn]
public class UITexture : UIWidget
{
    public Shader shader { get; set; }

    public override void MakePixelPerfect()
    {
        Texture tex = mainTexture;
        if (tex != null) transform.localScale = new Vector3(tex.width, tex.height, 1f);
    }
}
