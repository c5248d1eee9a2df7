using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FileJugglerCore.Conditions;
using FileJugglerCore.Variables;

namespace FileJugglerCore
{
    /// <summary>
    /// The kinds of condition, action and variable that the engine knows. The editor offers the
    /// registered conditions and actions; all of them, with the variables, may be stored in the
    /// configuration.
    /// </summary>
    public class CoreConfig
    {
        public ReadOnlyCollection<Type> RegisteredConditions { get; } = Array.AsReadOnly(new[]
        {
            typeof(ConditionListAll),
            typeof(ConditionListAny),
            typeof(FileName),
            typeof(FileExtension),
            typeof(FileType),
            typeof(FileSize),
            typeof(FileContents),
            typeof(FileDateCreated),
            typeof(FileDateModified),
            typeof(FileDateAccessed),
            typeof(TextVariableCondition),
        });

        public ReadOnlyCollection<Type> RegisteredActions { get; } = Array.AsReadOnly(new[]
        {
            typeof(Actions.MoveFile),
            typeof(Actions.CopyFile),
            typeof(Actions.RenameFile),
            typeof(Actions.SendToRecycleBin),
            typeof(Actions.DeleteFile),
            typeof(Actions.SortInFolders),
            typeof(Actions.RunCommand),
            typeof(Actions.Extract),
            typeof(Actions.CreateEvernote),
            typeof(Actions.NotifyMe),
        });

        /// <summary>
        /// Built-in variables, offered for the placeholders of every rule.
        /// </summary>
        public ReadOnlyCollection<Type> RegisteredVariables { get; } = Array.AsReadOnly(new Type[]
        {
            typeof(Variables.FileNameAndPath.FileNameVariable),
            typeof(Variables.FileNameAndPath.FileExtensionVariable),
            typeof(Variables.AudioVariables.AudioTrackVariable),
            typeof(Variables.AudioVariables.AudioTitleVariable),
            typeof(Variables.AudioVariables.AudioArtistVariable),
            typeof(Variables.AudioVariables.AudioAlbumVariable),
            typeof(Variables.ImageVariables.ImageDateTakenVariable),
            typeof(Variables.ImageVariables.ImageGpsLocationVariable),
        });

        /// <summary>
        /// Variables that a user creates or a condition adds; they are stored with the
        /// configuration.
        /// </summary>
        public ReadOnlyCollection<Type> StoredVariables { get; } = Array.AsReadOnly(new Type[]
        {
            typeof(Variables.FileContents.FileContentsRegexVariable),
            typeof(Variables.FileContentsVariables.FileContentsDateVariable),
            typeof(Variables.FileContentsVariables.FileContentsDayVariable),
            typeof(Variables.FileContentsVariables.FileContentsMonthVariable),
            typeof(Variables.FileContentsVariables.FileContentsMonthNameVariable),
            typeof(Variables.FileContentsVariables.FileContentsYearFourVariable),
            typeof(Variables.FileContentsVariables.FileContentsYearTwoVariable),
        });

        /// <summary>
        /// A new instance of each built-in variable.
        /// </summary>
        public IEnumerable<Variable> CreateRegisteredVariables()
        {
            return RegisteredVariables.Select(type => (Variable)Activator.CreateInstance(type));
        }

        /// <summary>
        /// Every type the configuration file may hold below its declared types.
        /// </summary>
        public Type[] SerializedTypes
        {
            get { return RegisteredConditions.Concat(RegisteredActions).Concat(StoredVariables).ToArray(); }
        }
    }
}
