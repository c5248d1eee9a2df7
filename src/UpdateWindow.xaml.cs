/*
 * Shows the latest build number from the controller's update state. It offers buttons that open
 * the download page or the what's-new page, or that mark the build as not ignored or ignored and
 * then close the window.
 */
using System.Diagnostics;
using System.Windows;
using FileJuggler.Updates;

namespace FileJuggler
{
	/// <summary>
	/// A window to shows that an update is available to download
	/// </summary>
	public partial class UpdateWindow
	{
		/// <summary>
		/// Read once in the constructor, so both ignore buttons act on the build shown in the
		/// label.
		/// </summary>
		private readonly string build;

		public UpdateWindow()
		{
			InitializeComponent();
			build = ((App)Application.Current).Controller.ControllerState.Updates.LatestBuild;
			InfoLabel.Content = "New version of File Juggler available: " + UpdateChecker.GetFriendlyVersion(build);
		}

		private void DownloadButtonClick(object sender, RoutedEventArgs e)
		{
			Process.Start("https://www.product-site.example");
		}

		private void WhatsNewButtonClick(object sender, RoutedEventArgs e)
		{
			Process.Start("https://www.product-site.example/new");
		}

		private void RemindLaterbuttonClick(object sender, RoutedEventArgs e)
		{
			((App)Application.Current).Controller.ControllerState.Updates.UnIgnoreBuild(build);
			Close();
		}

		private void DontShowAgainButtonClick(object sender, RoutedEventArgs e)
		{
			((App)Application.Current).Controller.ControllerState.Updates.IgnoreBuild(build);
			Close();
		}
	}
}
