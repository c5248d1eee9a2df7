/*
 * Shared base for file-contents variable editors: it offers a fixed table of regex fragments with
 * readable labels. It also exposes the model's before-match and after-match lists, copying any
 * assigned sequence into a new list before storing it.
 */
using System.Collections.Generic;
using FileJugglerCore.Variables.FileContents;

namespace FileJuggler.ViewModels.Variables
{
/// <summary>
/// This is the base class for all variable view models that extract from file contents.
/// </summary>
public abstract class FileContentsVariableBaseViewModel : FileContentsRegexVariableBaseViewModel
{
    private FileContentsVariableBase fileContentsVariableBase;

    public FileContentsVariableBaseViewModel(FileContentsVariableBase fileContentsVariableBase)
        : base(fileContentsVariableBase)
    {
        this.fileContentsVariableBase = fileContentsVariableBase;
        // Keys are regex fragments and values are their labels; Add throws on a repeated key, so
        // each fragment may appear only once.
        PatternElements = new Dictionary<string, string>();
        PatternElements.Add("\\d", "Digit");
        PatternElements.Add("\\d+", "Number");
        PatternElements.Add("-*\\d+(?:[-.,\\s]\\d+)*", "Number with -,.");
        PatternElements.Add("\\w", "Character");
        PatternElements.Add("\\w+", "Word");
        PatternElements.Add("\\S+", "Text");
        PatternElements.Add("(.{1,})\\n", "Line"); // from http://stackoverflow.com/questions/3622866/regular-expression-to-select-whole-lines
        PatternElements.Add("\\s+", "White space");
    }

    /// <summary>
    /// Set by each subclass constructor, as the word-list editor does.
    /// </summary>
    public string Description { get; protected set; }
    public Dictionary<string, string> PatternElements { get; protected set; }

    public IEnumerable<string> BeforeMatch
    {
        get
        {
            return fileContentsVariableBase.BeforeMatch;
        }
        set
        {
            // Copying means later changes to the caller's sequence don't reach the model; a null
            // value throws from the List constructor.
            fileContentsVariableBase.BeforeMatch = new List<string>(value);
            OnPropertyChanged("BeforeMatch");
        }
    }

    public IEnumerable<string> AfterMatch
    {
        get
        {
            return fileContentsVariableBase.AfterMatch;
        }
        set
        {
            fileContentsVariableBase.AfterMatch = new List<string>(value);
            OnPropertyChanged("AfterMatch");
        }
    }
}
}
