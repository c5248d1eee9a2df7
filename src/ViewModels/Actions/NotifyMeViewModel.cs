using FileJugglerCore.Actions;

namespace FileJuggler.ViewModels.Actions
{
    public class NotifyMeViewModel : ActionViewModel
    {
        private FileJugglerCore.Actions.NotifyMe notifyMe;

        /// <summary>
        /// Stores the action only; no properties are exposed for editing.
        /// </summary>
        public NotifyMeViewModel(NotifyMe notifyMe, ActionSwitcherViewModel parentActionSwitcherViewModel) : base(
            parentActionSwitcherViewModel)
        {
            this.notifyMe = notifyMe;
        }
    }
}
