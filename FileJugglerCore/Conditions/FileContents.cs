/*
 * Reads the file's text, looks for the first real date in it and, before testing the text, stores
 * that date's parts in the file's VariableValues under the Ids of the six FileContents date
 * variables. The match itself goes to TextSearch, after ToTextSearch maps this condition's own
 * expression type onto TextSearch's. The date values are written whenever a date is found, even
 * when the condition then fails.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using FileJugglerCore.FileContentReading;
using FileJugglerCore.Variables.FileContentsVariables;

namespace FileJugglerCore.Conditions
{
    /// <summary>
    /// Each member maps one to one onto a TextSearchExpressionType in ToTextSearch.
    /// </summary>
    public enum FileContentSearchExpressionType
    {
        [Description("Contains")]
        Contains,
        [Description("Does not contain")]
        NotContains,
        [Description("Matches regular expression")]
        MatchesRegEx
    }

    /// <summary>
    /// Tests the text of the file (.pdf, .docx, else read as text), compared as the text conditions
    /// compare. The first date in the text gives the file its FileContents date variables.
    /// </summary>
    public class FileContents : BaseCondition
    {
        /// <summary>
        /// Dates written yyyy-MM-dd, dd.MM.yyyy, dd/MM/yyyy (day first) or "d MMMM yyyy" with an
        /// English month name, as "5 March 2024" or "5. March 2024".
        /// </summary>
        private static readonly Regex DatePattern = new Regex(
            @"\b(?:(?<year>\d{4})-(?<month>\d{1,2})-(?<day>\d{1,2})" +
            @"|(?<day>\d{1,2})(?<separator>[./])(?<month>\d{1,2})\k<separator>(?<year>\d{4})" +
            @"|(?<day>\d{1,2})\.?\s+(?<monthName>January|February|March|April|May|June|July|August|September|October|November|December)\s+(?<year>\d{4}))\b",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        public string Expression { get; set; }

        public FileContentSearchExpressionType ExpressionType { get; set; }

        public override bool Evaluate(RuleFileInformation file)
        {
            string text = FileContentReader.ForFile(file.FullName).ReadContent();

            // With no date in the text, VariableValues is left as it was, so values stored earlier
            // for these Ids stay.
            DateTime? date = FindDate(text);
            if (date.HasValue)
            {
                SetDateVariables(file, date.Value);
            }

            return TextSearch.IsMatch(text, ToTextSearch(ExpressionType), Expression);
        }

        private static TextSearchExpressionType ToTextSearch(FileContentSearchExpressionType expressionType)
        {
            switch (expressionType)
            {
                case FileContentSearchExpressionType.Contains:
                    return TextSearchExpressionType.Contains;
                case FileContentSearchExpressionType.NotContains:
                    return TextSearchExpressionType.NotContains;
                case FileContentSearchExpressionType.MatchesRegEx:
                    return TextSearchExpressionType.MatchesRegEx;
                default:
                    // Only a value cast from a number outside the three names gets here.
                    throw new ArgumentOutOfRangeException(nameof(expressionType));
            }
        }

        /// <summary>
        /// The first valid date in the text; numbers that are no date (e.g. 31.02.2024) are passed.
        /// </summary>
        private static DateTime? FindDate(string text)
        {
            for (Match match = DatePattern.Match(text); match.Success; match = match.NextMatch())
            {
                // The regex lets only digits into these groups, so the parses cannot fail. A
                // four-digit year of 0000 or a two-digit month such as 13 can still match, which
                // the range check below catches.
                int year = int.Parse(match.Groups["year"].Value, CultureInfo.InvariantCulture);
                int day = int.Parse(match.Groups["day"].Value, CultureInfo.InvariantCulture);
                // A date with a month name fills monthName and leaves month empty, so only one of
                // the two is parsed.
                int month = match.Groups["monthName"].Success
                    ? DateTime.ParseExact(match.Groups["monthName"].Value, "MMMM", CultureInfo.InvariantCulture).Month
                    : int.Parse(match.Groups["month"].Value, CultureInfo.InvariantCulture);

                // The checks run left to right and stop at the first false, so DaysInMonth, which
                // throws on a bad month or year, only sees valid ones. For "31.02.2024", February
                // 2024 has 29 days, so that match is passed and the next one is tried.
                if (year >= 1 && month >= 1 && month <= 12 && day >= 1 && day <= DateTime.DaysInMonth(year, month))
                {
                    return new DateTime(year, month, day);
                }
            }
            return null;
        }

        private static void SetDateVariables(RuleFileInformation file, DateTime date)
        {
            var culture = CultureInfo.InvariantCulture;
            // For 5 March 2024 these are "2024-03-05", "05", "03", "March", "2024" and "24"; the
            // invariant culture keeps the month name English.
            file.VariableValues[new FileContentsDateVariable().Id] = date.ToString("yyyy-MM-dd", culture);
            file.VariableValues[new FileContentsDayVariable().Id] = date.ToString("dd", culture);
            file.VariableValues[new FileContentsMonthVariable().Id] = date.ToString("MM", culture);
            file.VariableValues[new FileContentsMonthNameVariable().Id] = date.ToString("MMMM", culture);
            file.VariableValues[new FileContentsYearFourVariable().Id] = date.ToString("yyyy", culture);
            file.VariableValues[new FileContentsYearTwoVariable().Id] = date.ToString("yy", culture);
        }
    }
}
