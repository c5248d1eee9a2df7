/*
 * Pairs a FileDateInterval value with a display name for a combo box item.
 */
using FileJugglerCore.Conditions;

namespace FileJuggler.ViewModels.Conditions
{
    public class FileDateIntervalEnumComboboxItem
    {
        public FileDateInterval DateInterval { get; set; }

        public string Name { get; set; }
    }
}
