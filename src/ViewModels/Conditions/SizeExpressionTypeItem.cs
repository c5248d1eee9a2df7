/*
 * Pairs a FileSizeExpression value with a display name for list binding.
 */
using FileJugglerCore.Conditions;

namespace FileJuggler.ViewModels.Conditions
{
    public class SizeExpressionTypeItem
    {
        public FileSizeExpression FileSizeExpression { get; set; }

        public string Name { get; set; }
    }
}
