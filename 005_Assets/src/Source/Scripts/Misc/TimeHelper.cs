/*
 * Formats the gap between a timestamp and CustomDate.Now as localized text, such as a number of
 * minutes, hours, days or weeks ago or in the future. GetTimeFormatted splits the absolute
 * difference in seconds, from the largest allowed unit down to minutes. It calls
 * GetIntervalsString for each unit and subtracts the seconds that unit used before trying the next
 * one.
 */
using UnityEngine;
using Obravel.Common;
using Common;

public static class TimeHelper {
	
	/// <summary>
	/// Indexed by the TimeIntervals value, so the order must match the enum from Minute up to Week.
	/// </summary>
	private static string[] IntervalLanguageKeys = new string[] { "Time.Min", "Time.Hours", "Time.Days", "Time.Weeks" };
	
	private static string GetIntervalsString(System.TimeSpan timeSpan, TimeIntervals interval, out int seconds)
	{
		int value = 0;
		seconds = 0;
		
		switch (interval) {
			case TimeIntervals.Minute:
				value = (int)timeSpan.TotalMinutes;
				seconds = value * 60;
				break;
			case TimeIntervals.Hour:
				value = (int)timeSpan.TotalHours;
				seconds = value * 60 * 60;
				break;
			case TimeIntervals.Day:
				value = (int)timeSpan.TotalDays;
				seconds = value * 60 * 60 * 24;
				break;
			case TimeIntervals.Week:
				// Whole weeks come from whole days: 20 days gives 2 weeks, which use 1,209,600 s.
				value = (int)timeSpan.TotalDays / 7;
				seconds = value * 60 * 60 * 24 * 7;
				break;
		}
		
		// A unit worth zero gives an empty string and adds no text.
		return value > 0 ? value.ToString() + " " + Language.Get(IntervalLanguageKeys[(int)interval]) : string.Empty;
	}
	
	public static string GetTimeFormatted(int timestamp, TimeIntervals maxParseInterval, bool isFutureTime = true, string intervalSeparator = null) 
	{
		int diff = CustomDate.Now - timestamp;
		
		System.TimeSpan timespan = new System.TimeSpan(0, 0, System.Math.Abs(diff)); 
		string resultStr = string.Empty;
	
		for (int interval = (int)maxParseInterval; interval >= 0; --interval) {
			// Without a separator only the largest nonzero unit is kept: 90 minutes with
			// maxParseInterval Hour gives 1 hour and drops the minutes.
			if (resultStr.Length > 0 && intervalSeparator == null) {
				break;
			}
			int time;
			resultStr = resultStr + (resultStr.Length > 0 ? intervalSeparator : string.Empty) + GetIntervalsString(timespan, (TimeIntervals)interval, out time);
			timespan = timespan.Subtract(new System.TimeSpan(0, 0, time));
		}
		
		// Fix for "0 min" string
		if (resultStr.Length < 1) {
			// Gaps under a minute, including zero, show as one minute.
			resultStr = "1 " + Language.Get("Time.Min");
		}
		
		// A timestamp at or before now uses Time.Ago; a later one uses Time.Future, or plain text
		// when isFutureTime is false.
		return diff >= 0 ? Language.GetFormatted("Time.Ago", resultStr) : (isFutureTime ? Language.GetFormatted("Time.Future", resultStr) : resultStr);
	}
}
