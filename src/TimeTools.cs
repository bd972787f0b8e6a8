using System;
using System.Globalization;

/// <summary>
/// How times are written in saves and shown on timers. A saved time reads back as the same
/// instant and kind on any device culture.
/// </summary>
public static class TimeTools
{
    public static string ConvertDateTimeToString (DateTime time)
    {
        return time.ToString ("o", CultureInfo.InvariantCulture);
    }

    public static DateTime ConvertStringToDateTime (string text)
    {
        return DateTime.Parse (text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
    }

    /// <summary>
    /// Fills format with whole hours {0}, minutes {1} and seconds {2} of the time left (never
    /// below zero); minutes and seconds take the pad format, e.g. 2100 s with "{0}h {1}m" and
    /// "00" reads "0h 35m", 50400 s with "{0}:{1}:{2}" reads "14:00:00".
    /// </summary>
    public static string ConvertSecondsToStringFormat (double seconds, string format, string pad = "00")
    {
        TimeSpan left = TimeSpan.FromSeconds (Math.Max (0d, Math.Floor (seconds)));
        return string.Format (format, (int)left.TotalHours, left.Minutes.ToString (pad), left.Seconds.ToString (pad));
    }
}
