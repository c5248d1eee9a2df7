/*
 * Edits a file-contents date variable: the input date order is exposed as a list index for a
 * selector, and the format pattern is copied in and out of the variable.
 */
using System.Collections.Generic;
using System.Linq;
using FileJugglerCore.Variables.FileContents;

namespace FileJuggler.ViewModels.Variables
{
    public class FileContentsDateVariableViewModel : FileContentsVariableBaseViewModel
    {
        private FileContentsDateVariable dateVariable;
        private List<string> InputDateOrderValues;

        public FileContentsDateVariableViewModel(FileContentsDateVariable variable)
        : base(variable)
        {
            Description = "Find date that matches the pattern below";
            dateVariable = variable;
            DateFormatPatternElements = DateFormatPatterns.GetDateFormatPatterns();

            // Index 0 holds null, so a variable with no order maps to the first entry; "mdy" maps
            // to index 3, and an order not listed gives -1.
            InputDateOrderValues = new[]
            {
                null,
                "dmy",
                "dym",
                "mdy",
                "myd",
                "ymd",
                "ydm"
            }.ToList();
        }

        public Dictionary<string, string> DateFormatPatternElements { get; protected set; }

        public int InputDateOrderIndex
        {
            get { return InputDateOrderValues.IndexOf(dateVariable.InputDateOrder); }
            set
            {
                // An index outside 0 to 6 throws from the list indexer.
                dateVariable.InputDateOrder = InputDateOrderValues[value];
                OnPropertyChanged("InputDateOrderIndex");
            }
        }

        public IEnumerable<string> FormatPattern
        {
            get { return dateVariable.FormatPattern; }
            set { dateVariable.FormatPattern = new List<string>(value); }
        }
    }
}
