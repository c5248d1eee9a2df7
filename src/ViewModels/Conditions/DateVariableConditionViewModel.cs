/*
 * Edits a DateVariableCondition for binding: each setter writes straight into the model and raises
 * a change, which the base class also forwards to the parent switcher. The interval choice decides
 * which input is shown. A specific date shows a date picker, and any other interval shows a number
 * box, so the two visibilities are always opposite.
 */
using System.Collections.Generic;
using System.Windows;
using FileJuggler.ViewModels.Actions;
using FileJugglerCore.Actions;
using FileJugglerCore.Conditions;
using FileJugglerCore.Variables;

namespace FileJuggler.ViewModels.Conditions
{
    public class DateVariableConditionViewModel : ConditionViewModel
    {
        private DateVariableCondition dateVariableCondition;

        public DateVariableConditionViewModel(DateVariableCondition condition, ConditionSwitcherViewModel parentConditionSwitcherViewModel)
            : base(condition, parentConditionSwitcherViewModel)
        {
            dateVariableCondition = condition;
        }

        /// <summary>
        /// Items for the interval combo box, rebuilt from the DateInterval enum on each get.
        /// </summary>
        public IEnumerable<EnumValueDescription> FileDateIntervalList
        {
            get
            {
                return EnumHelper.GetAllValuesAndDescription<DateInterval>();
            }
        }

        public DateInterval FileDateInterval
        {
            get
            {
                return dateVariableCondition.DateInterval;
            }
            set
            {
                dateVariableCondition.DateInterval = value;
                // The two visibility properties derive from the interval, so they are raised here;
                // without this a bound view would keep showing the old input. Each call also
                // triggers the parent's ConditionChanged, so one set notifies the parent three
                // times.
                OnPropertyChanged("FileDateInterval");
                OnPropertyChanged("TextBoxVisibility");
                OnPropertyChanged("DatePickerVisibility");
            }
        }

        public IEnumerable<EnumValueDescription> ComparisonList
        {
            get
            {
                return EnumHelper.GetAllValuesAndDescription<Comparison>();
            }
        }

        public Comparison Comparison
        {
            get
            {
                return dateVariableCondition.Comparison;
            }
            set
            {
                dateVariableCondition.Comparison = value;
                OnPropertyChanged("Comparison");
            }
        }

        public int Number
        {
            get
            {
                return dateVariableCondition.Number;
            }
            set
            {
                dateVariableCondition.Number = value;
                OnPropertyChanged("Number");
            }
        }

        public System.DateTime Date
        {
            get
            {
                return dateVariableCondition.Date;
            }
            set
            {
                dateVariableCondition.Date = value;
                OnPropertyChanged("Date");
            }
        }

        /// <summary>
        /// Collapsed only for SpecificDate; for any other interval the text box shows.
        /// </summary>
        public Visibility TextBoxVisibility
        {
            get
            {
                if (FileDateInterval == DateInterval.SpecificDate)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Mirror of TextBoxVisibility: SpecificDate gives Visible here and Collapsed there.
        /// </summary>
        public Visibility DatePickerVisibility
        {
            get
            {
                if (FileDateInterval == DateInterval.SpecificDate)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }
    }
}
