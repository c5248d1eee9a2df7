/*
 * Edits a regular-expression file-contents variable: each setter writes straight to the variable
 * and announces the changed property, while the syntax error and the capture group options are
 * read on demand.
 */
using System.Collections.Generic;
using FileJugglerCore.Variables.FileContents;

namespace FileJuggler.ViewModels.Variables
{
    public class FileContentsRegexVariableViewModel : FileContentsRegexVariableBaseViewModel
    {
        private readonly FileContentsRegexVariable variable;

        public FileContentsRegexVariableViewModel(FileContentsRegexVariable variable)
        : base(variable)
        {
            this.variable = variable;
        }

        public IEnumerable<EnumValueDescription> CaptureGroupUsageOptions
        {
            // Asks EnumHelper for the values and descriptions of RegexCaptureGroupUsage on every
            // get, for a selector to list.
            get { return EnumHelper.GetAllValuesAndDescription<RegexCaptureGroupUsage>(); }
        }

        public bool IgnoreCase
        {
            get { return variable.IgnoreCase; }
            set
            {
                variable.IgnoreCase = value;
                OnPropertyChanged("IgnoreCase");
            }
        }

        public RegexCaptureGroupUsage CaptureGroupUsage
        {
            get { return variable.CaptureGroupUsage; }
            set
            {
                variable.CaptureGroupUsage = value;
                OnPropertyChanged("CaptureGroupUsage");
            }
        }

        public string SyntaxError
        {
            // Read from the variable on each get; setting RegularExpression announces only that
            // property's name.
            get { return variable.SyntaxError; }
        }

        public string RegularExpression
        {
            get { return variable.RegularExpression; }
            set
            {
                variable.RegularExpression = value;
                OnPropertyChanged("RegularExpression");
            }
        }
    }
}
