/*
 * A selectable rule entry: each time IsSelected is set, it raises SelectedChanged and then the
 * binding notification.
 */
using System;

namespace FileJuggler.ViewModels
{
    public class FilterRuleViewModel : BaseViewModel
    {
        public event EventHandler SelectedChanged;
        private bool isSelected;

        public string Description { get; set; }
        public Guid RuleId { get; set; }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // There is no equality check, so setting the same value still raises both
                // notifications.
                isSelected = value;
                SelectedChanged?.Invoke(this, System.EventArgs.Empty);
                OnPropertyChanged("IsSelected");
            }

        }
    }
}
