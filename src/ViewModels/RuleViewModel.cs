using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Threading;
using FileJuggler.ViewModels.Actions;
using FileJuggler.ViewModels.Conditions;
using FileJuggler.ViewModels.Variables;
using FileJugglerCore;
using FileJugglerCore.Variables;

namespace FileJuggler.ViewModels
{
    public class MonitedFilesChangedEventArgs : EventArgs
    {
        public MonitedFilesChangedEventArgs()
        { }
    }

    /// <summary>
    /// Editable copy of a rule: directories, condition and actions are cloned so edits stay off the
    /// live rule until ApplyChanges copies them back.
    /// </summary>
    public class RuleViewModel : INotifyPropertyChanged
    {
        public event EventHandler<MonitedFilesChangedEventArgs> MonitoredFilesChanged;
        public ControllerViewModel ControllerViewModel;
        private readonly Rule rule;
        private string description;
        private readonly BindingList<WatchDirectoryViewModel> watchDirectories;
        private readonly BindingList<ConditionSwitcherViewModel> condition;
        private readonly BindingList<ActionSwitcherViewModel> actions;
        private bool modified = false;
        
        public RuleViewModel(Rule rule, ControllerViewModel controllerViewModel)
        {
            // Captured here because UserIgnoreFilesChanged may be raised off the UI thread;
            // notifications are marshalled back through this dispatcher.
            var uiDispatcher = Dispatcher.CurrentDispatcher;

            this.rule = rule;
            ControllerViewModel = controllerViewModel;
            
            description = rule.Description;

            watchDirectories = new BindingList<WatchDirectoryViewModel>();
            foreach (WatchDirectory watchDirectory in rule.WatchDirectories)
            {
                var watchDirectoryClone = (WatchDirectory)watchDirectory.Clone();
                watchDirectories.Add(new WatchDirectoryViewModel(watchDirectoryClone));
            }

            watchDirectories.ListChanged += WatchDirectoriesChanged;
            
            // With no condition on the rule, the Condition list stays null, and GetUsedVariables
            // and ApplyChanges will throw on it.
            if(rule.Condition != null)
            {
                FileJugglerCore.Conditions.Condition condition = (FileJugglerCore.Conditions.Condition)rule.Condition.Clone();

                this.condition = new BindingList<ConditionSwitcherViewModel>();
                this.condition.Add(new ConditionSwitcherViewModel(null, condition, this));
                this.condition.ListChanged += ConditionChanged;
            }

            actions = new BindingList<ActionSwitcherViewModel>();
            foreach (var source in rule.Actions)
            {
                var actionClone = (FileJugglerCore.Actions.Action)source.Clone();
                var action = new ActionSwitcherViewModel(actionClone, this);
                actions.Add(action);
            }

            actions.ListChanged += ActionsChanged;

            rule.State.UserIgnoreFilesChanged += (sender, args) =>
            {
                uiDispatcher.BeginInvoke(new System.Action(() =>
                    {
                        // Passes false so a change in ignored files does not mark the rule as
                        // modified.
                        OnPropertyChanged("UserIgnoreFilesCount", false);
                        OnPropertyChanged("UserIgnoreFiles", false);
                    }
                ));
            };
            
            controllerViewModel.Variables.CollectionChanged += (sender, args) =>
            {
                Modified = true;
            };
        }

        public Rule Rule
        {
            get { return rule; } 
        }

        /// <summary>
        /// The rule is stopped before its parts are replaced and restarted only if enabled, so it
        /// never runs with a half-updated configuration.
        /// </summary>
        public void ApplyChanges()
        {
            if (rule.Running)
            {
                rule.Stop();
            }

            rule.Description = Description;

            // Only the first entry of the Condition list is written back; further entries are not
            // applied.
            rule.Condition = Condition[0].Condition;

            rule.WatchDirectories.Clear();
            foreach (WatchDirectoryViewModel watchDirectory in WatchDirectories)
            {
                // Directories are cloned again so later edits in the view model do not reach the
                // running rule.
                rule.WatchDirectories.Add((WatchDirectory)watchDirectory.WatchDirectory.Clone());
            }

            Rule.Actions.Clear();
            foreach (ActionSwitcherViewModel action in Actions)
            {
                // Actions are handed over without cloning, so the rule and this view model share
                // the same action objects after applying.
                rule.Actions.Add(action.Action);
            }

            rule.ReEvaluate();

            ControllerViewModel.ApplyChangesToRule(this);

            if (Enabled)
            {
                rule.Start();
            }

            // Cleared last because the property notifications raised above would otherwise set it
            // back to true.
            Modified = false;
        }

