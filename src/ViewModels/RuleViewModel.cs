/*
 * Holds an editable copy of one rule for the UI. The constructor clones the rule's watch
 * directories, condition and actions into binding lists, and edits to those lists mark the view
 * model Modified through OnPropertyChanged. Nothing reaches the live rule until ApplyChanges stops
 * it, copies fresh clones back, re-evaluates it, hands it to the controller and restarts it if
 * enabled. Watch directory and condition edits also raise MonitoredFilesChanged. Changes to the
 * rule state's ignore list are posted to the dispatcher that built the view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;
using FileJuggler.ViewModels.Actions;
using FileJuggler.ViewModels.Conditions;
using FileJuggler.ViewModels.Variables;
using FileJugglerCore;
using FileJugglerCore.Conditions;
using FileJugglerCore.Variables;

namespace FileJuggler.ViewModels
{
    /// <summary>
    /// Carries no data; raising the event is itself the signal.
    /// </summary>
    public class MonitedFilesChangedEventArgs : EventArgs
    {
        public MonitedFilesChangedEventArgs()
        { }
    }

    public class RuleViewModel : INotifyPropertyChanged
    {
        public event EventHandler<MonitedFilesChangedEventArgs> MonitoredFilesChanged;
        public ControllerViewModel ControllerViewModel;
        private readonly Rule rule;
        private string description;
        private readonly BindingList<WatchDirectoryViewModel> watchDirectories;
        private readonly BindingList<BaseConditionViewModel> condition;
        private readonly BindingList<BaseActionViewModel> actions;
        private readonly ObservableCollection<VariableViewModel> variables;
        /// <summary>
        /// Set by OnPropertyChanged on the first change and cleared by ApplyChanges.
        /// </summary>
        private bool modified = false;
        
        public RuleViewModel(Rule rule, ControllerViewModel controllerViewModel)
        {
            // Captured here so the state event handler below posts its notifications to the thread
            // that created this view model, whatever thread raises the event.
            var uiDispatcher = Dispatcher.CurrentDispatcher;

            this.rule = rule;
            ControllerViewModel = controllerViewModel;
            
            description = rule.Description;

            watchDirectories = new BindingList<WatchDirectoryViewModel>();
            foreach (WatchDirectory watchDirectory in rule.WatchDirectories)
            {
                // Editing a clone keeps the live rule untouched until ApplyChanges copies it back.
                var watchDirectoryClone = (WatchDirectory)watchDirectory.Clone();
                watchDirectories.Add(new WatchDirectoryViewModel(watchDirectoryClone));
            }

            watchDirectories.ListChanged += WatchDirectoriesChanged;
            
            // When the rule has no condition, the condition list stays null.
            if(rule.Condition != null)
            {
                FileJugglerCore.Conditions.BaseCondition conditionClone = (FileJugglerCore.Conditions.BaseCondition)rule.Condition.Clone();

                this.condition = new BindingList<BaseConditionViewModel>();
                // The cloned condition is the list's only entry.
                this.condition.Add(new BaseConditionViewModel(null, conditionClone, this));
                this.condition.ListChanged += ConditionChanged;
            }

            actions = new BindingList<BaseActionViewModel>();
            foreach (var source in rule.Actions)
            {
                var actionClone = (FileJugglerCore.Actions.BaseAction)source.Clone();
                actions.Add(new BaseActionViewModel(actionClone, this));
            }

            actions.ListChanged += ActionsChanged;

            rule.State.UserIgnoreFilesChanged += (sender, args) =>
            {
                uiDispatcher.BeginInvoke(new System.Action(() =>
                    {
                        // Passes false so that a change in the ignored files does not mark the
                        // rule as modified.
                        OnPropertyChanged("UserIgnoreFilesCount", false);
                        OnPropertyChanged("UserIgnoreFiles", false);
                    }
                ));
            };
            
            // A snapshot of the controller's variables; later changes to the controller's list
            // only set Modified and are not copied into this one.
            variables = new ObservableCollection<VariableViewModel>(controllerViewModel.Variables);

            controllerViewModel.Variables.CollectionChanged += (sender, args) =>
            {
                Modified = true;
            };
        }

        public Rule Rule
        {
            get { return rule; } 
        }

        public void ApplyChanges()
        {
            // Stopped first so the rule is not running while its parts are replaced.
            if (rule.Running)
            {
                rule.Stop();
            }

            rule.Description = Description;

            // Clones again so that further edits in this view model do not reach the rule just
            // applied.
            rule.Condition = (FileJugglerCore.Conditions.BaseCondition)Condition[0].Condition.Clone();

            rule.WatchDirectories.Clear();
            foreach (WatchDirectoryViewModel watchDirectory in WatchDirectories)
            {
                rule.WatchDirectories.Add((WatchDirectory)watchDirectory.WatchDirectory.Clone());
            }

            Rule.Actions.Clear();
            foreach (BaseActionViewModel action in Actions)
            {
                rule.Actions.Add((FileJugglerCore.Actions.BaseAction)action.Action.Clone());
            }

            // Called only after every part is copied, so it sees the new description, condition,
            // directories and actions.
            rule.ReEvaluate();

            ControllerViewModel.ApplyChangesToRule(this);

            // Restarts only rules marked Enabled; a disabled rule stays stopped after applying.
            if (Enabled)
            {
                rule.Start();
            }

            // Cleared last; OnPropertyChanged skips the name Modified, so this notification does
            // not set the flag again.
            Modified = false;
        }

        public bool Enabled
        {
            get { return rule.Enabled; }
            // Unlike the other edits, this writes to the live rule at once and saves the
            // configuration without waiting for ApplyChanges.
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
                // TabName is derived from the description, so it is announced with it.
                OnPropertyChanged("TabName", true);
            }
        }

        /// <summary>
        /// Descriptions over 25 characters are cut to 21 plus "...", so a 30-character description
        /// gives 24 characters; null gives an empty string.
        /// </summary>
        public string TabName
        {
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
        /// Lazily yields the variable usages of the actions, then of the conditions, filling in
        /// each usage's Variable from the controller; usages whose id the controller cannot resolve
        /// are skipped.
        /// </summary>
        public IEnumerable<VariableUsage> GetUsedVariables()
        {
            foreach (BaseActionViewModel action in Actions)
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
            // Besides marking the rule modified, watch directory edits raise
            // MonitoredFilesChanged; action edits below do not.
            OnPropertyChanged("WatchDirectories", true);
            OnMonitoredFilesChanged();
        }

        public BindingList<BaseConditionViewModel> Condition
        {
            get { return condition; }
        }

        private void ConditionChanged(object sender, ListChangedEventArgs e)
        {
            OnPropertyChanged("Condition", true);
            OnMonitoredFilesChanged();
        }

        public BindingList<BaseActionViewModel> Actions
        {
            get { return actions; }
        }

        public void AddAction()
        {
            // A new action starts as a MoveFile; adding it raises ActionsChanged and marks the
            // rule modified.
            Actions.Add(new BaseActionViewModel(new FileJugglerCore.Actions.MoveFile(), this));
        }

        private void ActionsChanged(object sender, ListChangedEventArgs e)
        {
            OnPropertyChanged("Actions", true);
        }

        /// <summary>
        /// The variables the rule's action texts can use: the controller's, and those its
        /// conditions added.
        /// </summary>
        public ObservableCollection<VariableViewModel> Variables
        {
            get { return variables; }
        }

        public void AddVariable(VariableViewModel variable)
        {
            variables.Add(variable);
        }

        public void RemoveVariables(BaseCondition sourceCondition)
        {
            // ToList takes a snapshot first, since removing items from the collection while
            // enumerating it directly would throw.
            foreach (var variable in variables.Where(v => v.SourceCondition == sourceCondition).ToList())
            {
                variables.Remove(variable);
            }
        }

        #endregion

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The flag is set, and Modified announced, only when there are subscribers, setModified is
        /// true, the flag is still clear and the name is not Modified itself; the named property is
        /// then announced. With no subscribers nothing happens at all.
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
        
        private void OnMonitoredFilesChanged()
        {
            MonitoredFilesChanged?.Invoke(this, new MonitedFilesChangedEventArgs());
        }
    }
}
