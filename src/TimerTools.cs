/*
 * Static helpers: two produce Unix millisecond timestamps, three turn a millisecond string into
 * local date text, and ToTiem formats seconds as a clock.
 */
using System;
using UnityEngine;
public static class TimerTools
{
    public static long GetTimeStamp()
    {
        // Milliseconds since the Unix epoch in UTC, rounded by Convert.ToInt64.
        return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds * 1000);
    }
    public static long GetDayTimeStamp()
    {
        // DateTime.Today is local midnight and the subtraction ignores time zones, so this counts
        // from the epoch to today's local wall-clock midnight.
        return Convert.ToInt64((DateTime.Today - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds * 1000);
    }
    public static string LongDateTimeToDateTimeString(string longDateTime)
    {
        // long.Parse throws on text that is not a whole number; the value is read as UTC
        // milliseconds and shown in local time.
        var longtime = long.Parse(longDateTime);
        var startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        var time = startTime.AddMilliseconds(longtime).ToLocalTime();
        return time.ToString("yyyy-MM-dd HH:mm:ss");
    }
    public static string LongDateTimeToDateTimeStringDay(string longDateTime)
    {
        var longtime = long.Parse(longDateTime);
        var startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        var time = startTime.AddMilliseconds(longtime).ToLocalTime();
        return time.ToString("yyyy-MM-dd");
    }
    public static string LongDateTimeToDateTimeStringDayTow(string longDateTime)
    {
        var longtime = long.Parse(longDateTime);
        var startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        var time = startTime.AddMilliseconds(longtime).ToLocalTime();
        // Inserts a dash after the first two year digits, giving yy-yy-MM-dd.
        return time.ToString("yyyy-MM-dd").Insert(2, "-");
    }

    /// <summary>
    /// Same formatting as CountDown.ToTiem, so 59 gives 00:00:59.
    /// </summary>
    public static string ToTiem(int second)
    {
        TimeSpan timeSpan = new TimeSpan(0, 0, second);
        string Hours;

        if (timeSpan.Hours < 10)
        {
            Hours = "0" + timeSpan.Hours;
        }
        else
        {
            Hours = timeSpan.Hours.ToString();
        }
        string Minutes;
        if (timeSpan.Minutes < 10)
        {
            Minutes = "0" + timeSpan.Minutes;
        }
        else
        {
            Minutes = timeSpan.Minutes.ToString();
        }
        string Seconds;
        if (timeSpan.Seconds < 10)
        {
            Seconds = "0" + timeSpan.Seconds;
        }
        else
        {
            Seconds = timeSpan.Seconds.ToString();
        }
        return (Hours + ":" + Minutes + ":" + Seconds);
    }
}
