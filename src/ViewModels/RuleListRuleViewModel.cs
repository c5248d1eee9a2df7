/*
 * Wraps a Rule for the rule list and exposes its Enabled and Description for binding. Turning a
 * rule on or off starts or stops it and saves the configuration through the ControllerViewModel.
 */
using System.ComponentModel;
using FileJugglerCore;

namespace FileJuggler.ViewModels
{
    public class RuleListRuleViewModel:INotifyPropertyChanged
    {
        public RuleListRuleViewModel(Rule rule, ControllerViewModel controllerViewModel)
        {
            this.rule = rule;
            this.controllerViewModel = controllerViewModel;
        }

        public Rule Rule => rule;

        public bool Enabled
        {
            get { return rule.Enabled; }
            set
            {
                // Only a real change acts: it stores the flag, starts or stops the rule, notifies
                // bindings, then saves, so setting the current value again does nothing.
                if (rule.Enabled != value)
                {
                    rule.Enabled = value;
                    if (value) rule.Start(); else rule.Stop();
                    OnPropertyChanged("Enabled");
                    controllerViewModel.SaveConfiguration();
                }
            }
        }

        public string Description
        {
            get { return rule.Description; }
            set
            {
                // Unlike Enabled, a new description is not saved here.
                rule.Description = value;
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Raises notifications for both properties so the list rereads them after the rule has
        /// been changed elsewhere.
        /// </summary>
        public void ApplyChangesToRule()
        {
            OnPropertyChanged("Description");
            OnPropertyChanged("Enabled");
        }

        public event PropertyChangedEventHandler PropertyChanged;


        private readonly Rule rule;
        private readonly ControllerViewModel controllerViewModel;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
