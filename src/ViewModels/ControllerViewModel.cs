using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using FileJugglerCore;
using FileJugglerCore.State;

namespace FileJuggler.ViewModels
{
    /// <summary>
    /// The controller as the main window sees it: the rule list, the variables and the
    /// configuration.
    /// </summary>
    public class ControllerViewModel
    {
        private readonly Controller controller;

        public ControllerViewModel(Controller controller)
        {
            this.controller = controller;
            Rules = new ObservableCollection<RuleListRuleViewModel>(controller.Rules.Select(rule => new RuleListRuleViewModel(rule, this)));
            Variables = new ObservableCollection<VariableViewModel>(((App)Application.Current).Variables.Variables
                .Concat(controller.Variables.Select(variable => new VariableViewModel(variable))));
        }

        public ObservableCollection<RuleListRuleViewModel> Rules { get; }

        /// <summary>
        /// The built-in variables and the user's.
        /// </summary>
        public ObservableCollection<VariableViewModel> Variables { get; }

        public bool RulesRunning
        {
            get { return controller.Rules.Any(rule => rule.Enabled && rule.Running); }
        }

        public ControllerState ControllerState
        {
            get { return controller.ControllerState; }
        }

        public VariableViewModel VariableByGuid(Guid id)
        {
            return Variables.FirstOrDefault(variable => variable.Variable != null && variable.Variable.Id == id);
        }

        public void AddRule(Rule rule)
        {
            rule.SetController(controller);
            controller.Rules.Add(rule);
            Rules.Add(new RuleListRuleViewModel(rule, this));
            if (rule.Enabled)
            {
                rule.Start();
            }
            SaveConfiguration();
        }

        public void ApplyChangesToRule(RuleViewModel ruleViewModel)
        {
            Rules.First(item => item.Rule == ruleViewModel.Rule).ApplyChangesToRule();
            SaveConfiguration();
        }

        public void SaveConfiguration()
        {
            controller.SaveConfiguration();
        }

        public void ExportConfiguration(string fileName)
        {
            controller.ExportConfiguration(fileName);
        }

        public void ImportConfiguration(string fileName, out int rulesImported, out int variablesImported)
        {
            controller.ImportConfiguration(fileName, out rulesImported, out variablesImported);
            foreach (var rule in controller.Rules.Skip(Rules.Count))
            {
                Rules.Add(new RuleListRuleViewModel(rule, this));
            }
            foreach (var variable in controller.Variables.Skip(controller.Variables.Count - variablesImported))
            {
                Variables.Add(new VariableViewModel(variable));
            }
        }
    }
}
