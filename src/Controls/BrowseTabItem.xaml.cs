using System.Windows.Controls;

namespace FileJuggler.Controls
{
    public partial class BrowseTabItem : TabItem
    {
        /// <summary>
        /// Layout only; the rows are declared in XAML.
        /// </summary>
        public BrowseTabItem()
        {
            InitializeComponent();
        }
    }
}
