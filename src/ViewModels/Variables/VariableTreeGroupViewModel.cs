namespace FileJuggler.ViewModels.Variables
{
    /// <summary>
    /// A group of variables, these groups are organized by variable name
    /// </summary>
    public class VariableTreeGroupViewModel : TreeViewItemViewModel
    {
        public string Title { get; private set; }

        /// <summary>
        /// A group node is always a root, so no parent is passed to the base.
        /// </summary>
        public VariableTreeGroupViewModel(string title)
            : base(null)
        {
            this.Title = title;
        }
    }
}
