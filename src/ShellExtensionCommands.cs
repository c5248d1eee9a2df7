/*
 * Reads one semicolon-separated command from a file in the configuration folder, acts on it
 * according to its first field, then deletes the file. The Create commands build a new rule with
 * an all-conditions list and the given directories that exist as watch folders. They add it
 * through the main window's view model and open it for editing. The Run commands find a stored
 * rule by its id text. They run a clone of it, with no watch folders and an empty id, on the
 * listed files or on the files of the listed folders.
 */
using System;
using System.IO;
using System.Windows;
using FileJuggler.ViewModels.Variables;
using FileJugglerCore;
using FileJugglerCore.Conditions;
using FileJugglerCore.ExceptionReporting;
using FileJugglerCore.FileSystem;
using FileJugglerCore.Variables;
using FileJugglerCore.Variables.FileNameAndPath;

namespace FileJuggler
{
	public static class ShellExtensionCommands
	{
		/// <summary>
		/// Set by RunShellExtensionCommands and read by DeleteCommandFile afterwards.
		/// </summary>
		private static string commandFile;

		public static void RunShellExtensionCommands()
		{
			commandFile = Path.Combine(Configuration.ConfigurationPath, "ShellExtCommand.dat");

			if (!File.Exists(commandFile))
				return;

			string commandText = File.ReadAllText(commandFile);

			if (String.IsNullOrWhiteSpace(commandText))
				return;

			// Trailing semicolons are trimmed so "CreateRuleHere;C:\a;" splits into 2 fields, not
			// 3 with an empty last one.
			commandText = commandText.TrimEnd(';');

			string[] command = commandText.Split(';');
			if (command.Length < 1)
				return;

			// This will be many ifs as we don't know the commands before the first is read

			if (command[0] == "CreateRuleHere" && command.Length >= 2)
			{
				CreateRuleHere(command);
			}

			if (command[0] == "CreateRuleFromFilename" && command.Length >= 3)
			{
				CreateRuleFromFilename(command);
			}
			if (command[0] == "CreateRuleFromExtension" && command.Length >= 3)
			{
				CreateRuleFromExtension(command);
			}

			if (command[0] == "RunRuleOnFiles" && command.Length >= 3)
			{
				RunRuleOnFiles(command);
			}
			if (command[0] == "RunRuleHere" && command.Length >= 3)
			{
				RunRuleInFolder(command);
			}

			// The file is deleted only after the handler returns, so a handler that throws leaves
			// the command file in place.
			DeleteCommandFile();
		}

		private static void DeleteCommandFile()
		{
			try
			{
				File.Delete(commandFile);
			}
			catch (Exception ex)
			{
				// A failed delete is sent as a background warning instead of being thrown to the
				// caller.
				new ExceptionReporter().SendWarningInBackground(ex);
			}
		}

		private static void CreateRuleHere(string[] command)
		{
			Rule rule = new Rule();
			rule.SetController(((App) Application.Current).Controller);
			// Every field after the command is a directory. Missing ones are skipped, so the rule
			// can end up with no watch folders.
			for (int i = 1; i < command.Length; i++)
			{
				string directory = command[i];
				if (Directory.Exists(directory))
				{
					rule.WatchDirectories.Add(new WatchDirectory {Path = directory});
				}
			}
			rule.Description = "New Rule";

			var condition = new ConditionListAll();
			rule.Condition = condition;

			MainWindow w = (MainWindow)((App) Application.Current).MainWindow;
			w.controllerViewModel.AddRule(rule);
			// This will ensure that the open File Juggler window also start editing the rule
			w.Show();
			w.ShowRule(rule);
			w.Activate();
		}

		private static void CreateRuleFromFilename(string[] command)
		{
			Rule rule = new Rule();
			rule.SetController(((App)Application.Current).Controller);
			rule.Description = "New Rule";

			var condition = new TextVariableCondition();
			// Field 1 is the text that the file name must contain. The fields from index 2 on are
			// directories.
			condition.VariableId = new FileNameVariable().Id;
			condition.ExpressionType = TextSearchExpressionType.Contains;
			condition.SearchText = command[1];

			var andList = new ConditionListAll();
			andList.Conditions.Add(condition);
			rule.Condition = andList;

			for (int i = 2; i < command.Length; i++)
			{
				string directory = command[i];
				if (Directory.Exists(directory))
				{
					rule.WatchDirectories.Add(new WatchDirectory { Path = directory });
				}
			}

			MainWindow w = (MainWindow)((App)Application.Current).MainWindow;
			w.controllerViewModel.AddRule(rule);
			// This will ensure that the open File Juggler window also start editing the rule
			w.Show();
			w.ShowRule(rule);
			w.Activate();
		}

		private static void CreateRuleFromExtension(string[] command)
		{
			Rule rule = new Rule();
			rule.SetController(((App)Application.Current).Controller);
			rule.Description = "New Rule";

			var condition = new TextVariableCondition();
			// Same layout as CreateRuleFromFilename, but the text is matched against the file
			// extension.
			condition.VariableId = new FileExtensionVariable().Id;
			condition.ExpressionType = TextSearchExpressionType.Contains;
			condition.SearchText = command[1];

			var andList = new ConditionListAll();
			andList.Conditions.Add(condition);
			rule.Condition = andList;

			for (int i = 2; i < command.Length; i++)
			{
				string directory = command[i];
				if (Directory.Exists(directory))
				{
					rule.WatchDirectories.Add(new WatchDirectory { Path = directory });
				}
			}

			MainWindow w = (MainWindow)((App)Application.Current).MainWindow;
			w.controllerViewModel.AddRule(rule);
			// This will ensure that the open File Juggler window also start editing the rule
			w.Show();
			w.ShowRule(rule);
			w.Activate();

		}

		private static void RunRuleOnFiles(string[] command)
		{
			foreach (Rule rule in ((App) Application.Current).Controller.Rules)
			{
				// The id is compared as text with Guid.ToString(), which is lowercase with
				// hyphens, and the comparison is case-sensitive.
				if (rule.RuleId.ToString() == command[1])
				{
					// Runs all command strings (which are the file names) on this rule (but with no folders!)
					string[] files = new string[command.Length - 2];
					for (int i = 2; i < command.Length; i++)
					{
						files[i - 2] = command[i];
					}
					// Working on a clone keeps the stored rule's watch folders and id unchanged.
					Rule ruleCopy = (Rule) rule.Clone();
					ruleCopy.WatchDirectories.Clear();
					ruleCopy.RuleId = Guid.Empty;
					ruleCopy.RunOnce(files);
					// Stops at the first rule with a matching id.
					break;
				}
			}

		}

		private static void RunRuleInFolder(string[] command)
		{
			foreach (Rule rule in ((App) Application.Current).Controller.Rules)
			{
				if (rule.RuleId.ToString() == command[1])
				{
					// Runs the rule (a copy of it with no watch folders) against the files in each folder in the list. But no subfolder files!
					Rule ruleCopy = (Rule) rule.Clone();
					ruleCopy.WatchDirectories.Clear();
					ruleCopy.RuleId = Guid.Empty;

					for (int i = 2; i < command.Length; i++)
					{
						string folder = command[i];
						if (Directory.Exists(folder))
						{
							// GetFiles lists only the folder's top level. The same copy runs once
							// per existing folder, in the order given.
							string[] files = Directory.GetFiles(folder);
							ruleCopy.RunOnce(files);
						}
					}
					break;
				}
			}

		}
	}
}
