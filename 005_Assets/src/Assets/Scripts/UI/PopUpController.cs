/*
 * Shows at most one prefab popup at a time, tracked in static fields so any code can open, hide,
 * show or close it without a reference to this component. OpenPopUp first refuses in blocked game
 * states, then closes any existing popup immediately, pauses time, and adds the prefab and a
 * backdrop under the camera for the requested layer. ClosePopUp, directly or after a reverse scale
 * tween, ends in DestroyPopUp, which unpauses and clears the shared state. The scene instance only
 * supplies the optional dark shroud and GUI camera.
 */
using UnityEngine;
using Obravel.Logger;

public class PopUpController : MonoBehaviour
{
    public GameObject darkShroud;
    public UICamera guiCamera;

    static GameObject popUp;
    static GameObject background;
    static private GameObject bckgPrefab;
    private static PopUpController instance;

    private static Popups currPopUp = Popups.None;

    public static bool IsAnyPopupActive()
    {
        // Hidden popups keep currPopUp set, so this returns false while HidePopUp is in effect.
        return currPopUp != Popups.None && popUp.activeSelf;
    }

    public static GameObject OpenPopUp(Popups CurrentPopUp, bool fade = false, string layerName = "GUI", bool shouldPause = true)
    {
        // Popups on the "Alert" layer bypass the screen check. Each refusal returns null before
        // any state is touched.
        if (ScreenController.ScreenShows && layerName != "Alert")
        {
            Log.w("Can't open popup while screen shows");
            return null;
        }
        if (SceneLoader.IsSceneLoading)
        {
            Log.w("Can't open popup while scene is loading");
            return null;
        }
        if (Hero.InState(FiniteStateMachineList.StateId.Npc))
        {
            Log.w("Can't open popup while hero is running to NPC.");
            return null;
        }
        Hero.StopMovement();
        Input.multiTouchEnabled = false;
        //close the bag if it's open since popups can be opened in walk and idle states
        if (UIManager.Instance != null && layerName != "Alert")
            UIManager.Instance.CloseBag();

        // Closing immediately skips the tween, so the old popup's state is cleared before the
        // shared fields are overwritten below.
        ClosePopUp(true);
        TimeScaleManager.Pause(shouldPause);
        AlertManager.HideHUDText();
        GameObject currLayer;
        // The stored GUI camera is used only for the "GUI" layer. Other layers are looked up by
        // name.
        if (instance != null && instance.guiCamera != null && layerName == "GUI")
        {
            currLayer = instance.guiCamera.gameObject;
        }
        else
        {
            UICamera guiUiCamera = UICamera.FindCameraForLayer(LayerMask.NameToLayer(layerName));
            // With no camera for the layer, the pause and the multitouch change are undone, but
            // the previous popup stays closed.
            if (guiUiCamera == null)
            {
                TimeScaleManager.Pause(false);
                Input.multiTouchEnabled = true;
                return null;
            }
            currLayer = UICamera.FindCameraForLayer(LayerMask.NameToLayer(layerName)).gameObject;
        }
        currPopUp = CurrentPopUp;
        // The prefab is loaded from Resources under the enum value's name.
        GameObject popUpObj = (GameObject)Resources.Load(CurrentPopUp.ToString());
        if (bckgPrefab == null)
        {
            bckgPrefab = (GameObject)Resources.Load("PopupBackground");
        }
        popUp = UIManager.AddUIObjectScaled(popUpObj, currLayer);

        // A scene shroud replaces the spawned background, so background stays null and the fade
        // below is skipped.
        if (instance != null && instance.darkShroud != null)
        {
            instance.darkShroud.SetActive(true);
            background = null;
        }
        else
        {
            background = UIManager.AddUIObjectScaled(bckgPrefab, currLayer);
            // In both branches the popup ends 6 units further along -z than the background: -5
            // against -1 for Alert, -45 against -39 otherwise.
            if (layerName == "Alert")
                background.transform.localPosition += new Vector3(0, 0, -1);
            else
                background.transform.localPosition += new Vector3(0, 0, -39);
        }
        if (fade && background != null)
        {
            // The alpha drops to 0.1 for the first frame, then tweens from 0.15 to 1 over half a
            // second.
            background.GetComponent<UITexture>().alpha = .1f;
            TweenAlpha alpha = TweenAlpha.Begin(background, .5f, 1);
            alpha.from = .15f;
        }
        if (layerName == "Alert")
            popUp.transform.localPosition += new Vector3(0, 0, -5);
        else
            popUp.transform.localPosition += new Vector3(0, 0, -45);
        return popUp;
    }

    // checkActive: the same popup already open is not opened again
    public static GameObject OpenPopUp(Popups CurrentPopUp, bool checkActive, string permissionLayer)
    {
        if (checkActive && currPopUp == CurrentPopUp && popUp != null && popUp.activeSelf)
            return null;
        return OpenPopUp(CurrentPopUp, false, permissionLayer, true);
    }

    public static bool ClosePopUp(bool immediate = false)
    {
        if (currPopUp != Popups.None)
        {
            Input.multiTouchEnabled = true;
            if (popUp.GetComponent<TweenScale>() != null && !immediate)
            {
                // The destroy is deferred until the reversed scale tween finishes, which plays at
                // half its set duration.
                popUp.GetComponent<TweenScale>().onFinished += (tween) => DestroyPopUp();

                popUp.GetComponent<TweenScale>().duration /= 2;
                popUp.GetComponent<TweenScale>().Play(false);
                return true;
            }
            else
            {
                DestroyPopUp();
                UICamera.hoveredObject = null;
                return true;
            }
        }
        return false;
    }

    private static void DestroyPopUp()
    {
        TimeScaleManager.Pause(false);
        // UIManager is told which popup closed before currPopUp is reset to None.
        if (UIManager.Instance != null)
            UIManager.Instance.PopupClosed(currPopUp);

        //Disabling popup stuffs:
        currPopUp = Popups.None;
        Destroy(popUp);
        if (background != null)
            Destroy(background.gameObject);
        if (instance != null && instance.darkShroud != null)
            instance.darkShroud.SetActive(false);
        InputManager.PopupAllowEscape = true;
    }

    public static void HidePopUp()
    {
        if (currPopUp != Popups.None)
        {
            popUp.SetActive(false);
            if (background != null)
                background.gameObject.SetActive(false);
        }
        AlertManager.HideHUDText();
    }

    public static void ShowPopUp()
    {
        if (currPopUp != Popups.None)
        {
            popUp.SetActive(true);
            if (background != null)
                background.gameObject.SetActive(true);
            AlertManager.HideHUDText();
        }
    }


    public static PopUpController Instance
    {
        get { return instance; }
    }

    public void Awake()
    {
        // The latest instance to wake replaces any earlier one as the static source of the shroud
        // and camera.
        instance = this;
    }
}
