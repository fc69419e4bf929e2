/*
 * Calls onClick with this button's index, if a handler is set.
 */
using System;
using UnityEngine;

public class OpenGuardArenaButton : MonoBehaviour
{
	
	public int index;

	public Action<int> onClick;

	public void OnClick()
	{
		if (onClick != null)
		{
			onClick(index);
		}
	}
}
