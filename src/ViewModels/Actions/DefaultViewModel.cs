/*
 * Provides a view model for actions with no settings of their own, relying entirely on
 * DescendantActionViewModel; Extract reuses it unchanged.
 */
namespace FileJuggler.ViewModels.Actions
{
    using FileJugglerCore.Actions;

    public class DefaultViewModel : DescendantActionViewModel
    {

        /// <summary>
        /// Passes the action and parent straight to the base and keeps no state.
        /// </summary>
        public DefaultViewModel(BaseAction action, BaseActionViewModel parentActionSwitcherViewModel)
            : base(action, parentActionSwitcherViewModel)
        {
        }
    }

    /// <summary>
    /// An extraction has no settings.
    /// </summary>
    public class ExtractViewModel : DefaultViewModel
    {
        public ExtractViewModel(Extract action, BaseActionViewModel parentViewModel)
            : base(action, parentViewModel)
        {
        }
    }
}
