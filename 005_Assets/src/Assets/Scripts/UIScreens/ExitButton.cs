/*
 * Forwards a button click to the assigned TutorialScroll, which then closes.
 */
using UnityEngine;

public class ExitButton : MonoBehaviour
{
	public TutorialScroll scroll;

	public void OnClick()
	{
		scroll.CloseScroll();
	}
}