        public bool Enabled
        {
            get { return rule.Enabled; }
            // Saved immediately, unlike other edits which wait for ApplyChanges.
            set
            {
                rule.Enabled = value;
                OnPropertyChanged("Enabled");
                ControllerViewModel.SaveConfiguration();
            }
        }

        #region Properties

        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                OnPropertyChanged("Description");
                OnPropertyChanged("TabName", true);
            }
        }

        public string TabName
        {
            // Long descriptions are cut to 21 characters plus "..." to fit a tab; for example a
            // 30-character description shows as 24 characters.
            get
            {
                if (description != null && description.Length > 25)
                    return description.Substring(0, 21) + "...";
                return description ?? "";
            }
        }

        public bool Modified
        {
            get => modified;
            set
            {
                modified = value;
                OnPropertyChanged("Modified");
            }
        }
        
        public int UserIgnoreFilesCount
        {
            get { return rule.State.UserIgnoreFilesCount; }
        }

        /// <summary>
        /// Yields action usages first, then condition usages. Usages whose variable id no longer
        /// resolves are skipped silently.
        /// </summary>
        public IEnumerable<VariableUsage> GetUsedVariables()
        {
            foreach (ActionSwitcherViewModel action in Actions)
            {
                if (action.Action is IUsesVariables)
                {
                    foreach (VariableUsage variableUsage in (action.Action as IUsesVariables).GetUsedVariables())
                    {
                        VariableViewModel variableViewModel = ControllerViewModel.VariableByGuid(variableUsage.VariableId);

                        if (variableViewModel != null)
                        {
                            variableUsage.Variable = variableViewModel.Variable;
                            yield return variableUsage;
                        }
                    }
                }
            }

            if (Condition.Count > 0)
            {
                foreach (var conditionSwitcherViewModel in Condition)
                {
                    if (conditionSwitcherViewModel.Condition is IUsesVariables) 
                    {
                        foreach (VariableUsage variableUsage in (conditionSwitcherViewModel.Condition as IUsesVariables).GetUsedVariables())
                        {
                            VariableViewModel variableViewModel = ControllerViewModel.VariableByGuid(variableUsage.VariableId);

                            if (variableViewModel != null)
                            {
                                variableUsage.Variable = variableViewModel.Variable;
                                yield return variableUsage;
                            }
                        }
                    }
                }
            }
        }

        public BindingList<WatchDirectoryViewModel> WatchDirectories
        {
            get { return watchDirectories; }
        }


        private void WatchDirectoriesChanged(object sender, ListChangedEventArgs e)
        {
            OnPropertyChanged("WatchDirectories", true);
            OnMonitedFilesChangedEventArgs();
        }

        public BindingList<ConditionSwitcherViewModel> Condition
        {
            get { return condition; }
        }

        private void ConditionChanged(object sender, ListChangedEventArgs e)
        {
            OnPropertyChanged("Condition", true);
            OnMonitedFilesChangedEventArgs();
        }

        public BindingList<ActionSwitcherViewModel> Actions
        {
            get { return actions; }
        }

        public void AddAction()
        {
            Actions.Add(new ActionSwitcherViewModel(new FileJugglerCore.Actions.MoveFile(), this));
        }

        private void ActionsChanged(object sender, ListChangedEventArgs e)
        {
            OnPropertyChanged("Actions", true);
        }

        #endregion

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The first notifying change also raises "Modified" once; nothing happens when no one is
        /// subscribed, so changes made before binding do not mark the rule modified.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName, bool setModified = true)
        {
            if (PropertyChanged != null)
            {
                if (setModified)
                {
                    if (!modified)
                    {
                        if (propertyName != "Modified")
                        {
                            modified = true;
                            PropertyChanged(this, new PropertyChangedEventArgs("Modified"));
                        }
                    }
                }

                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
        
        private void OnMonitedFilesChangedEventArgs()
        {
            MonitoredFilesChanged?.Invoke(this, new MonitedFilesChangedEventArgs());
        }
    }
}
