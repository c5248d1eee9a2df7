/*
 * Base for tree nodes bound to a tree view. Each node keeps its parent and an observable list of
 * children and raises change notifications for its expanded and selected state, and expanding a
 * node also expands every ancestor.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace FileJuggler.ViewModels
{
    public class TreeViewItemViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private readonly ObservableCollection<TreeViewItemViewModel> children;
        private readonly TreeViewItemViewModel parent;

        private bool isExpanded;
        private bool isSelected;

        /// <summary>
        /// Only subclasses can create nodes; a null parent makes the node a root.
        /// </summary>
        protected TreeViewItemViewModel(TreeViewItemViewModel parent)
        {
            this.parent = parent;
            children = new ObservableCollection<TreeViewItemViewModel>();
        }

        /// <summary>
        /// Children are not linked to this node here; a child learns its parent only through its
        /// own constructor.
        /// </summary>
        public ObservableCollection<TreeViewItemViewModel> Children
        {
            get { return children; }
        }

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                if (value != isExpanded)
                {
                    isExpanded = value;
                    OnPropertyChanged("IsExpanded");
                }

                // Runs even when the value did not change, so setting true again still walks up;
                // collapsing never touches the parent.
                if (isExpanded && parent != null)
                {
                    parent.IsExpanded = true;
                }
            }
        }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (value != isSelected)
                {
                    isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        public TreeViewItemViewModel Parent
        {
            get { return parent; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
