/// <summary>
/// Forwards a click to ScreenController.Close, with no other state or checks.
/// </summary>
public class CloseButton : UnityEngine.MonoBehaviour
{
    private void OnClick()
    {
        ScreenController.Close();
    }
}
