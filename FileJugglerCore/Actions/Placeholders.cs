using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using FileJugglerCore.Variables;
using FileJugglerCore.Variables.FileContentsVariables;

namespace FileJugglerCore.Actions
{
    /// <summary>
    /// Fills the placeholders of an action's text, such as "*File name*" or "*Audio: Title*", with
    /// the values of the file.
    /// </summary>
    public static class Placeholders
    {
        /// <summary>
        /// What a file or folder name cannot hold on Windows, left out on every OS so that a text
        /// gives the same result everywhere.
        /// </summary>
        internal static readonly char[] InvalidNameChars = Path.GetInvalidFileNameChars()
            .Concat("\\/:*?\"<>|")
            .Concat(Enumerable.Range(0, 32).Select(c => (char)c))
            .Distinct()
            .ToArray();

        /// <summary>
        /// Replaces each placeholder of a variable with its value for the file, less the characters
        /// a file name cannot hold; the rest of the text stays as it is. A variable without a value
        /// gives an empty text; a text between stars that is no variable's placeholder stays.
        /// </summary>
        public static string Replace(string text, RuleFileInformation file)
        {
            if (string.IsNullOrEmpty(text) || text.IndexOf('*') < 0)
            {
                return text ?? "";
            }

            var values = new Dictionary<string, Func<string>>(StringComparer.OrdinalIgnoreCase);
            foreach (var variable in Candidates(file))
            {
                if (!values.ContainsKey(variable.TextPlaceholder))
                {
                    values[variable.TextPlaceholder] = () => RemoveInvalidChars(variable.GetValue(file));
                }
            }

            // One pass, longest placeholder first, so that a value is never read as a placeholder.
            string pattern = string.Join("|", values.Keys.OrderByDescending(k => k.Length).Select(Regex.Escape));
            return Regex.Replace(text, pattern, m => values[m.Value]() ?? "", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// The controller's variables, or the built-in ones for a rule without a controller, and
        /// the date variables that the FileContents condition fills for the file.
        /// </summary>
        private static IEnumerable<Variable> Candidates(RuleFileInformation file)
        {
            return file.AvailableVariables.Concat(new Variable[]
            {
                new FileContentsDateVariable(), new FileContentsDayVariable(), new FileContentsMonthVariable(),
                new FileContentsMonthNameVariable(), new FileContentsYearFourVariable(), new FileContentsYearTwoVariable()
            });
        }

        private static string RemoveInvalidChars(string value)
        {
            return value == null ? null : new string(value.Where(c => Array.IndexOf(InvalidNameChars, c) < 0).ToArray());
        }
    }
}
