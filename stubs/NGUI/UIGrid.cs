// Stand-in for NGUI 2.x (Tasharen) UIGrid and UITable: Reposition places the children
// (grid: by name at cell steps, maxPerLine per line; table: in order, stacked by their widgets' height).
using System.Collections.Generic;
using UnityEngine;

[StandIn]
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow = false;
    public bool hideInactive = true;

    void Start() { Reposition(); }

    void Update()
    {
        if (repositionNow) { repositionNow = false; Reposition(); }
    }

    public void Reposition()
    {
        List<Transform> list = NGUITools.Children(transform, hideInactive);
        // Stable sort by name (List.Sort is not stable).
        List<Transform> sorted = new List<Transform>();
        foreach (Transform t in list)
        {
            int i = sorted.Count;
            while (i > 0 && string.CompareOrdinal(sorted[i - 1].name, t.name) > 0) i--;
            sorted.Insert(i, t);
        }
        int x = 0, y = 0;
        foreach (Transform t in sorted)
        {
            float depth = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                : new Vector3(cellWidth * y, -cellHeight * x, depth);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
    }
}

[StandIn]
public class UITable : MonoBehaviour
{
    public Vector2 padding = Vector2.zero;
    public bool repositionNow = false;
    public bool hideInactive = true;

    void Start() { Reposition(); }

    void Update()
    {
        if (repositionNow) { repositionNow = false; Reposition(); }
    }

    public void Reposition()
    {
        float y = 0f;
        foreach (Transform t in NGUITools.Children(transform, hideInactive))
        {
            t.localPosition = new Vector3(padding.x, -(y + padding.y), t.localPosition.z);
            y += Height(t) + padding.y * 2f;
        }
    }

    // Height of a child: the tallest widget in it (NGUI 2.x widgets are sized by localScale).
    static float Height(Transform t)
    {
        float h = 0f;
        foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>(true))
            h = Mathf.Max(h, Mathf.Abs(w.transform.localScale.y * w.relativeSize.y));
        return h;
    }
}
