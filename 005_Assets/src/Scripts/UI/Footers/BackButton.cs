/// <summary>
/// Forwards a click to ScreenController.Back, with no other state or checks.
/// </summary>
public class BackButton : UnityEngine.MonoBehaviour
{
    private void OnClick()
    {
        ScreenController.Back();
    }
}
