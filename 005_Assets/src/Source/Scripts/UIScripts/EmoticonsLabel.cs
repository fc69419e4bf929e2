using UnityEngine;

// A label whose text may hold emoticon codes; it shows its text through the UILabel on its object.
public class EmoticonsLabel : MonoBehaviour
{
	public UILabel label;

	private string mText = "";

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			if (Label != null)
				Label.text = mText;
		}
	}

	private UILabel Label
	{
		get
		{
			if (label == null)
				label = GetComponent<UILabel>() ?? gameObject.AddComponent<UILabel>();
			return label;
		}
	}
}
