/*
 * Exposes a custom date variable's format pattern for editing, plus the shared table of date
 * pattern tokens with their labels.
 */
using System.Collections.Generic;
using FileJugglerCore.Variables.CustomDateAndTime;

namespace FileJuggler.ViewModels.Variables
{
    public class CustomDateVariableViewModel : VariableViewModel
    {
        private readonly CustomDateVariable variable;

        public CustomDateVariableViewModel(CustomDateVariable variable) : base(variable)
        {
            this.variable = variable;
            PatternElements = DateFormatPatterns.GetDateFormatPatterns();
        }

        public Dictionary<string, string> PatternElements { get; private set; }

        public IEnumerable<string> Pattern
        {
            get { return variable.FormatPattern; }
            // Copies the sequence into a new list; no change notification is raised.
            set { variable.FormatPattern = new List<string>(value); }
        }
    }
}
