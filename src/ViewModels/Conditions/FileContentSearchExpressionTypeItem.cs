/*
 * Pairs a file-contents search expression type with a display name.
 */
using FileJugglerCore.Conditions;

namespace FileJuggler.ViewModels.Conditions
{
    public class FileContentSearchExpressionTypeItem
    {
        public FileContentSearchExpressionType ExpressionType { get; set; }
        public string Name { get; set; }
    }
}
