using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using FileJugglerCore.Variables;

namespace FileJugglerCore.Conditions
{
    public enum TextSearchExpressionType
    {
        Is,
        IsNot,
        Contains,
        NotContains,
        MatchesRegEx
    }

    /// <summary>
    /// The text comparison of the text conditions: case-insensitive; missing text or expression
    /// counts as empty. An invalid regular expression throws, and the rule logs it.
    /// </summary>
    internal static class TextSearch
    {
        public static bool IsMatch(string text, TextSearchExpressionType expressionType, string expression)
        {
            text = text ?? "";
            expression = expression ?? "";
            switch (expressionType)
            {
                case TextSearchExpressionType.Is:
                    return string.Equals(text, expression, StringComparison.OrdinalIgnoreCase);
                case TextSearchExpressionType.IsNot:
                    return !string.Equals(text, expression, StringComparison.OrdinalIgnoreCase);
                case TextSearchExpressionType.Contains:
                    return text.IndexOf(expression, StringComparison.OrdinalIgnoreCase) >= 0;
                case TextSearchExpressionType.NotContains:
                    return text.IndexOf(expression, StringComparison.OrdinalIgnoreCase) < 0;
                case TextSearchExpressionType.MatchesRegEx:
                    return Regex.IsMatch(text, expression, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                default:
                    throw new ArgumentOutOfRangeException(nameof(expressionType));
            }
        }
    }

    /// <summary>
    /// Tests the file's name without its extension.
    /// </summary>
    public class FileName : BaseCondition
    {
        public string Expression { get; set; }

        public TextSearchExpressionType ExpressionType { get; set; }

        public override bool Evaluate(RuleFileInformation file)
        {
            return TextSearch.IsMatch(Path.GetFileNameWithoutExtension(file.FullName), ExpressionType, Expression);
        }
    }

    /// <summary>
    /// Tests the file's extension without its dot. The expression may be written with or without
    /// the dot ("lnk" or ".lnk"); a regular expression is used as written.
    /// </summary>
    public class FileExtension : BaseCondition
    {
        public string Expression { get; set; }

        public TextSearchExpressionType ExpressionType { get; set; }

        public override bool Evaluate(RuleFileInformation file)
        {
            string extension = Path.GetExtension(file.FullName).TrimStart('.');
            string expression = ExpressionType == TextSearchExpressionType.MatchesRegEx ? Expression : Expression?.TrimStart('.');
            return TextSearch.IsMatch(extension, ExpressionType, expression);
        }
    }

    /// <summary>
    /// Tests a variable's value for the file as the file name condition tests the name. A file
    /// without a value has empty text; a variable that is not known fails the condition.
    /// </summary>
    public class TextVariableCondition : BaseCondition, IUsesVariables
    {
        public Guid VariableId { get; set; }

        public TextSearchExpressionType ExpressionType { get; set; }

        public string SearchText { get; set; }

        public override bool Evaluate(RuleFileInformation file)
        {
            var variable = file.AvailableVariables.FirstOrDefault(v => v.Id == VariableId);
            return variable != null && TextSearch.IsMatch(variable.GetValue(file), ExpressionType, SearchText);
        }

        public IEnumerable<VariableUsage> GetUsedVariables()
        {
            yield return new VariableUsage(VariableId);
        }
    }
}
