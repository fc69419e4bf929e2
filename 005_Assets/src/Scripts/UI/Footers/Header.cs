using UnityEngine;

/// <summary>
/// Common header with close and back buttons and header text. Common 3D pause.
/// </summary>
public class Header : MonoBehaviour
{
    public UILabel titleLabel;
    public UIButton backButton;
    public UIButton closeButton;

    private float _farCamera = 35f;

    private void Awake()
    {
        _farCamera = Camera.main.farClipPlane;
        Camera.main.farClipPlane = 1f;
    }

    private void OnDestroy()
    {
        if ((Camera.main != null))
        {
            Camera.main.farClipPlane = _farCamera;
        }
    }
}
