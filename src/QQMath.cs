/*
 * Static helpers that turn raw numbers into display text. They cover scaled sizes with a unit
 * label, durations in several styles, Unix timestamps as relative or calendar text, city and
 * country config lookups, and a comma-separated vector parser. Labels and templates come from
 * LanguageManager by key, so the wording follows the loaded language. Timestamp helpers expect
 * seconds since 1970, given as a string of digits.
 */
using System;
using UnityEngine;
using Config;
using Config.ConfigObj;


public class QQMath
{
    /// <summary>
    /// Takes data to the sixth power and divides by 100000, then by 1, 1e3, 1e6, 1e9, 1e13 or 1e18
    /// according to the highest threshold data reaches. The result is rounded to a whole number,
    /// and that tier's label is appended. Example: 50 reaches 31, so 125000 / 100000 / 1000 *
    /// 125000 = 156.25, shown as "156" with label 137.
    /// </summary>
    public static string GetWight(float data)
    {
        string text = string.Empty;
        double cube = data * data * data;
        if (data >= 14677f)
        {
            text = (cube / 100000.0 / 1E+18 * cube).ToString("#0") + LanguageManager.GetLanguage("141");
        }
        else
        {
            if (data >= 2154f)
            {
                text = (cube / 100000.0 / 1E+13 * cube).ToString("#0") + LanguageManager.GetLanguage("140");
            }
            else
            {
                if (data >= 464f)
                {
                    text = (cube / 100000.0 / 1000000000.0 * cube).ToString("#0") + LanguageManager.GetLanguage("139");
                }
                else
                {
                    if (data >= 100f)
                    {
                        text = (cube / 100000.0 / 1000000.0 * cube).ToString("#0") + LanguageManager.GetLanguage("138");
                    }
                    else
                    {
                        if (data >= 31f)
                        {
                            text = (cube / 100000.0 / 1000.0 * cube).ToString("#0") + LanguageManager.GetLanguage("137");
                        }
                        else
                        {
                            text = (cube / 100000.0 * cube).ToString("#0") + LanguageManager.GetLanguage("136");
                        }
                    }
                }
            }
        }
        return text;
    }

    /// <summary>
    /// Splits seconds into minutes and seconds. 120 uses key 146 with 2, and 45 uses 147 with 45.
    /// Both 125 and 0 use 187 with both parts, (2, 5) and (0, 0).
    /// </summary>
    public static string GetTime(uint time)
    {
        uint minutes = 0u;
        uint seconds = 0u;
        if (time >= 60u)
        {
            minutes = time / 60u;
        }
        time %= 60u;
        seconds = time;
        if (minutes > 0u && seconds == 0u)
        {
            return LanguageManager.GetLanguage("146", minutes);
        }
        if (minutes == 0u && seconds > 0u)
        {
            return LanguageManager.GetLanguage("147", seconds);
        }
        return LanguageManager.GetLanguage("187", minutes, seconds);
    }

    public static string GetChinaTime(int times)
    {
        int hours = 0;
        int minutes = 0;
        int seconds = 0;
        // Example: 3725 gives 1 hour, 2 minutes and 5 seconds, shown with key 1755. Under an hour
        // key 187 is used, and under a minute key 147, which also covers 0.
        hours = times / 3600;
        minutes = (times - hours * 3600) / 60;
        seconds = times - hours * 3600 - minutes * 60;
        if (hours > 0)
        {
            return LanguageManager.GetLanguage("1755", hours, minutes, seconds);
        }
        if (minutes > 0)
        {
            return LanguageManager.GetLanguage("187", minutes, seconds);
        }
        return LanguageManager.GetLanguage("147", seconds);
    }

    public static string GetDefualtTime(int time)
    {
        // Negative input shows as 00:00:00. 3725 gives "01:02:05", and hours past 99 simply get
        // more digits.
        if (time < 0)
        {
            time = 0;
        }
        string text = string.Empty;
        text = text + (time / 3600).ToString("#00") + ":";
        text = text + (time % 3600 / 60).ToString("#00") + ":";
        return text + (time % 60).ToString("#00");
    }

    public static string GetCountTime(uint time)
    {
        string text = string.Empty;
        // Minutes are not wrapped into hours, so 3725 gives "62:05".
        text = text + (time / 60u).ToString("#00") + ":";
        return text + (time % 60u).ToString("#00");
    }

    public static string GetOldTime(uint time)
    {
        // Picks the largest whole unit: 30-day months, days, hours or minutes. For example, 90000
        // gives 1 day. Under 60 seconds it returns the minute key with "1", the same text as one
        // full minute.
        if (time >= 2592000u)
        {
            return LanguageManager.GetLanguage("900", (time / 2592000u).ToString());
        }
        if (time >= 86400u)
        {
            return LanguageManager.GetLanguage("899", (time / 86400u).ToString());
        }
        if (time >= 3600u)
        {
            return LanguageManager.GetLanguage("898", (time / 3600u).ToString());
        }
        if (time >= 60u)
        {
            return LanguageManager.GetLanguage("897", (time / 60u).ToString());
        }
        return LanguageManager.GetLanguage("897", "1");
    }

