/*
 * Decides whether a file's creation, modification or access date lies before or after a limit
 * found by going back Number days, weeks, months or years from the current local time. Evaluate
 * works out the limit, asks the subclass for the date through GetDate, and then compares the two.
 * Each of the three subclasses only picks which date of RuleFileInformation is tested.
 */
using System;

namespace FileJugglerCore.Conditions
{
    public enum FileDateInterval
    {
        Days,
        Weeks,
        Months,
        Years
    }

    public enum Comparison
    {
        OlderThan,
        NewerThan
    }

    /// <summary>
    /// Tests whether one of the file's dates is older or newer than a number of days, weeks,
    /// months or years before now.
    /// </summary>
    public abstract class FileDate : BaseCondition
    {
        public FileDateInterval FileDateInterval { get; set; }

        public Comparison Comparison { get; set; }

        public int Number { get; set; }

        protected abstract DateTime GetDate(RuleFileInformation file);

        public override bool Evaluate(RuleFileInformation file)
        {
            // The limit is worked out again at each evaluation, so a file that fails now can pass
            // later. For example, Weeks with Number 2 on the 20th at 10:00 gives the 6th at 10:00.
            DateTime limit = GetLimit(DateTime.Now);
            DateTime date = GetDate(file);
            // Both comparisons are strict, so a date exactly equal to the limit satisfies neither
            // OlderThan nor NewerThan.
            return Comparison == Comparison.OlderThan ? date < limit : date > limit;
        }

        private DateTime GetLimit(DateTime now)
        {
            switch (FileDateInterval)
            {
                case FileDateInterval.Days:
                    // A negative Number moves the limit after now instead of before it.
                    return now.AddDays(-Number);
                case FileDateInterval.Weeks:
                    // Weeks count as 7 days each, so Number 3 goes back 21 days.
                    return now.AddDays(-7 * Number);
                case FileDateInterval.Months:
                    // AddMonths clamps to the last day of a shorter month, so going back 1 month
                    // from March 31 gives February 28 or 29.
                    return now.AddMonths(-Number);
                case FileDateInterval.Years:
                    return now.AddYears(-Number);
                default:
                    // Reached only for a value outside the four named intervals, such as an
                    // integer cast to the enum.
                    throw new ArgumentOutOfRangeException(nameof(FileDateInterval));
            }
        }
    }

    public class FileDateCreated : FileDate
    {
        protected override DateTime GetDate(RuleFileInformation file)
        {
            return file.Created;
        }
    }

    public class FileDateModified : FileDate
    {
        protected override DateTime GetDate(RuleFileInformation file)
        {
            return file.Modified;
        }
    }

    public class FileDateAccessed : FileDate
    {
        protected override DateTime GetDate(RuleFileInformation file)
        {
            return file.Accessed;
        }
    }
}
