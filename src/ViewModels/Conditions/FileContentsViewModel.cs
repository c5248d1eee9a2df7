/*
 * Binds a FileContents condition to its editor: expression type and text are read from and written
 * straight to the condition, and each write raises a change notification. Five date-part variables
 * are offered for selection. UpdateVariablesCommand then replaces whatever variables this
 * condition contributed to the owning rule with fresh instances for the chosen parts. It also
 * fills in related parts, so a full date and its separate day, month and four-digit year are added
 * together.
 */
using System.Collections.Generic;
using System.Windows.Input;
using FileJugglerCore.Conditions;
using System.Collections.ObjectModel;
using FileJugglerCore.Variables;
using FileJugglerCore.Variables.FileContentsVariables;

namespace FileJuggler.ViewModels.Conditions
{
    public class FileContentsViewModel : DescendantConditionViewModel
    {
        FileContents fileContents;

        public FileContentsViewModel(BaseCondition condition, BaseConditionViewModel parentViewModel)
            : base(condition, parentViewModel)
        {
            UpdateVariablesCommand = new RelayCommand(UpdateVariables) { IsEnabled = true };

            // Throws InvalidCastException when the condition is not a FileContents.
            fileContents = (FileContents)condition;

            // These instances only populate the selection list. UpdateVariables adds new instances
            // instead of these, and the month-name variable is not offered because it comes with
            // month.
            Variables = new ObservableCollection<VariableViewModel>()
            {
                new VariableViewModel(new FileContentsDateVariable()),
                new VariableViewModel(new FileContentsDayVariable()),
                new VariableViewModel(new FileContentsMonthVariable()),
                new VariableViewModel(new FileContentsYearFourVariable()),
                new VariableViewModel(new FileContentsYearTwoVariable()),
            };
        }

        public IEnumerable<EnumValueDescription> ExpressionTypeList
        {
            get
            {
                return EnumHelper.GetAllValuesAndDescription<FileContentSearchExpressionType>();
            }
        }

        public FileContentSearchExpressionType ExpressionType
        {
            get
            {
                return fileContents.ExpressionType;
            }
            set
            {
                fileContents.ExpressionType = value;
                this.OnPropertyChanged("ExpressionType");
            }
        }

        public string Expression
        {
            get
            {
                return fileContents.Expression;
            }
            set
            {
                fileContents.Expression = value;
                this.OnPropertyChanged("Expression");
            }
        }

        public ObservableCollection<VariableViewModel> Variables { get; private set; }
        public ICommand UpdateVariablesCommand { get; private set; }

        /// <summary>
        /// Expects an enumerable of VariableViewModel, since every item is cast; a null argument or
        /// any other item type throws. Removing this condition's variables first keeps repeated
        /// runs from piling up duplicates. Types are matched exactly, so subclasses are ignored,
        /// and a type listed twice is added twice.
        /// </summary>
        void UpdateVariables(object variables)
        {
            parentViewModel.OwnerRule.RemoveVariables(fileContents);

            bool foundDay = false;
            bool foundMonth = false;
            bool foundYearFour = false;
            bool foundDate = false;

            foreach (VariableViewModel variable in (System.Collections.IEnumerable)variables)
            {
                if (variable.Variable.GetType() == typeof(FileContentsDateVariable))
                {
                    foundDate = true;
                    AddVariable(new FileContentsDateVariable());
                }
                if (variable.Variable.GetType() == typeof(FileContentsDayVariable))
                {
                    foundDay = true;
                    AddVariable(new FileContentsDayVariable());
                }
                if (variable.Variable.GetType() == typeof(FileContentsMonthVariable))
                {
                    foundMonth = true;
                    AddVariable(new FileContentsMonthVariable());
                    AddVariable(new FileContentsMonthNameVariable());
                }
                if (variable.Variable.GetType() == typeof(FileContentsYearFourVariable))
                {
                    foundYearFour = true;
                    AddVariable(new FileContentsYearFourVariable());
                }
                if (variable.Variable.GetType() == typeof(FileContentsYearTwoVariable))
                {
                    AddVariable(new FileContentsYearTwoVariable());
                }
            }

            // Day, month and four-digit year together imply a full date. For example, choosing
            // those three adds date too; the two-digit year does not count.
            if (!foundDate && foundDay && foundMonth && foundYearFour)
            {
                AddVariable(new FileContentsDateVariable());
            }

            // A chosen date pulls in any missing parts; for example, date alone yields date, day,
            // month, month name and four-digit year.
            if (foundDate)
            {
                if (!foundDay) AddVariable(new FileContentsDayVariable());
                if (!foundMonth)
                {
                    AddVariable(new FileContentsMonthVariable());
                    AddVariable(new FileContentsMonthNameVariable());
                }
                if (!foundYearFour) AddVariable(new FileContentsYearFourVariable());
            }
        }

        /// <summary>
        /// Each variable is tagged with this condition as its source, the same object passed to
        /// RemoveVariables above.
        /// </summary>
        void AddVariable(VariableInstance variable)
        {
            parentViewModel.OwnerRule.AddVariable(new VariableViewModel(variable, fileContents));
        }
    }
}
