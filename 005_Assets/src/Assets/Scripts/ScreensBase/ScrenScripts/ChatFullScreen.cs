/*
 * Lays out a full-screen chat panel from the UI screen size and, while the input is selected
 * (taken as the keyboard being shown), shrinks the clip region to leave room above the keyboard.
 * When the text fits without scrolling, the panel is snapped back to its origin.
 */
using UnityEngine;

public class ChatFullScreen : MonoBehaviour 
{
	public UIInput input;
	public UILabel inputLabel;
	public UISprite inputBackground;
    public BoxCollider scrollCollider;

	private UIPanel panel;
	private UIDraggablePanel draggablePanel;
	private UILabel textLabel;
	private Vector2 screenSize;
	private float padding = 10f;
	private float rightMargin = 65f;
	private float inputHeight = 28f;

	private bool chatUp = true;

	private void Start()
	{
		screenSize = UIManager.Instance.UIScreenSize;
		
		panel = transform.GetComponent<UIPanel>();
		draggablePanel = transform.GetComponent <UIDraggablePanel>();
		textLabel = transform.GetComponentInChildren <UILabel>();
		
		panel.clipSoftness = new Vector2(0f, 8f);
		draggablePanel.scale = new Vector3(0, 1, 0);
		
		input.transform.localPosition = new Vector3(15 - screenSize.x / 2f, (inputHeight) - screenSize.y / 2f, 0);
		textLabel.lineWidth = (int)(screenSize.x - padding - rightMargin);

		inputLabel.lineWidth = (int)(UIManager.Instance.UIScreenSize.x * 0.96f);
	}

	private void OnEnable()
	{
		// Starting chatUp opposite to the input's state means that, when the input was not
		// selected, the first Update sees a change and applies the input-height offset.
		chatUp = !KeyboardShows;
		input.selected = false;
	}

	private bool KeyboardShows { get {return input.selected;}}

    private void Update()
    {
        ChatGoUp(KeyboardShows);

        if (!IsContentNeedScroll())
        {
            if (Mathf.Abs(transform.localPosition.y) > 0.5f)
            {
                transform.localPosition = Vector3.zero;
            }
        }
    }

	private void ChatGoUp(bool up)
	{
		// Layout is only redone when the up state changes, and the scroll collider is off while
		// the chat is up.
		if (up == chatUp)
			return;

		SetChatOffset(up ? KeyboardSize : inputHeight);
		scrollCollider.enabled = !up;

		chatUp = up;
	}

	/// <summary>
	/// Example: a screen height of 640 gives an offset of 370.
	/// </summary>
	private float KeyboardSize { get { return screenSize.y / 2 + 50;}}

	private bool IsContentNeedScroll()
	{
		// Compares the scaled text height with the clip height minus the soft edge at top and
		// bottom; with clip height 600 and softness 8 the limit is 584.
		return textLabel.relativeSize.y * textLabel.transform.localScale.y > panel.clipRange.w - panel.clipSoftness.y * 2;
	}

    private void SetChatOffset(float offset)
    {
        transform.localPosition = Vector3.zero;
        // Example: screen 960x640 with offset 28 gives clip (0, 14, 940, 592), centred 14 up and
        // shortened by the offset plus padding.
        panel.clipRange = new Vector4(0, offset / 2, screenSize.x - 2 * padding, screenSize.y - (offset + 2 * padding));
        textLabel.transform.localPosition = new Vector3(padding - screenSize.x / 2f, screenSize.y / 2f - padding, -3);

        // Resets to the top when content scrolls, otherwise to the bottom.
        draggablePanel.relativePositionOnReset.y = IsContentNeedScroll() ? 1 : -1;
        draggablePanel.ResetPosition();
    }
}
