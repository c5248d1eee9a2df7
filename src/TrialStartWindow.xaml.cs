/*
 * Asks for consent to anonymous usage statistics and crash reports, in a trial layout or a
 * feedback layout chosen by isTrial. Each closing button first stores the consent choices through
 * UsageStats and then closes the window; the buy button also opens a web page.
 */
using FileJuggler.Usage;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace FileJuggler
{
	/// <summary>
	/// Interaction logic for TrialStart.xaml
	/// </summary>
	public partial class TrialStartWindow : Window
	{
		public Visibility TrialItemsVisibility { get; set; }
		public Visibility NotTrialItemsVisibility { get; set; }
		public string WindowTitle { get; set; }

		private UsageStats usageStats;

		public TrialStartWindow(UsageStats usageStats, bool isTrial)
		{
			this.usageStats = usageStats;

			// These values are set before InitializeComponent so they are in place when the XAML
			// loads; as plain auto-properties they send no change notice afterwards.
			if (isTrial)
			{
				TrialItemsVisibility = Visibility.Visible;
				NotTrialItemsVisibility = Visibility.Collapsed;
				WindowTitle = "File Juggler trial";
			}
			else
			{
				TrialItemsVisibility = Visibility.Collapsed;
				NotTrialItemsVisibility = Visibility.Visible;
				WindowTitle = "File Juggler feedback";
			}

			InitializeComponent();
		}

		private void BuyButtonClick(object sender, RoutedEventArgs e)
		{
			UpdateStatsAccept();

			Process.Start("https://www.vendor.example/buy");
			Close();
		}

		private void StartTrialButtonClick(object sender, RoutedEventArgs e)
		{
			UpdateStatsAccept();

			Close();
		}

		private void StatsInfoClick(object sender, MouseButtonEventArgs e)
		{
			Process.Start("https://www.vendor.example/anonymous-usage-statistics");
		}

		private void OkButtonClick(object sender, RoutedEventArgs e)
		{
			UpdateStatsAccept();

			Close();
		}

		private void UpdateStatsAccept()
		{
			// IsChecked is null when the box is indeterminate; in that case neither the consent
			// flag nor the asked flag changes.
			if (StatsAccepted.IsChecked.HasValue)
			{
				usageStats.AcceptSubmit = StatsAccepted.IsChecked.Value;
				usageStats.AskedForAccept = true;
			}

			if (CrashReportsAccepted != null)
			{
				var exceptionSettings = new FileJugglerCore.ExceptionReporting.ExceptionReportingRegistrySetting();

				// Crash reports are enabled only when the box is checked exactly true; unchecked
				// or indeterminate disables them.
				exceptionSettings.Enabled = CrashReportsAccepted.IsChecked == true;
			}
		}
	}
}