    public static string GetOldTime(string timeStamp)
    {
        // Appending seven zeros multiplies the seconds by 10^7, turning them into 100-nanosecond
        // ticks added to the 1970 epoch in local time. long.Parse throws on input that is not all
        // digits.
        DateTime dateTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        long ticks = long.Parse(timeStamp + "0000000");
        TimeSpan value = new TimeSpan(ticks);
        dateTime = dateTime.Add(value);
        // Times less than 30 days ago are shown relatively through the uint overload. Older times
        // show as "M-D  HH:mm" in the current year, or with the year in front otherwise; month and
        // day are not zero-padded.
        if ((DateTime.Now - dateTime).TotalSeconds < 2592000.0)
        {
            return QQMath.GetOldTime((uint)(DateTime.Now - dateTime).TotalSeconds);
        }
        if (DateTime.Now.Year == dateTime.Year)
        {
            return dateTime.Month + "-" + dateTime.Day + "  " + dateTime.Hour.ToString("#00") + ":" + dateTime.Minute.ToString("#00");
        }
        return string.Concat(new object[] { 
		dateTime.Year, 
		"-", 
		dateTime.Month, 
		"-", 
		dateTime.Day, 
		"  ", 
		dateTime.Hour.ToString("#00"), 
		":", 
		dateTime.Minute.ToString("#00")
	});
    }

    public static uint GetSysTime(int month, int day, int hour, int min)
    {
        // Casting the tick count to uint keeps only its low 32 bits.
        return (uint)DateTime.Now.Ticks;
    }

    /// <summary>
    /// Reads time in hundredths of a second: 12345 gives "02:03.45", and negative values clamp to
    /// "00:00.00".
    /// </summary>
    public static string GetSoundTime(int time)
    {
        if (time < 0)
        {
            time = 0;
        }
        string text = string.Empty;
        text = text + (time / 6000).ToString("#00") + ":";
        text = text + (time % 6000 / 100).ToString("#00") + ".";
        return text + (time % 100).ToString("#00");
    }

    public static string FormatUnixTime(string timeStamp)
    {
        // Converts as GetOldTime does, then gives year/month/day with no padding.
        DateTime dateTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        long ticks = long.Parse(timeStamp + "0000000");
        TimeSpan value = new TimeSpan(ticks);
        DateTime date = dateTime.Add(value);
        return date.Year + "/" + date.Month + "/" + date.Day;
    }

    public static string FormatUnix(string timeStamp)
    {
        DateTime dateTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        long ticks = long.Parse(timeStamp + "0000000");
        TimeSpan value = new TimeSpan(ticks);
        dateTime = dateTime.Add(value);
        // Same calendar formatting as the older-date branch of GetOldTime, without the relative
        // case.
        if (DateTime.Now.Year == dateTime.Year)
        {
            return dateTime.Month + "-" + dateTime.Day + "  " + dateTime.Hour.ToString("#00") + ":" + dateTime.Minute.ToString("#00");
        }
        return string.Concat(new object[] { 
		dateTime.Year, 
		"-", 
		dateTime.Month, 
		"-", 
		dateTime.Day, 
		"  ", 
		dateTime.Hour.ToString("#00"), 
		":", 
		dateTime.Minute.ToString("#00")
	});
    }

    public static string FormatUnixTimeHourAndMin(string timeStamp)
    {
        DateTime dateTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        long ticks = long.Parse(timeStamp + "0000000");
        TimeSpan value = new TimeSpan(ticks);
        dateTime = dateTime.Add(value);
        // Keeps only the local hour and minute, each padded to two digits.
        return dateTime.Hour.ToString("#00") + ":" + dateTime.Minute.ToString("#00");
    }

    public static string GetCityStr(int id)
    {
        CityConfig cityConfig = ConfigManager.Instance.GetCityConfig(id);
        // A missing city gives a fixed fallback string instead of a config name.
        if (cityConfig == null)
        {
            return "1819";
        }
        return cityConfig.Name;
    }

    public static string GetCountryStr(int id)
    {
        CountryConfig countryConfig = ConfigManager.Instance.GetCountryConfig(id);
        // A missing country gives a fixed default icon name, while GetCountryName gives an empty
        // string.
        if (countryConfig == null)
        {
            return "flag_58";
        }
        return countryConfig.Icon;
    }

    public static string GetCountryName(int id)
    {
        CountryConfig countryConfig = ConfigManager.Instance.GetCountryConfig(id);
        if (countryConfig == null)
        {
            return string.Empty;
        }
        return countryConfig.name;
    }

    public static Vector3 String2Vector3(string str)
    {
        Vector3 vec3 = Vector3.zero;
        if (string.IsNullOrEmpty(str))
        {
            return vec3;
        }
        // Parses up to three comma-separated floats in order. Missing parts stay 0 and extra parts
        // are ignored, so "1,2" gives (1, 2, 0). float.Parse follows the current culture and
        // throws on non-numeric parts.
        string[] parts = str.Split(',');
        if (parts.Length > 0)
        {
            vec3.x = float.Parse(parts[0]);
        }
        if (parts.Length > 1)
        {
            vec3.y = float.Parse(parts[1]);
        }
        if (parts.Length > 2)
        {
            vec3.z = float.Parse(parts[2]);
        }
        return vec3;
    }
}
