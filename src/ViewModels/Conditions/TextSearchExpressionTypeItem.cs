/*
 * Value and label pair for the search-type choices in the name and extension editors.
 */
using FileJugglerCore.Conditions;

namespace FileJuggler.ViewModels.Conditions
{
    public class TextSearchExpressionTypeItem
    {
        public TextSearchExpressionType ExpressionType { get; set; }
        public string Name { get; set; }
    }
}
