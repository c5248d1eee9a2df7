/*
 * Edits a FileDate condition's interval, comparison and number, writing each change through to the
 * condition and raising a change notification. It also supplies option lists for the interval and
 * comparison enums. The three subclasses add no behaviour. They give each date condition type a
 * view model named after it, which is how AppConfig finds view models, along with a constructor
 * typed to that condition.
 */
using System;
using System.Collections.Generic;
using FileJugglerCore.Conditions;

namespace FileJuggler.ViewModels.Conditions
{
    public class FileDateModifiedViewModel : FileDateViewModel
    {
        public FileDateModifiedViewModel(FileDateModified condition, BaseConditionViewModel parentViewModel)
            : base(condition, parentViewModel)
        { }
    }

    public class FileDateCreatedViewModel : FileDateViewModel
    {
        public FileDateCreatedViewModel(FileDateCreated condition, BaseConditionViewModel parentViewModel)
            : base(condition, parentViewModel)
        { }
    }

    public class FileDateAccessedViewModel : FileDateViewModel
    {
        public FileDateAccessedViewModel(FileDateAccessed condition, BaseConditionViewModel parentViewModel)
            : base(condition, parentViewModel)
        { }
    }

    /// <summary>
    /// Holds the condition as a FileDate, so all three subclasses share the same properties.
    /// </summary>
    public class FileDateViewModel : DescendantConditionViewModel
    {
        FileDate fileDate;

        public FileDateViewModel(FileDate condition, BaseConditionViewModel parentViewModel)
            : base(condition, parentViewModel)
        {
            fileDate = condition;
        }

        /// <summary>
        /// Rebuilt from EnumHelper on every read rather than cached.
        /// </summary>
        public IEnumerable<EnumValueDescription> FileDateIntervalList
        {
            get
            {
                return EnumHelper.GetAllValuesAndDescription<FileDateInterval>();
            }
        }

        public FileDateInterval FileDateInterval
        {
            get
            {
                return fileDate.FileDateInterval;
            }
            set
            {
                fileDate.FileDateInterval = value;
                this.OnPropertyChanged("FileDateInterval");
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
                return fileDate.Comparison;
            }
            set
            {
                fileDate.Comparison = value;
                this.OnPropertyChanged("Comparison");
            }
        }

        /// <summary>
        /// There is no range check here; zero and negative values reach the condition as given.
        /// </summary>
        public int Number
        {
            get
            {
                return fileDate.Number;
            }
            set
            {
                fileDate.Number = value;
                this.OnPropertyChanged("Number");
            }
        }
    }
}
