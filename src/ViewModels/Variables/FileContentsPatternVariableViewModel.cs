/*
 * Edits the text pattern of a file-contents pattern variable, setting a fixed description and
 * copying the pattern into the variable.
 */
using System.Collections.Generic;
using FileJugglerCore.Variables.FileContents;

namespace FileJuggler.ViewModels.Variables
{
    public class FileContentsPatternVariableViewModel : FileContentsVariableBaseViewModel
    {
        private readonly FileContentsPatternVariable variable;

        public FileContentsPatternVariableViewModel(FileContentsPatternVariable variable)
          : base(variable)
        {
            this.variable = variable;

            Description = "Find text that matches the pattern below";
        }

        public IEnumerable<string> Match
        {
            get { return variable.Match; }
            set
            {
                // A new list is stored, so later changes to the caller's sequence do not reach the
                // variable.
                variable.Match = new List<string>(value);
                OnPropertyChanged("Match");
            }
        }
    }
}
