/*
 * Wraps a NotifyMe action for the view; it keeps the action but exposes no settings beyond those
 * of the DescendantActionViewModel base.
 */
using FileJugglerCore.Actions;

namespace FileJuggler.ViewModels.Actions
{
    public class NotifyMeViewModel : DescendantActionViewModel
    {
        private FileJugglerCore.Actions.NotifyMe notifyMe;

        public NotifyMeViewModel(NotifyMe notifyMe, BaseActionViewModel parentActionSwitcherViewModel) : base(
            notifyMe, parentActionSwitcherViewModel)
        {
            this.notifyMe = notifyMe;
        }
    }
}
