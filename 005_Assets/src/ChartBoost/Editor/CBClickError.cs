/*
 * Declares four click error values in the ChartboostSDK namespace, numbered 0 through 3.
 */
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBClickError
	{
        UriInvalid,
        UriUnrecognized,
        AgeGateFailure,
        Internal
}
}
