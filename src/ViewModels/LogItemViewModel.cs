/*
 * A log tree node for a LogItem that builds child nodes recursively and follows the log's child
 * collection as it grows. It exposes the item's text and rule, a display time, a sort time, and
 * colours chosen by log type. Uncommitted items that are not yet finished show a status word
 * instead of a time, sort after every committed entry, and get a tinted background until they
 * finish.
 */
using System.Windows.Media;
using FileJugglerCore.LogFile;

namespace FileJuggler.ViewModels
{
    public class LogItemViewModel : TreeViewItemViewModel
    {
        public LogItem LogItem { get; private set; }
        public string Line { get { return LogItem.Line; } }

        public string Time
        {
            get
            {
                // An uncommitted item that is starting shows "Working" and one ready to commit
                // shows "Pending"; any other status falls through to the real timestamp.
                if (LogItem is UncommittedLogItem)
                {
                    var status = (LogItem as UncommittedLogItem).Status;
                    switch (status)
                    {
                        case UncommitedLogItemStatus.Starting: return "Working";
                        case UncommitedLogItemStatus.CommitReady: return "Pending";
                    }
                }
                return LogItem.Time.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
            }
        }

        public System.DateTime SortTime
        {
            get
            {
                // Unfinished items sort to the end in ascending order: a starting item gets one
                // millisecond below DateTime.MaxValue and a commit-ready item gets MaxValue, so
                // the commit-ready item comes last.
                var uncommitedItem = LogItem as UncommittedLogItem;
                if (uncommitedItem != null)
                {
                    var status = uncommitedItem.Status;
                    switch (status)
                    {
                        case UncommitedLogItemStatus.Starting: return System.DateTime.MaxValue.AddMilliseconds(-1);
                        case UncommitedLogItemStatus.CommitReady: return System.DateTime.MaxValue;
                    }
                }
                return LogItem.Time;
            }
        }

        public string RuleName { get { return LogItem.RuleName; } }
        public LogItemType LogItemType { get { return LogItem.LogItemType; } }
        /// <summary>
        /// The brushes are instance fields, so every log node creates its own set.
        /// </summary>
        private readonly SolidColorBrush commandOutputFg = new SolidColorBrush(Color.FromArgb(0xFF, 0x72, 0x72, 0x72));
        private readonly SolidColorBrush notificationFg = new SolidColorBrush(Color.FromRgb(47, 47, 179));
        private readonly SolidColorBrush errorFg = new SolidColorBrush(Colors.Crimson);
        private readonly SolidColorBrush debugFg = new SolidColorBrush(Color.FromRgb(239, 0, 255));
        private readonly SolidColorBrush warningFg = new SolidColorBrush(Colors.Orange );
        private readonly SolidColorBrush defaultFg = new SolidColorBrush(Color.FromArgb(0xFF, 0x33, 0x33, 0x33));
        private readonly SolidColorBrush pendingBg = new SolidColorBrush(Color.FromArgb(50, 47, 47, 179));
        private readonly SolidColorBrush white = new SolidColorBrush(Color.FromRgb(255, 255, 255));

        public SolidColorBrush ForegroundColor
        {
            get
            {
                switch (LogItemType)
                {
                    case LogItemType.Notification:
                        return notificationFg;
                    case LogItemType.Error:
                        return errorFg;
                    case LogItemType.Warning:
                        return warningFg;
                    case LogItemType.Debug:
                        return debugFg;
                    case LogItemType.CommandOutput:
                        return commandOutputFg;
                    // Success entries use the same grey as command output.
                    case LogItemType.Success:
                        return commandOutputFg;
                    default:
                        return defaultFg;
                }
            }
        }

        public SolidColorBrush BackgroundColor
        {
            get
            {
                // Only uncommitted items whose status is not Finished get the translucent blue
                // background; all other items get white.
                if (LogItem is UncommittedLogItem && ((LogItem as UncommittedLogItem).Status != UncommitedLogItemStatus.Finished))
                    return pendingBg;
                return white;
            }
        }

        public LogItemViewModel(LogItem logItem, TreeViewItemViewModel parent)
            : base(parent)
        {
            // Nodes start expanded, so the whole log tree is open by default.
            IsExpanded = true;
            LogItem = logItem;
            // Child nodes are built at once for the existing children, each with this node as
            // parent, and each child does the same for its own children.
            foreach (var child in logItem.Children)
                Children.Add(new LogItemViewModel(child, this));
            // Children added to the LogItem later are mirrored through ChildrenChanged.
            logItem.Children.CollectionChanged += ChildrenChanged;

            // A change on an uncommitted item is passed on to bindings as a change of Line.
            if (logItem is UncommittedLogItem)
            {
                (logItem as UncommittedLogItem).Changed += (sender, args) => OnPropertyChanged("Line");
            }
        }

        private void ChildrenChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // The mirror handles only additions; a remove, replace, move or reset on the source
            // collection throws here.
            if (notifyCollectionChangedEventArgs.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                throw new System.Exception("Only add supported in viewmode");

            foreach (var child in notifyCollectionChangedEventArgs.NewItems)
                Children.Add(new LogItemViewModel(child as LogItem, this));
            OnPropertyChanged("Children");
        }
    }
}
