using System;
using System.Collections.Generic;
using System.IO;
using FileJugglerCore.Variables;

namespace FileJugglerCore
{
    /// <summary>
    /// A file as one rule sees it: where it was found, where the actions have put it so far, and
    /// the variable values that conditions found in it.
    /// </summary>
    public class RuleFileInformation
    {
        public RuleFileInformation(string fullName, WatchDirectory sourceWatchDirectory, Rule rule)
        {
            var fileInfo = new FileInfo(fullName);
            FullName = fileInfo.FullName;
            OriginalFullName = fileInfo.FullName;
            SourceWatchDirectory = sourceWatchDirectory;
            Rule = rule;
            Length = fileInfo.Length;
            Created = fileInfo.CreationTime;
            Accessed = fileInfo.LastAccessTime;
            Modified = fileInfo.LastWriteTime;
        }

        /// <summary>
        /// Where the file is now; an action that moves or renames it sets this.
        /// </summary>
        public string FullName { get; set; }

        /// <summary>
        /// Where the file was before the actions.
        /// </summary>
        public string OriginalFullName { get; }

        public WatchDirectory SourceWatchDirectory { get; }

        public Rule Rule { get; }

        public long Length { get; }

        public DateTime Created { get; }

        public DateTime Accessed { get; }

        public DateTime Modified { get; }

        /// <summary>
        /// Values that conditions set for this file, by variable id.
        /// </summary>
        public Dictionary<Guid, string> VariableValues { get; } = new Dictionary<Guid, string>();

        /// <summary>
        /// The variables that may give a value for the file: the controller's, or the built-in
        /// ones for a rule without a controller.
        /// </summary>
        public IEnumerable<Variable> AvailableVariables
        {
            get { return Rule?.Controller?.AllVariables ?? new CoreConfig().CreateRegisteredVariables(); }
        }
    }

    public class RuleActionsComplete
    {
        public RuleActionsComplete(List<Actions.BaseAction> actions, RuleFileInformation ruleFileInformation)
        {
            Actions = actions;
            RuleFileInformation = ruleFileInformation;
        }

        /// <summary>
        /// The actions that ran on the file, in order.
        /// </summary>
        public List<Actions.BaseAction> Actions { get; }

        public RuleFileInformation RuleFileInformation { get; }
    }

    public class RuleActionsCompletedEventArgs : EventArgs
    {
        public RuleActionsCompletedEventArgs(RuleActionsComplete ruleActionsComplete, bool success)
        {
            RuleActionsComplete = ruleActionsComplete;
            Success = success;
        }

        public RuleActionsComplete RuleActionsComplete { get; }

        /// <summary>
        /// False when an action failed; the actions after it did not run.
        /// </summary>
        public bool Success { get; }
    }
}
