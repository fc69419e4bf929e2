// Stand-in for Tasharen's HUDText add-on for NGUI: HUDText shows each added text in a child UILabel for its stay time
// (plus a fade second) and keeps the last texts; UIFollowTarget in the game's form (target, or a fixed world position, and a layer).
using System.Collections.Generic;
using UnityEngine;

[StandIn]
public class HUDText : MonoBehaviour
{
    class Entry { public UILabel label; public float timeLeft; }

    const float fadeTime = 1f;
    const int kept = 20;

    public UIFont font;
    public float fontSize = 20f;

    readonly List<Entry> mList = new List<Entry>();
    // Stand-in: the last texts added, oldest first.
    public readonly List<string> lastTexts = new List<string>();

    public void Add(object obj, Color c, float stayDuration)
    {
        if (obj == null) return;
        string text = obj.ToString();
        lastTexts.Add(text);
        if (lastTexts.Count > kept) lastTexts.RemoveAt(0);

        GameObject go = NGUITools.AddChild(gameObject);
        go.name = "HUDText label";
        UILabel label = go.AddComponent<UILabel>();
        label.font = font;
        label.color = c;
        label.text = text;
        go.transform.localScale = new Vector3(fontSize, fontSize, 1f);
        Entry e = new Entry();
        e.label = label;
        e.timeLeft = stayDuration + fadeTime;
        mList.Add(e);
    }

    void OnDisable()
    {
        foreach (Entry e in mList) if (e.label != null) Destroy(e.label.gameObject);
        mList.Clear();
    }

    void Update()
    {
        for (int i = mList.Count - 1; i >= 0; --i)
        {
            Entry e = mList[i];
            e.timeLeft -= Time.deltaTime;
            if (e.label != null && e.timeLeft > 0f)
            {
                if (e.timeLeft < fadeTime) e.label.alpha = e.timeLeft / fadeTime;
                continue;
            }
            if (e.label != null) Destroy(e.label.gameObject);
            mList.RemoveAt(i);
        }
    }
}

[StandIn]
public class UIFollowTarget : MonoBehaviour
{
    // Followed object; when null, the fixed world position is followed.
    public Transform target;
    public Vector3 position;
    // Layer of the game camera that sees the followed point.
    public int layer;
    public Camera gameCamera;
    public Camera uiCamera;

    void Update()
    {
        Vector3 pos = target != null ? target.position : position;
        if (gameCamera == null)
        {
            foreach (Camera c in Camera.allCameras)
                if ((c.cullingMask & (1 << layer)) != 0 && c.GetComponent<UICamera>() == null) { gameCamera = c; break; }
        }
        if (uiCamera == null) { UICamera ui = UICamera.FindCameraForLayer(gameObject.layer); if (ui != null) uiCamera = ui.cachedCamera; }
        if (gameCamera == null || uiCamera == null) return;
        Vector3 vp = gameCamera.WorldToViewportPoint(pos);
        Vector3 world = uiCamera.ViewportToWorldPoint(vp);
        world.z = 0f;
        transform.position = world;
    }
}
