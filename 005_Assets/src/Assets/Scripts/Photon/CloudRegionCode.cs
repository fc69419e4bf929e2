/// <summary>
/// Strings for the cloud servers' subdomains.
/// </summary>
public enum CloudRegionCode
{
	/// <summary>Region code for Europe.</summary>
	eu,
	/// <summary>Region code for US.</summary>
	us,
	/// <summary>Region code for Asia.</summary>
	asia,
	/// <summary>Region code for Japan.</summary>
	jp,
	/// <summary>Region code for Australia.</summary>
	au = 5,
    /// <summary>Region code for none region.</summary>
    none = 4,
}
