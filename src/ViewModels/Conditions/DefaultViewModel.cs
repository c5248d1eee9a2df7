/*
 * Condition editor with no fields of its own, usable for any BaseCondition through the base class.
 */
using FileJugglerCore.Conditions;

namespace FileJuggler.ViewModels.Conditions
{
public class DefaultViewModel : ConditionViewModel
{
    public DefaultViewModel(BaseCondition condition, BaseConditionViewModel parentConditionSwitcherViewModel)
        : base(condition, parentConditionSwitcherViewModel)
    {
    }
}
}
