// Stand-in for NGUI 2.x (Tasharen) controls: UIButton, UIImageButton, UIButtonMessage, UICheckbox, UISlider, UIInput.
// They keep their state; UIButtonMessage and UICheckbox send their messages as NGUI does.
using UnityEngine;

[StandIn]
public class UIButton : MonoBehaviour
{
    bool mEnabled = true;
    public bool isEnabled
    {
        get { return mEnabled; }
        set { mEnabled = value; Collider col = GetComponent<Collider>(); if (col != null) col.enabled = value; }
    }
}

[StandIn]
public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    bool mEnabled = true;
    public bool isEnabled
    {
        get { return mEnabled; }
        set
        {
            mEnabled = value;
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            string sprite = value ? normalSprite : disabledSprite;
            if (target != null && !string.IsNullOrEmpty(sprite)) target.spriteName = sprite;
        }
    }
}

[StandIn]
public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;
    public bool includeChildren = false;

    void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }
    void OnDoubleClick() { if (enabled && trigger == Trigger.OnDoubleClick) Send(); }
    void OnPress(bool isPressed)
    {
        if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
    }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        // A disabled button takes no clicks.
        UIButton button = GetComponent<UIButton>();
        if (button != null && !button.isEnabled) return;
        UIImageButton image = GetComponent<UIImageButton>();
        if (image != null && !image.isEnabled) return;
        if (target == null) target = gameObject;
        if (includeChildren)
        {
            foreach (Transform t in target.GetComponentsInChildren<Transform>(true))
                t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
        else target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

[StandIn]
public class UICheckbox : MonoBehaviour
{
    public delegate void OnStateChange(bool state);

    public static UICheckbox current;

    public UISprite checkSprite;
    public bool startsChecked = true;
    public Transform radioButtonRoot;
    public bool optionCanBeNone = false;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";
    public OnStateChange onStateChange;

    bool mChecked = true;
    bool mStarted = false;

    public bool isChecked
    {
        get { return mChecked; }
        set { if (radioButtonRoot == null || value || optionCanBeNone || !mStarted) Set(value); }
    }

    void Awake() { if (checkSprite != null) checkSprite.alpha = startsChecked ? 1f : 0f; }

    void Start()
    {
        if (eventReceiver == null) eventReceiver = gameObject;
        mChecked = !startsChecked;
        mStarted = true;
        Set(startsChecked);
    }

    void OnClick() { if (enabled) isChecked = !isChecked; }

    void Set(bool state)
    {
        if (!mStarted)
        {
            mChecked = state;
            startsChecked = state;
            if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
            return;
        }
        if (mChecked == state) return;
        if (radioButtonRoot != null && state)
        {
            foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
                if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
        }
        mChecked = state;
        if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
        current = this;
        if (onStateChange != null) onStateChange(mChecked);
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
        current = null;
    }
}

[StandIn]
public class UISlider : MonoBehaviour
{
    float mValue = 1f;
    public float sliderValue { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

[StandIn]
public class UIInput : MonoBehaviour
{
    public static UIInput current;

    public UILabel label;
    public int maxChars = 0;
    public GameObject eventReceiver;
    public string functionName = "OnSubmit";

    string mText = "";
    public bool selected { get; set; }

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; if (label != null) label.text = mText; }
    }

    // Typed characters (UICamera sends OnInput to the selected input): backspace removes, enter submits.
    void OnInput(string input)
    {
        foreach (char c in input ?? "")
        {
            if (c == '\b') { if (mText.Length > 0) text = mText.Substring(0, mText.Length - 1); }
            else if (c == '\r' || c == '\n')
            {
                current = this;
                GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
                if (!string.IsNullOrEmpty(functionName)) receiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
                current = null;
            }
            else if (maxChars <= 0 || mText.Length < maxChars) text = mText + c;
        }
    }
}
