/*
 * Wraps an IgnoreFileAction for display under a parent action view model, handing both to the
 * descendant base class.
 */
using FileJugglerCore.Actions;


namespace FileJuggler.ViewModels.Actions
{
    public class IgnoreFileActionViewModel : DescendantActionViewModel
    {
        /// <summary>
        /// Keeps the action as its concrete type, separately from the base-class copy.
        /// </summary>
        IgnoreFileAction ignoreFileAction;
    
        public IgnoreFileActionViewModel(IgnoreFileAction ignoreFileAction, BaseActionViewModel parentViewModel)
            : base(ignoreFileAction, parentViewModel)
        {
            this.ignoreFileAction = ignoreFileAction;
        }
    }
}
