using System.Diagnostics;
using System.Windows;

namespace FileJuggler
{
	/// <summary>
	/// A window to show in the trial version of File Juggler, when it is shown when File Juggler closes.
	/// </summary>
	public partial class TrialWindow
	{
		private readonly LicenseHelper license = ((App) Application.Current).License;
		private RegistrationWindow registrationWindow;

		/// <summary>
		/// Initializes a new instance of the <see cref="TrialWindow" /> class.
		/// </summary>
		public TrialWindow()
		{
			InitializeComponent();
			UpdateRegistrationInfo();
		}

		private void UpdateRegistrationInfo()
		{
			if (license.IsLicensed)
			{
				Title = "File Juggler is registered";
				mainText.Content = "Thank you for registering File Juggler!";
			}
			else
			{
				Title = "File Juggler trial - day " + (license.CurrentTrialDays) + " of trial period";
				// The 30-day figure is fixed text and is not read from the license.
				mainText.Content = "Thank you for trying out File Juggler.\r\n\r\nThis is an unregistered trial version of File Juggler.\r\n\r\nFile Juggler is free to try for 30 days, but you must buy a license for\r\ncontinued use.";
			}
		}

		private void BuyButtonClick(object sender, RoutedEventArgs e)
		{
			Process.Start("https://www.product-site.example/buy");
			Close();
		}

		private void OkButtonClick(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void RegisterButtonClick(object sender, RoutedEventArgs e)
		{
			// Reuses an open registration window instead of creating a second one.
			if (registrationWindow == null)
			{
				registrationWindow = new RegistrationWindow();
				registrationWindow.Owner = this;
				// When the dialog closes, the reference is dropped so the next click builds a new
				// window, and the text is refreshed in case registration succeeded.
				registrationWindow.Closing += (c, o) =>
				{
					registrationWindow = null;
					UpdateRegistrationInfo();
				};
			}
			registrationWindow.ShowDialog();
		}
	}
}
