namespace FileJuggler.ViewModels.Actions
{
    using FileJugglerCore.Actions;

    /// <summary>
    /// Base for the editor of one action kind; it forwards every change it reports to the parent
    /// action view model.
    /// </summary>
    public abstract class DescendantActionViewModel : BaseViewModel
    {
        protected BaseAction SendTo;
        protected BaseActionViewModel ParentViewModel;

        public DescendantActionViewModel(BaseAction sendTo, BaseActionViewModel parentViewModel)
        {
            SendTo = sendTo;
            ParentViewModel = parentViewModel;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            // The parent is told before this object's own listeners run.
            ParentViewModel.DescendantChanged();
            base.OnPropertyChanged(propertyName);
        }
    }
}
