/*
 * Wraps a ConditionListAll, keeping a typed reference beside the base condition field; all
 * behavior comes from ConditionViewModel.
 */
using FileJugglerCore.Conditions;

namespace FileJuggler.ViewModels.Conditions
{
class ConditionListAllViewModel : ConditionViewModel
{
    ConditionListAll conditionListAll;

    public ConditionListAllViewModel(ConditionListAll condition, BaseConditionViewModel parentConditionSwitcherViewModel)
        : base(condition, parentConditionSwitcherViewModel)
    {
        conditionListAll = condition;
    }
}
}
