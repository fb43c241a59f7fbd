// Stand-in for the time server that gives the game its online time: this machine's clock, or, when
// the environment setting NET_TIME ("yyyy-MM-dd HH:mm") is given, that time plus the time run since
// that value was first seen.
using System;
using System.Globalization;

public static class NetTimeServer
{
    private static string mSeenValue;
    private static DateTime mSeenAt;

    public static DateTime GetTime()
    {
        string value = Environment.GetEnvironmentVariable("NET_TIME");
        if (string.IsNullOrEmpty(value))
        {
            return DateTime.Now;
        }
        if (value != mSeenValue)
        {
            mSeenValue = value;
            mSeenAt = DateTime.Now;
        }
        return DateTime.ParseExact(value, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) + (DateTime.Now - mSeenAt);
    }
}
