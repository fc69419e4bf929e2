// Stand-in for NGUI 2.x (Tasharen) UIAtlas and UIFont: no art exists, so an atlas holds every sprite it is asked for
// and a font measures text as half its size per character.
using System.Collections.Generic;
using UnityEngine;

[StandIn]
public class UIAtlas : MonoBehaviour
{
    [System.Serializable]
    public class Sprite
    {
        public string name = "Unity Bug";
    }

    public List<Sprite> spriteList = new List<Sprite>();

    static UIAtlas shared;
    // What a sprite without an atlas uses (every sprite of a scene has one).
    internal static UIAtlas Default
    {
        get
        {
            if (shared == null) { GameObject go = new GameObject("UIAtlas (default)"); DontDestroyOnLoad(go); shared = go.AddComponent<UIAtlas>(); }
            return shared;
        }
    }

    public Sprite GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        foreach (Sprite s in spriteList) if (s.name == name) return s;
        Sprite sp = new Sprite();
        sp.name = name;
        spriteList.Add(sp);
        return sp;
    }
}

[StandIn]
public class UIFont : MonoBehaviour
{
    public enum SymbolStyle { None, Uncolored, Colored }

    // Width of one character relative to the font size.
    internal const float CharWidth = 0.5f;

    int mSize = 16;

    static UIFont shared;
    // What a label without a font uses (every label of a scene has one).
    internal static UIFont Default
    {
        get
        {
            if (shared == null) { GameObject go = new GameObject("UIFont (default)"); DontDestroyOnLoad(go); shared = go.AddComponent<UIFont>(); }
            return shared;
        }
    }
    public UIFont replacement { get; set; }
    public int size { get { return replacement != null ? replacement.size : mSize; } set { mSize = value; } }

    // The game's modified NGUI: how many characters of text fit in maxWidth pixels at the given scale.
    public int CalculateCharCount(string text, int maxWidth, float scale, bool encoding, SymbolStyle symbolStyle)
    {
        if (string.IsNullOrEmpty(text)) return 0;
        if (encoding) text = NGUITools.StripSymbols(text);
        float charWidth = Mathf.Abs(scale) * CharWidth;
        if (charWidth <= 0f) return text.Length;
        return Mathf.Min(text.Length, Mathf.FloorToInt(maxWidth / charWidth));
    }
}
