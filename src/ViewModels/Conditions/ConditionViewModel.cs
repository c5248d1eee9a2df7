/*
 * Base for condition editors: it holds the condition model and its parent switcher, and reaches
 * the rule's shared variable list through that parent. It reports every property change to the
 * parent before raising it.
 */
using System.Collections.ObjectModel;
using FileJuggler.ViewModels.Variables;
using FileJugglerCore.Conditions;

namespace FileJuggler.ViewModels.Conditions
{
public abstract class ConditionViewModel : BaseViewModel
{
    protected BaseCondition condition;

    protected BaseConditionViewModel parentConditionSwitcherViewModel;

    public ConditionViewModel(BaseCondition condition, BaseConditionViewModel parentConditionSwitcherViewModel)
    {
        this.condition = condition;
        this.parentConditionSwitcherViewModel = parentConditionSwitcherViewModel;
    }

    public ObservableCollection<VariableViewModel> Variables
    {
        get
        {
            return parentConditionSwitcherViewModel.OwnerRule.ControllerViewModel.Variables;
        }
    }

    protected override void OnPropertyChanged(string propertyName)
    {
        // Runs before the base notification, so the parent learns of each change first.
        parentConditionSwitcherViewModel.ConditionChanged();

        base.OnPropertyChanged(propertyName);
    }
}
}
