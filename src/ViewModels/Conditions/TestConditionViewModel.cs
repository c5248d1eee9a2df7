/*
 * This edits a TestCondition's Result flag. Setting it writes to the condition, then raises
 * change, which first notifies the owning tree node through the base class.
 */
using FileJugglerCore.Conditions;
namespace FileJuggler.ViewModels.Conditions
{
    class TestConditionViewModel : DescendantConditionViewModel
    {
        private TestCondition testCondition;

        public bool Result
        {
            get { return this.testCondition.Result; }
            set
            {
                this.testCondition.Result = value;
                OnPropertyChanged("Result");
            }
        }

        public TestConditionViewModel(TestCondition condition, BaseConditionViewModel parentViewModel)
            : base(condition, parentViewModel)
        {
            this.testCondition = condition;
        }
    }
}
