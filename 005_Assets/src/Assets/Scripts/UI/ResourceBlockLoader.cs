/*
 * Adds the resources block under this object on Start. When buying is disabled and the block has
 * an add-resources button, every state of that button and its child sprite switch to the inactive
 * sprite, and its blinking, if present, is turned off.
 */
using UnityEngine;
public class ResourceBlockLoader : MonoBehaviour
{
    public bool buyEnable = false;

    void Start()
    {
        GameObject _resourceBlock = (GameObject)Resources.Load("ResourcesBlock", typeof(GameObject));
        ResourceSync _sync = UIManager.AddUIObjectScaled(_resourceBlock, gameObject).GetComponentInChildren<ResourceSync>();
        if (_sync.addResourcesButton != null && !buyEnable)
        {

            _sync.addResourcesButton.normalSprite = "buy_resources_inactive";
            _sync.addResourcesButton.hoverSprite = "buy_resources_inactive";
            _sync.addResourcesButton.pressedSprite = "buy_resources_inactive";

            _sync.addResourcesButton.GetComponentInChildren<UISprite>().spriteName = "buy_resources_inactive";
            BlinkButton bl = _sync.addResourcesButton.GetComponent<BlinkButton>();
            if (bl != null)
                bl.Blink = false;
        }

    }
}
