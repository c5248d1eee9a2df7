/*
 * Shared base for regex-based file-contents variables: it passes occurrence, content, preview
 * position and text extraction through to the wrapped variable.
 */
using FileJugglerCore.Variables.FileContents;

namespace FileJuggler.ViewModels.Variables
{
    public class FileContentsRegexVariableBaseViewModel : VariableViewModel
    {
        FileContentsRegexVariableBase fileContentsRegexBaseVariable;

        public FileContentsRegexVariableBaseViewModel(FileContentsRegexVariableBase variable)
        : base(variable) 
        {
            fileContentsRegexBaseVariable = variable;
        }

        public ContentOccurrence Occurrence
        {
            get => fileContentsRegexBaseVariable.Occurrence;
            set
            {
                fileContentsRegexBaseVariable.Occurrence = value;
                OnPropertyChanged("Occurrence");
            }
        }

        /// <summary>
        /// Hides the base member with new, so the regex variable's value is returned only when
        /// accessed through this type or a subclass; through a VariableViewModel reference the base
        /// version is used.
        /// </summary>
        new public string Content
        {
            get { return fileContentsRegexBaseVariable.Content; }
        }

        new public FileContentsPreviewPosition PreviewPosition
        {
            get { return fileContentsRegexBaseVariable.PreviewPosition; }
        }

        public void ExtractFromText(string text)
        {
            fileContentsRegexBaseVariable.ExtractFromText(text);
        }
    }
}
