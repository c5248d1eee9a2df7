/*
 * Keeps an observable list of dictionary entry view models in step with the variable's own
 * dictionary list. Each entry view model wraps the same item object the variable holds, so edits
 * to an entry's Find or Return reach the variable directly and only need a Dictionary
 * notification. Adding, removing or replacing entries in the collection is mirrored into the
 * variable's list by DictionaryOnCollectionChanged.
 */
using System.Collections.ObjectModel;
using FileJugglerCore.Variables.FileContents;
using FileJugglerCore.Variables.CustomDateAndTime;
using System.ComponentModel;
using System.Collections.Specialized;

namespace FileJuggler.ViewModels.Variables
{
    public class FileContentsDictionaryVariableViewModel : FileContentsVariableBaseViewModel
    {
        private readonly FileContentsDictionaryVariable variable;

        public FileContentsDictionaryVariableViewModel(FileContentsDictionaryVariable variable)
        : base(variable)
        {
            this.variable = variable;
            Dictionary = new ObservableCollection<VariableDictionaryItemViewModel>();
            foreach (var item in variable.Dictionary)
            {
                var d = new VariableDictionaryItemViewModel(item);
                // Subscribed per item so that editing a single entry still raises Dictionary on
                // this view model.
                d.PropertyChanged += DictionaryItemPropertyChanged;
                Dictionary.Add(d);
            }

            // Attached after the initial fill, so loading the existing items is not copied back
            // into the variable's list.
            Dictionary.CollectionChanged += DictionaryOnCollectionChanged;
        }

        private void DictionaryItemPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            OnPropertyChanged("Dictionary");
        }

        void DictionaryOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var item in notifyCollectionChangedEventArgs.NewItems)
                {
                    var d = (VariableDictionaryItemViewModel)item;
                    d.PropertyChanged += DictionaryItemPropertyChanged;
                    // The same item instance goes into the variable's list, not a copy, which is
                    // what lets Remove and IndexOf below find it.
                    variable.Dictionary.Add(d.GetDictionaryItem());
                }
            }
            else if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var item in notifyCollectionChangedEventArgs.OldItems)
                {
                    variable.Dictionary.Remove(((VariableDictionaryItemViewModel)item).GetDictionaryItem());
                }
            }
            else if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Replace)
            {
                for (int i = 0; i < notifyCollectionChangedEventArgs.OldItems.Count; i++)
                {
                    var old = (VariableDictionaryItemViewModel)notifyCollectionChangedEventArgs.OldItems[i];
                    var @new = (VariableDictionaryItemViewModel)notifyCollectionChangedEventArgs.NewItems[i];
                    // Taken before the removal so the new item lands in the old one's position:
                    // replacing the entry at position 2 removes it and inserts the new item back
                    // at 2.
                    var index = variable.Dictionary.IndexOf(old.GetDictionaryItem());
                    variable.Dictionary.Remove(old.GetDictionaryItem());
                    @new.PropertyChanged += DictionaryItemPropertyChanged;
                    variable.Dictionary.Insert(index, @new.GetDictionaryItem());
                }
            }
            else
            {
                // Reset, Move and other changes rebuild the list from the collection. An item kept
                // across a rebuild loses its handler first, so it keeps only one.
                variable.Dictionary.Clear();
                foreach (var item in Dictionary)
                {
                    item.PropertyChanged -= DictionaryItemPropertyChanged;
                    item.PropertyChanged += DictionaryItemPropertyChanged;
                    variable.Dictionary.Add(item.GetDictionaryItem());
                }
            }
            // Raised for every kind of collection change, after the variable's list has been
            // updated.
            OnPropertyChanged("Dictionary");
        }

        public ObservableCollection<VariableDictionaryItemViewModel> Dictionary { get; set; }
    }
}
