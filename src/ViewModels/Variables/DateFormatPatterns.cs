/*
 * Builds the table of date pattern tokens and the labels shown for them, used by the date variable
 * view models.
 */
using System.Collections.Generic;

namespace FileJuggler.ViewModels.Variables
{
    public static class DateFormatPatterns
    {
        public static Dictionary<string, string> GetDateFormatPatterns()
        {
            // A new dictionary on every call, so callers never share one; Add throws on a repeated
            // key, so every token may appear only once.
            var patterns = new Dictionary<string, string>();

            patterns.Add("yyyy", "Year, 4 digits");
            patterns.Add("yy", "Year, 2 digits");
            patterns.Add("MM", "Month");
            patterns.Add("MMMM", "Month name");
            patterns.Add("dd", "Day");
            patterns.Add("dddd", "Weekday");
            patterns.Add("ddd", "Weekday short");
            patterns.Add("HH", "Hour, 24");
            patterns.Add("hh", "Hour, 12");
            patterns.Add("mm", "Minute");
            patterns.Add("ss", "Second");
            patterns.Add("tt", "AM/PM");

            return patterns;
        }
    }
}
