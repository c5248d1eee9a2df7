/*
 * Wraps a ConditionListAny, keeping a typed reference beside the base condition field; all
 * behavior comes from ConditionViewModel.
 */
using FileJugglerCore.Conditions;

namespace FileJuggler.ViewModels.Conditions
{
class ConditionListAnyViewModel : ConditionViewModel
{
    ConditionListAny conditionListAny;

    public ConditionListAnyViewModel(ConditionListAny condition, BaseConditionViewModel parentConditionSwitcherViewModel)
        : base(condition, parentConditionSwitcherViewModel)
    {
        conditionListAny = condition;
    }
}
}
