namespace FileJuggler.ViewModels.Actions
{
    using FileJugglerCore.Actions;

    /// <summary>
    /// Base for the editor of one action kind; it forwards every change it reports to the parent
    /// action view model.
    /// </summary>
    public abstract class DescendantActionViewModel : BaseViewModel
    {
        protected BaseAction Action;
        protected BaseActionViewModel ParentViewModel;

        public DescendantActionViewModel(BaseAction action, BaseActionViewModel parentViewModel)
        {
            Action = action;
            ParentViewModel = parentViewModel;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName, true);
        }

        /// <summary>
        /// With setModified false the parent is not told, so a change of the view alone does not
        /// mark the rule as modified.
        /// </summary>
        protected void OnPropertyChanged(string propertyName, bool setModified)
        {
            // The parent is told before this object's own listeners run.
            if (setModified)
                ParentViewModel.DescendantChanged();
            base.OnPropertyChanged(propertyName);
        }
    }
}
