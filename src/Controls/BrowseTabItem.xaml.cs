using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using FileJuggler.ViewModels;
using FileJuggler.ViewModels.Actions;
using FileJuggler.ViewModels.Conditions;
using FileJugglerCore;
using FileJugglerCore.Conditions;

namespace FileJuggler.Controls
{
    /// <summary>
    /// The editor of one rule (DataContext: a RuleViewModel): its folders, condition tree, the
    /// files that the edited condition meets, its actions, and apply and close.
    /// </summary>
    public partial class BrowseTabItem : TabItem
    {
        private readonly DispatcherTimer refreshTimer;
        private RuleViewModel subscribedRule;
        private int refreshVersion;

        public BrowseTabItem()
        {
            InitializeComponent();

            // The kinds' DataTemplates, found by the type of each condition and action view model.
            Resources.MergedDictionaries.Add(AppConfig.ConditionViews);
            Resources.MergedDictionaries.Add(AppConfig.ActionViews);

            // Edits come in bursts (typing), so the file list is read again once they pause.
            refreshTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(300) };
            refreshTimer.Tick += (sender, e) =>
            {
                refreshTimer.Stop();
                RefreshFiles();
            };

            DataContextChanged += OnDataContextChanged;
        }

        private RuleViewModel RuleViewModel
        {
            get { return DataContext as RuleViewModel; }
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Unsubscribe();
            subscribedRule = e.NewValue as RuleViewModel;
            if (subscribedRule != null)
            {
                subscribedRule.MonitoredFilesChanged += RuleMonitoredFilesChanged;
                subscribedRule.PropertyChanged += RulePropertyChanged;
                ScheduleRefresh();
            }
        }

        private void Unsubscribe()
        {
            if (subscribedRule != null)
            {
                subscribedRule.MonitoredFilesChanged -= RuleMonitoredFilesChanged;
                subscribedRule.PropertyChanged -= RulePropertyChanged;
                subscribedRule = null;
            }
        }

        private void RuleMonitoredFilesChanged(object sender, MonitedFilesChangedEventArgs e)
        {
            ScheduleRefresh();
        }

        /// <summary>
        /// A change of the condition, or of the files the rule has processed (their status).
        /// </summary>
        private void RulePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Condition" || e.PropertyName == "UserIgnoreFilesCount")
            {
                ScheduleRefresh();
            }
        }

        private void ScheduleRefresh()
        {
            refreshTimer.Stop();
            refreshTimer.Start();
        }

        /// <summary>
        /// Evaluates copies of the edited condition and folders off the UI thread; only the latest
        /// request fills the list.
        /// </summary>
        private void RefreshFiles()
        {
            var ruleViewModel = RuleViewModel;
            if (ruleViewModel == null)
            {
                return;
            }

            var rule = ruleViewModel.Rule;
            BaseCondition condition = null;
            if (ruleViewModel.Condition != null && ruleViewModel.Condition.Count > 0)
            {
                condition = (BaseCondition)ruleViewModel.Condition[0].Condition.Clone();
            }
            var watchDirectories = ruleViewModel.WatchDirectories
                .Select(item => (WatchDirectory)item.WatchDirectory.Clone())
                .ToList();
            int version = ++refreshVersion;

            Task.Run(() =>
            {
                var files = FindFiles(rule, condition, watchDirectories);
                Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    if (version == refreshVersion)
                    {
                        filesListView.ItemsSource = files;
                    }
                }));
            });
        }

        /// <summary>
        /// The files in the folders (with their subfolder setting) that the condition meets; a
        /// folder that cannot be read and a file whose evaluation throws are left out.
        /// </summary>
        private static List<FileListItemViewModel> FindFiles(Rule rule, BaseCondition condition, List<WatchDirectory> watchDirectories)
        {
            var files = new List<FileListItemViewModel>();
            foreach (var watchDirectory in watchDirectories)
            {
                string[] paths;
                try
                {
                    if (string.IsNullOrEmpty(watchDirectory.Path) || !Directory.Exists(watchDirectory.Path))
                    {
                        continue;
                    }
                    var option = watchDirectory.WatchSubDirs ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                    paths = Directory.GetFiles(watchDirectory.Path, "*", option);
                }
                catch (Exception)
                {
                    continue;
                }

                foreach (var path in paths)
                {
                    try
                    {
                        var fileInformation = new RuleFileInformation(path, watchDirectory, rule);
                        if (condition == null || condition.Evaluate(fileInformation))
                        {
                            files.Add(new FileListItemViewModel(fileInformation, rule.State.IsIgnored(fileInformation.FullName)));
                        }
                    }
                    catch (Exception)
                    {
                        // Gone, locked or unreadable: not listed.
                    }
                }
            }
            return files;
        }

        private void AddFolderClick(object sender, RoutedEventArgs e)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                dialog.Description = "Choose a folder for the rule to watch";
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    RuleViewModel.WatchDirectories.Add(new WatchDirectoryViewModel(new WatchDirectory { Path = dialog.SelectedPath }));
                }
            }
        }

        private void RemoveFolderClick(object sender, RoutedEventArgs e)
        {
            if (foldersListBox.SelectedItem is WatchDirectoryViewModel watchDirectory)
            {
                RuleViewModel.WatchDirectories.Remove(watchDirectory);
            }
        }

        /// <summary>
        /// The parent list removes the condition from its model and drops the variables it added.
        /// </summary>
        private void RemoveConditionClick(object sender, RoutedEventArgs e)
        {
            var condition = ((FrameworkElement)sender).DataContext as BaseConditionViewModel;
            if (condition != null && condition.Parent is BaseConditionViewModel parent)
            {
                parent.Children.Remove(condition);
            }
        }

        private void AddConditionClick(object sender, RoutedEventArgs e)
        {
            var addCondition = ((FrameworkElement)sender).DataContext as AddConditionViewModel;
            if (addCondition != null && addCondition.Parent is BaseConditionViewModel parent)
            {
                parent.CreateChildCondition();
            }
        }

        private void AddActionClick(object sender, RoutedEventArgs e)
        {
            RuleViewModel.AddAction();
        }

        private void RemoveActionClick(object sender, RoutedEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext is BaseActionViewModel action)
            {
                RuleViewModel.Actions.Remove(action);
            }
        }

        /// <summary>
        /// The view model has saved the new value; like the rule list's box, this starts or stops
        /// the rule and shows the value in the rule list.
        /// </summary>
        private void EnabledClick(object sender, RoutedEventArgs e)
        {
            var rule = RuleViewModel.Rule;
            if (rule.Enabled)
            {
                rule.Start();
            }
            else
            {
                rule.Stop();
            }
            RuleViewModel.ControllerViewModel.Rules.FirstOrDefault(item => item.Rule == rule)?.ApplyChangesToRule();
        }

        private void ApplyClick(object sender, RoutedEventArgs e)
        {
            RuleViewModel.ApplyChanges();
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            refreshTimer.Stop();
            Unsubscribe();
            if (ItemsControl.ItemsControlFromItemContainer(this) is TabControl tabControl)
            {
                tabControl.Items.Remove(this);
            }
        }
    }
}
