/// <summary>
/// Mercenary list sources numbered 0 to 3 in order, with None last.
/// </summary>
public enum Mercenaries : int
{
	Mine,
	Friends,
	Top,
	None
}
