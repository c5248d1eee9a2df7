/*
 * Edits a word-list variable as one multi-line text, with one word or phrase per line.
 */
using System.Collections.Generic;
using FileJugglerCore.Variables.FileContents;

namespace FileJuggler.ViewModels.Variables
{
public class FileContentsWordlistVariableViewModel : FileContentsVariableBaseViewModel
{
    private readonly FileContentsWordlistVariable variable;

    public FileContentsWordlistVariableViewModel(FileContentsWordlistVariable variable)
        : base(variable)
    {
        this.variable = variable;
        Description = "Search file contents for words or phrases, and returns the first one found.";
    }

    public string Words
    {
        get
        {
            return string.Join("\r\n", variable.Words);
        }
        set
        {
            var cleanValue = value;

            // Remove \r in case of Windows line endings
            cleanValue = cleanValue.Replace("\r", "");

            // Round trip: "cat\r\ndog" becomes ["cat","dog"]; a trailing newline adds an empty
            // last entry, and a null value throws at Replace.
            variable.Words = new List<string>(cleanValue.Split('\n'));
            OnPropertyChanged("Words");
        }
    }
}
}
