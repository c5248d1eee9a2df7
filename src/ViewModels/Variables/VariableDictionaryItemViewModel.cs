/*
 * Wraps one find-and-return pair of a dictionary variable so each field can be edited with change
 * notification.
 */
using FileJugglerCore.Variables.CustomDateAndTime;
using FileJugglerCore.Variables.FileContents;

namespace FileJuggler.ViewModels.Variables
{
    public class VariableDictionaryItemViewModel : BaseViewModel
    {
        private VariableDictionaryItem dictionaryItem;

        /// <summary>
        /// Creates a fresh item; it joins a variable's list only when the dictionary view model
        /// sees it added to its collection.
        /// </summary>
        public VariableDictionaryItemViewModel()
        {
            dictionaryItem = new VariableDictionaryItem();
        }

        public VariableDictionaryItemViewModel(VariableDictionaryItem dictionaryItem)
        {
            this.dictionaryItem = dictionaryItem;
        }

        public string Find
        {
            get { return dictionaryItem.Find; }
            set
            {
                dictionaryItem.Find = value;
                OnPropertyChanged("Find");
            }
        }

        public string Return
        {
            get { return dictionaryItem.Return; }
            set
            {
                dictionaryItem.Return = value;
                OnPropertyChanged("Return");
            }
        }

        /// <summary>
        /// Returns the wrapped instance itself, whose identity the dictionary view model relies on
        /// to find it in the variable's list.
        /// </summary>
        public VariableDictionaryItem GetDictionaryItem()
        {
            return dictionaryItem;
        }
    }
}
