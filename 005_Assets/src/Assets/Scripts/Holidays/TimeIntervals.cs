/// <summary>
/// Interval units from Minute to Week; Minute is 0 and the default.
/// </summary>
public enum TimeIntervals
{
	Minute,
	Hour,
	Day,
	Week
}
