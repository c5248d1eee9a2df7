/*
 * An editor for actions with no settings; it only passes its arguments to the base.
 */
using FileJugglerCore.Actions;

namespace FileJuggler.ViewModels.Actions
{
    public class DummyActionViewModel : DescendantActionViewModel
    {
        public DummyActionViewModel(BaseAction action, BaseActionViewModel parentViewModel)
            : base(action, parentViewModel)
        {
        }
    }
}
