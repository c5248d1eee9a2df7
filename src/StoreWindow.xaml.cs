using FileJuggler.Usage;
using System.Windows;

namespace FileJuggler
{
	/// <summary>
	/// Interaction logic for StoreWindow.xaml
	/// </summary>
	public partial class StoreWindow : Window
	{
		/// <summary>
		/// Opens an empty centred window; the XAML declares no content yet.
		/// </summary>
		public StoreWindow()
		{
			InitializeComponent();
		}
	}
}
