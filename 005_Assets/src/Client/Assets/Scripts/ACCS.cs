/// <summary>
/// Holds one shared channel URI string that starts out empty and any code can set.
/// </summary>
public static class ACCS
{
	public static string m_channelURI = string.Empty;
}
