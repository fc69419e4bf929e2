// Stand-in for NGUI 2.x (Tasharen) UIPanel, UIRoot, UIAnchor, UICamera, UIDraggablePanel and UIDragPanelContents:
// they keep the values the code sets; nothing is drawn, clipped or dragged.
using System.Collections.Generic;
using UnityEngine;

[StandIn]
public class UIPanel : MonoBehaviour
{
    float mAlpha = 1f;
    public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public Vector4 clipRange { get; set; }
    public Vector2 clipSoftness { get; set; } = new Vector2(40f, 40f);

    // The game's modified NGUI: rebuild all draw calls (nothing to rebuild here).
    public void HardRefresh() { }
}

[StandIn]
public class UIRoot : MonoBehaviour
{
    public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }

    public Scaling scalingStyle = Scaling.FixedSize;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    public int activeHeight
    {
        get
        {
            int height = Mathf.Max(2, Screen.height);
            if (scalingStyle == Scaling.FixedSize) return manualHeight;
            if (height < minimumHeight) return minimumHeight;
            if (height > maximumHeight) return maximumHeight;
            return height;
        }
    }
}

[StandIn]
public class UIAnchor : MonoBehaviour
{
    public Vector2 relativeOffset = Vector2.zero;
}

[StandIn]
public class UICamera : MonoBehaviour
{
    static List<UICamera> mList = new List<UICamera>();

    // The camera of the last UI event; here the first UI camera that woke.
    public static Camera currentCamera = null;
    public static GameObject hoveredObject;

    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    void Awake()
    {
        if (!mList.Contains(this)) mList.Add(this);
        if (currentCamera == null) currentCamera = cachedCamera;
    }

    void OnDestroy() { mList.Remove(this); }

    // The UI camera that draws the given layer: its camera's culling mask, or else its own layer.
    public static UICamera FindCameraForLayer(int layer)
    {
        int layerMask = 1 << layer;
        foreach (UICamera cam in mList)
        {
            if (cam == null) continue;
            Camera uc = cam.cachedCamera;
            if (uc != null ? (uc.cullingMask & layerMask) != 0 : cam.gameObject.layer == layer) return cam;
        }
        return null;
    }
}

[StandIn]
public class UIDraggablePanel : MonoBehaviour
{
    public Vector3 scale = Vector3.one;
    public Vector2 relativePositionOnReset = Vector2.zero;

    bool mStored;
    Vector3 mStartPos;
    Vector4 mStartClip;

    void Awake() { Store(); }

    void Store()
    {
        if (mStored) return;
        mStored = true;
        mStartPos = transform.localPosition;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) mStartClip = p.clipRange;
    }

    // Contents have no measured bounds here: the panel goes back to where it started.
    public void ResetPosition()
    {
        Store();
        transform.localPosition = mStartPos;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) { Vector4 c = p.clipRange; c.x = mStartClip.x; c.y = mStartClip.y; p.clipRange = c; }
    }
}

[StandIn]
public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;

    void Start()
    {
        if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
    }
}
