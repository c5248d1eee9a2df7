namespace FileJuggler.ViewModels.Actions
{
    using FileJugglerCore.Actions;

    /// <summary>
    /// Editor for actions with no options of their own; the action is not kept.
    /// </summary>
    public class DefaultViewModel : ActionViewModel
    {

        public DefaultViewModel(Action condition, ActionSwitcherViewModel parentActionSwitcherViewModel)
            : base(parentActionSwitcherViewModel)
        {
        }
    }
}
