/*
 * Builds a condition entry from a variable's view model, taking type, name, group and order from
 * it.
 */
using FileJugglerCore.Variables;

namespace FileJuggler.ViewModels
{
    public class RegisteredVariableConditionViewModel: RegisteredClassViewModel
    {
        public Variables.VariableViewModel VariableViewModel { get; private set; }
        public bool Primary { get { return VariableViewModel.Primary; } }

        public RegisteredVariableConditionViewModel(Variables.VariableViewModel variableViewModel)
            : base(variableViewModel.ConditionType, variableViewModel.Name, variableViewModel.GroupOrder, variableViewModel.Group, variableViewModel.Order)
        {
            VariableViewModel = variableViewModel;

            // Secondary variables move to the "Other variable" group with Order int.MaxValue - 1,
            // one below the Order of the OtherVariableConditionViewModel entry.
            if (!Primary)
            {
                Group = "Other variable";
                GroupOrder = int.MaxValue;
                Order = int.MaxValue - 1;
            }

            // Text variables are listed by their title instead of their name.
            if (variableViewModel.Type == VariableType.Text)
                Name = VariableViewModel.Title;
        }
    }
}
