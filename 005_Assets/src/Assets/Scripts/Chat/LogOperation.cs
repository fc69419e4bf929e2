/// <summary>
/// Byte-backed log operation kinds: NONE 0, REQUEST 1, RESPONSE 2.
/// </summary>
public enum LogOperation : byte
{
	NONE,
	REQUEST,
	RESPONSE
}
