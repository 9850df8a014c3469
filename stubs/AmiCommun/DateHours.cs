// Stand-in for the maker's library AmiCommun, which can't be had: the date helpers DropdownDate calls.
using System.Globalization;

namespace AmiCommun;

public static class DateHours
{
    /// <summary>The Monday of the date's week; dateOnly drops the time.</summary>
    public static DateTime DateGetLundi(DateTime date, bool dateOnly = false)
    {
        var monday = date.AddDays(-(((int)date.DayOfWeek + 6) % 7));
        return dateOnly ? monday.Date : monday;
    }

    /// <summary>The last day of the date's month; dateOnly drops the time.</summary>
    public static DateTime DateGetDernierJourMois(DateTime date, bool dateOnly = false)
    {
        var last = date.AddDays(DateTime.DaysInMonth(date.Year, date.Month) - date.Day);
        return dateOnly ? last.Date : last;
    }

    /// <summary>The ISO 8601 week number.</summary>
    public static int WeekNumber(DateTime date) => ISOWeek.GetWeekOfYear(date);
}
