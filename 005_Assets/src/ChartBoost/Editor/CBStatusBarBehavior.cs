/*
 * Status bar behavior options for the Chartboost SDK, with explicit values 0 to 2.
 */
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBStatusBarBehavior
	{
		Ignore = 0, 
		RespectButtons = 1, 
		Respect = 2
	}
}
