/*
 * Pairs a FileSizeUnit value with a display name for list binding.
 */
using FileJugglerCore.Conditions;

namespace FileJuggler.ViewModels.Conditions
{
    public class FileSizeUnitItem
    {
        public FileSizeUnit FileSizeUnit { get; set; }

        public string Name { get; set; }
    }
}
