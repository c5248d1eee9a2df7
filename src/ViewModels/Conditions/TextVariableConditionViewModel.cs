using System.Collections.Generic;
using FileJugglerCore.Conditions;

namespace FileJuggler.ViewModels.Conditions
{
    /// <summary>
    /// Compares the value of a variable, e.g. the file name, with a text.
    /// </summary>
    public class TextVariableConditionViewModel : ConditionViewModel
    {
        private readonly TextVariableCondition textVariableCondition;

        public TextVariableConditionViewModel(TextVariableCondition condition, BaseConditionViewModel parentViewModel)
            : base(condition, parentViewModel)
        {
            textVariableCondition = condition;
        }

        public VariableViewModel Variable
        {
            get { return parentConditionSwitcherViewModel.OwnerRule.ControllerViewModel.VariableByGuid(textVariableCondition.VariableId); }
            set
            {
                textVariableCondition.VariableId = value.Variable.Id;
                OnPropertyChanged("Variable");
            }
        }

        public IEnumerable<EnumValueDescription> ExpressionTypeList
        {
            get { return EnumHelper.GetAllValuesAndDescription<TextSearchExpressionType>(); }
        }

        public TextSearchExpressionType ExpressionType
        {
            get { return textVariableCondition.ExpressionType; }
            set
            {
                textVariableCondition.ExpressionType = value;
                OnPropertyChanged("ExpressionType");
            }
        }

        public string SearchText
        {
            get { return textVariableCondition.SearchText; }
            set
            {
                textVariableCondition.SearchText = value;
                OnPropertyChanged("SearchText");
            }
        }
    }
}
