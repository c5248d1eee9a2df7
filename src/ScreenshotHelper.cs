/*
 * Takes PNG screenshots of fixed regions of the screen over the main window and saves them into
 * the screenshots folder, driven from a small window with two buttons. A button click sets the
 * scale flag and starts a BackgroundWorker. Its DoWork deletes earlier shots of that scale, sizes
 * the main window, fixes the capture rectangle, then calls GrabAll. GrabAll stays on the worker
 * thread, sleeping between steps so the UI can render, and sends every UI change and capture
 * through mainWindow.Dispatcher.Invoke. The fields fileNameMultiplier, fileNameWidth and
 * windowBounds are set in DoWork and must be set before SaveScreenshot reads them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using FileJuggler.ViewModels;
using FileJuggler.ViewModels.Variables;
using FileJuggler.Windows;
using FileJugglerCore;
using FileJugglerCore.FileSystem;
using FileJugglerCore.Variables;
using FileJugglerCore.Variables.FileNameAndPath;

namespace FileJuggler
{
	/// <summary>
	/// Helper to generate screenshots of File Juggler for website and updated help.
	/// Note: Usage of this class is currently hardcoded and won't work on other machines.
	/// </summary>
	public class ScreenshotHelper
	{
		/// <summary>
		/// Replaced on every call to Start, so Instance returns the helper from the latest call, or
		/// null before any call.
		/// </summary>
		private static ScreenshotHelper instance;

		private ControllerViewModel controllerViewModel;

		private string path;
		private string fileNameMultiplier;
		private string fileNameWidth = "";
		private BackgroundWorker backgroundWorker;
		private MainWindow mainWindow;
		private Rectangle windowBounds;
		/// <summary>
		/// Pixels of window shadow left out of the capture at the sides and bottom: 7 at x1 and 9
		/// at x2.
		/// </summary>
		private int ShadowWidth;
		private bool twoX;

		public static void Start(ControllerViewModel controllerViewModel)
		{
			instance = new ScreenshotHelper(controllerViewModel);
		}

		public static ScreenshotHelper Instance
		{
			get { return instance; }
		}

		private ScreenshotHelper(ControllerViewModel controllerViewModel)
		{
			this.controllerViewModel = controllerViewModel;

			this.path = Path.Combine(Configuration.ConfigurationPath, "Screenshots");
			path = @"C:\Users\user\OneDrive\website\FileJugglerUmbraco4\UmbracoCms\screenshots";

			// SaveScreenshot writes into this folder and DoWork lists it, so it must exist before
			// any run.
			if (!Directory.Exists(this.path))
				Directory.CreateDirectory(this.path);

			// The cast throws InvalidCastException if the application's main window is not a
			// MainWindow.
			mainWindow = (MainWindow)((App) Application.Current).MainWindow;

			var startbutton1 = new Button();
			startbutton1.Content = "Take screenshots x1";
			startbutton1.Click += StartButton1Click;
			var startbutton2 = new Button();
			startbutton2.Content = "Take screenshots x2";
			startbutton2.Click += StartButton2Click;
			var p = new StackPanel();
			p.Children.Add(startbutton1);
			p.Children.Add(startbutton2);
			var trigger = new Window();
			trigger.Content = p;
			trigger.Show();

			backgroundWorker = new BackgroundWorker();
			backgroundWorker.DoWork += BackgroundWorkerOnDoWork;
			// A run that fails part way shows its error instead of stopping silently.
			backgroundWorker.RunWorkerCompleted += (sender, args) => { if (args.Error != null) MessageBox.Show(args.Error.Message); };
		}

		private void StartButton1Click(object sender, RoutedEventArgs routedEventArgs)
		{
			twoX = false;
			// RunWorkerAsync throws InvalidOperationException while the worker is still busy, so a
			// second click during a run fails.
			backgroundWorker.RunWorkerAsync();
		}
		private void StartButton2Click(object sender, RoutedEventArgs routedEventArgs)
		{
			twoX = true;
			backgroundWorker.RunWorkerAsync();
		}

		private void BackgroundWorkerOnDoWork(object sender, DoWorkEventArgs doWorkEventArgs)
		{
			this.fileNameMultiplier = twoX ? "x2" : "x1";
			ShadowWidth = twoX ? 9 : 7;

			// Only top-level PNGs whose name ends with the current multiplier are removed, so a
			// name like "file-juggler@1000-x1.png" goes on an x1 run and x2 shots are kept.
			foreach (string file in Directory.GetFiles(path))
			{
				if (Path.GetExtension(file).ToLower() == ".png"
					&& Path.GetFileNameWithoutExtension(file).EndsWith(fileNameMultiplier))
				{
					File.Delete(file);
				}
			}

			// WPF window properties can only be set on the window's own thread, so the resize is
			// run on the dispatcher.
			mainWindow.Dispatcher.Invoke(() =>
			{
				if (twoX)
				{
					mainWindow.Top = 0;
					mainWindow.Left = -5.5;
					mainWindow.Width = 1011;
					mainWindow.Height = 655.5;
					// At x2 the capture rectangle is fixed in screen pixels at the screen origin,
					// which is why the window is also moved to the top of the screen.
					windowBounds = new Rectangle(0, 0, 2000, 1300);
				}
				else
				{
					// At x1 the window becomes 1000 + 7*2 = 1014 wide and 650 + 7 = 657 high. The
					// rectangle starts 7 pixels in from the left edge and is 1014 - 14 = 1000 by
					// 657 - 7 = 650.
					mainWindow.Width = 1000 + ShadowWidth*2;
					mainWindow.Height = 650 + ShadowWidth;
					windowBounds = new Rectangle((int)mainWindow.Left + ShadowWidth, (int)mainWindow.Top, (int)mainWindow.Width - ShadowWidth*2, (int)mainWindow.Height - ShadowWidth);
				}
			});
			fileNameWidth = "1000";
			GrabAll();
		}

		public event EventHandler PleaseOptionsOpen;
		public event EventHandler PleaseOptionsClosed;
		public event EventHandler PleaseScrollToBottom;

		private void GrabAll()
		{
			int imagecount = 1;
			// Each sleep gives the dispatcher time to lay out and render the last change before
			// the screen is copied.
			Thread.Sleep(500);

			// File Juggler rules list

			mainWindow.Dispatcher.Invoke(() =>
			{
				mainWindow.Activate();
				// make sure on first tab
				mainWindow.mainTabControl.SelectedIndex = 0;
			});
			Thread.Sleep(500);

			mainWindow.Dispatcher.Invoke(() =>
			{
				SaveScreenshot(mainWindow, "File Juggler");
				imagecount++;
			});

			Thread.Sleep(500);

			// File Juggler rules list + log

			mainWindow.Dispatcher.Invoke(() => { mainWindow.mainTabControl.SelectedIndex = 1; });
			Thread.Sleep(500);
			mainWindow.Dispatcher.Invoke(() =>
			{
				SaveScreenshot(mainWindow, "File Juggler Log");
				imagecount++;
			});

			// Each rule with conditions and actions and first another variable than the rule title (to make it show all)
			// And if another, then variable details window
			foreach (RuleListRuleViewModel rule in controllerViewModel.Rules.Where(r => r.Description == "All conditions and actions"))
			{
				Thread.Sleep(500);
				mainWindow.Dispatcher.Invoke(() =>
				{
					mainWindow.ShowRule(rule.Rule);
					// Raising the closed event first makes the main shot show the rule with its
					// options panel shut.
					if(PleaseOptionsClosed != null)
					PleaseOptionsClosed(this, EventArgs.Empty);
				});
				Thread.Sleep(2000);
				mainWindow.Dispatcher.Invoke(() => { SaveScreenshot(mainWindow, rule.Description); });

				// Options shots need subscribers to both events. They take a top shot, scroll,
				// then take a bottom shot.
				if (PleaseOptionsOpen != null && PleaseOptionsClosed != null)
				{
					mainWindow.Dispatcher.Invoke(() => PleaseOptionsOpen(this, EventArgs.Empty));
					Thread.Sleep(500);
					mainWindow.Dispatcher.Invoke(() =>
					{
						SaveScreenshot(mainWindow, rule.Description + " Options top");
						if (PleaseScrollToBottom != null)
							PleaseScrollToBottom(this, EventArgs.Empty);
					});
					Thread.Sleep(500);
					mainWindow.Dispatcher.Invoke(() =>
					{
						SaveScreenshot(mainWindow, rule.Description + " Options bottom");
					});

				}

				int variablecount = 1;
				// Only regular-expression-group variables get a details window. It is shown,
				// captured and closed again.
				foreach (VariableUsage variableUsage in rule.Rule.GetUsedVariables())
				{
					if (variableUsage.Variable.Type == VariableType.RegularExpressionGroup)
					{
						Thread.Sleep(500);
						// The window is created on the UI thread and returned through Invoke, so
						// the later Close can be sent back to that thread.
						Window variableWindow =
							mainWindow.Dispatcher.Invoke(() =>
							{
								VariableViewModel vm =
									((App) Application.Current).Variables.CreateViewModel(variableUsage.Variable);
								Window w = ((App) Application.Current).Variables.CreateWindowForVariable(vm);
								w.Owner = mainWindow;
								w.Show();
								return w;
							});
						Thread.Sleep(500);
						mainWindow.Dispatcher.Invoke(() =>
						{
							// SaveScreenshot copies the windowBounds region of the screen, so the
							// variable window appears only where it overlaps that region.
							SaveScreenshot(mainWindow, rule.Description + " Variables " + variableUsage.Variable.Title);
						});
						Thread.Sleep(500);
						mainWindow.Dispatcher.Invoke(() => variableWindow.Close());

						variablecount++;
					}
				}

				Thread.Sleep(500);
				mainWindow.Dispatcher.Invoke(
					() => { mainWindow.mainTabControl.Items.RemoveAt(mainWindow.mainTabControl.SelectedIndex); });
				imagecount++;
			}

		}

		/// <summary>
		/// The name is built from title, or the window title when title is null. "Options top" on
		/// x1 gives "...-options-top@1000-x1.png": it is lowercased, spaces become hyphens, illegal
		/// characters and commas are dropped, and runs of hyphens in the whole path are collapsed
		/// to one. The screen area in windowBounds is then copied into the bitmap, and any existing
		/// file of that name is replaced.
		/// </summary>
		private void SaveScreenshot(Window window, string title = null)
		{
			string filename = title ?? window.Title;
			filename = filename.ToLower().Replace(" ", "-");

			filename = PathHelper.RemoveIllegalCharactersFromFileName(filename).Replace(",","");
			filename = Path.Combine(path, filename + "@" + fileNameWidth + "-" + fileNameMultiplier + ".png");
			while (filename.Contains("--"))
				filename = filename.Replace("--", "-");
			using (var bitmap = new Bitmap(windowBounds.Width, windowBounds.Height))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.CopyFromScreen(new System.Drawing.Point(windowBounds.Left, windowBounds.Top),
						System.Drawing.Point.Empty, windowBounds.Size);
				}
				if (File.Exists(filename))
					File.Delete(filename);
				bitmap.Save(filename, ImageFormat.Png);
			}

		}

		/// <summary>
		/// Sets the creation time of each top-level file in the given folder to a separate random
		/// moment in the last three months.
		/// </summary>
		private void SetRandomCreationDates(string path)
		{
			Random r = new Random();
			foreach (string file in Directory.GetFiles(path))
			{
				File.SetCreationTime(file, GetRandomDate(r));
			}
		}

		private DateTime GetRandomDate(Random random)
		{
			DateTime start = DateTime.Now.AddMonths(-3);
			DateTime end = DateTime.Now;
			// Three months is at most about 92 days, or roughly 7.9 million seconds, so it fits in
			// an int. Next(range) returns 0 to range - 1, which keeps the result from start up to
			// just before end.
			int range = (int)(end - start).TotalSeconds;
			return start + new TimeSpan(0, 0, random.Next(range));
		}
	}
}
