/*
 * Wraps a ChangeExtension action so the view can edit its target extension, normalizing each
 * entered value before storing it on the action.
 */
namespace FileJuggler.ViewModels.Actions
{
    using FileJugglerCore.Actions;

    public class ChangeExtensionViewModel : ActionViewModel
    {
        private readonly ChangeExtension changeExtension;
        private ActionSwitcherViewModel parentActionSwitcherViewModel;

        public ChangeExtensionViewModel(ChangeExtension changeExtension, ActionSwitcherViewModel parentActionSwitcherViewModel)
            : base(parentActionSwitcherViewModel)
        {
            this.changeExtension = changeExtension;
            this.parentActionSwitcherViewModel = parentActionSwitcherViewModel;
        }

        public string Extension
        {
            get { return changeExtension.Extension; }
            set
            {
                // Whitespace is trimmed before the leading dots are stripped, so " .txt " and
                // "..txt" are both stored as "txt" and the stored value never starts with a dot.
                changeExtension.Extension = value.Trim().TrimStart('.');
                OnPropertyChanged("Extension");
            }
        }
    }
}
