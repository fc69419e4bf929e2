/// <summary>Used to define a set of regions, for example: Best region (highest ping), Asia only, Europe only.</summary>
/// <remarks>
/// Does not include city-specific regions (such as us-east and us-west) at this time.
/// </remarks>
[System.Flags]
public enum CloudRegionFlag
{
	/// <summary>European servers in Amsterdam.</summary>
	eu = 1,
	/// <summary>US servers (East Coast).</summary>
	us = 2,
	/// <summary>Asian servers in Singapore.</summary>
	asia = 4,
	/// <summary>Japanese servers in Tokyo.</summary>
	jp = 8,
	/// <summary>Australian servers in Melbourne.</summary>
	au = 16,
}
