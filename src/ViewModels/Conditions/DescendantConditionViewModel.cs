/*
 * This is the base for type-specific condition editors. On every property change, it first calls
 * the node's ConditionChanged, so the tree node re-raises ConditionViewModel and, for child nodes,
 * the parent re-syncs its list. Only then does it raise its own event.
 */
namespace FileJuggler.ViewModels.Conditions
{
    using FileJugglerCore.Conditions;

    public abstract class DescendantConditionViewModel : BaseViewModel
    {
        protected BaseCondition condition;
        protected BaseConditionViewModel parentViewModel;

        public DescendantConditionViewModel(BaseCondition condition, BaseConditionViewModel parentViewModel)
        {
            this.condition = condition;
            this.parentViewModel = parentViewModel;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            this.parentViewModel.ConditionChanged();
            base.OnPropertyChanged(propertyName);
        }
    }
}
