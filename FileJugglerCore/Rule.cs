/*
 * Watches a rule's folders and runs its condition and actions on the files found there. Files
 * arrive two ways: as watcher events, each handed to a pool task, and from a timer scan that
 * starts at once and then repeats every RescanInterval. Both paths end in ProcessFile, which takes
 * processLock, so only one file of a rule is evaluated and acted on at a time. A file that passes
 * the condition has its actions run in order, stopping at the first failure. Only after a full
 * success are its old and new paths recorded in State, which keeps later events and scans from
 * taking the file again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using FileJugglerCore.Actions;
using FileJugglerCore.Conditions;

namespace FileJugglerCore
{
    /// <summary>
    /// Watches its folders and runs its actions, in order, on each file that meets its condition.
    /// A processed file is kept in the rule's state and not processed again.
    /// </summary>
    public class Rule : ICloneable
    {
        /// <summary>
        /// How often the watched folders are read again, so that date conditions catch files
        /// that have grown old since they were last seen.
        /// </summary>
        private static readonly TimeSpan RescanInterval = TimeSpan.FromMinutes(10);

        /// <summary>
        /// Shared by Start, Stop and ProcessFile, so Running, the watcher list and the timer change
        /// only while no file is being processed.
        /// </summary>
        private readonly object processLock = new object();
        /// <summary>
        /// Holds one watcher for each folder that existed at Start; Stop disposes them all and
        /// empties the list.
        /// </summary>
        private readonly List<FileSystemWatcher> watchers = new List<FileSystemWatcher>();
        private Timer rescanTimer;
        private Controller controller;

        /// <summary>
        /// Each new rule gets a fresh id; Clone keeps the same one.
        /// </summary>
        public Guid RuleId { get; set; } = Guid.NewGuid();

        public string Description { get; set; }

        /// <summary>
        /// A new rule stays off until it is enabled.
        /// </summary>
        public bool Enabled { get; set; }

        public List<WatchDirectory> WatchDirectories { get; set; } = new List<WatchDirectory>();

        /// <summary>
        /// A rule whose Condition is null matches no file, because ProcessFile returns before
        /// running any action.
        /// </summary>
        public BaseCondition Condition { get; set; } = new ConditionListAll();

        public List<BaseAction> Actions { get; set; } = new List<BaseAction>();

        public RuleState State { get; set; } = new RuleState();

        /// <summary>
        /// Only Start and Stop set this, and it is not serialized, so a rule read from XML is not
        /// running.
        /// </summary>
        [XmlIgnore]
        public bool Running { get; private set; }

        [XmlIgnore]
        public Controller Controller
        {
            get { return controller; }
        }

        public void SetController(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Watches every folder for new and changed files and reads the files already there. A
        /// folder that does not exist is reported through the controller.
        /// </summary>
        public void Start()
        {
            lock (processLock)
            {
                // A second Start returns here, so it cannot add a second set of watchers or a
                // second timer.
                if (Running)
                {
                    return;
                }
                Running = true;

                foreach (var watchDirectory in WatchDirectories)
                {
                    // A missing folder gets no watcher, but the rule still runs for its other
                    // folders; GetFiles skips it in the same way.
                    if (!Directory.Exists(watchDirectory.Path))
                    {
                        controller?.OnRuleConfigurationError(this, "Folder not found",
                            "The rule \"" + Description + "\" cannot watch " + watchDirectory.Path + ", which does not exist.");
                        continue;
                    }

                    // FileName catches creates and renames, and LastWrite and Size catch a file
                    // still being written; each of the many events this can raise queues its own
                    // ProcessFile, and once one succeeds the state turns the rest away.
                    var watcher = new FileSystemWatcher(watchDirectory.Path)
                    {
                        IncludeSubdirectories = watchDirectory.WatchSubDirs,
                        NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.Size
                    };
                    // Each handler captures its own folder, so files are reported with the folder
                    // that saw them.
                    var directory = watchDirectory;
                    watcher.Created += (sender, e) => ProcessInBackground(e.FullPath, directory);
                    watcher.Changed += (sender, e) => ProcessInBackground(e.FullPath, directory);
                    watcher.Renamed += (sender, e) => ProcessInBackground(e.FullPath, directory);
                    watcher.EnableRaisingEvents = true;
                    watchers.Add(watcher);
                }

                // A due time of zero runs the first scan at once, which picks up files that were
                // already in the folders; the callback blocks in ProcessFile until Start releases
                // the lock.
                rescanTimer = new Timer(state => Scan(), null, TimeSpan.Zero, RescanInterval);
            }
        }

        public void Stop()
        {
            lock (processLock)
            {
                // Clearing Running under the lock means any task still queued returns at its
                // Running check, and a scan in progress stops before its next file.
                Running = false;
                foreach (var watcher in watchers)
                {
                    watcher.Dispose();
                }
                watchers.Clear();
                rescanTimer?.Dispose();
                rescanTimer = null;
            }
        }

        /// <summary>
        /// Forgets the processed files, so that every file is evaluated again.
        /// </summary>
        public void ReEvaluate()
        {
            // Nothing is processed here; the next event or timer scan takes every matching file
            // again.
            State.Clear();
        }

        /// <summary>
        /// Runs the rule now on the given files, whether or not it processed them before.
        /// </summary>
        public void RunOnce(string[] files)
        {
            foreach (var file in files)
            {
                // A file under no watched folder gets a folder entry made from its own directory,
                // e.g. C:\x\a.txt gives C:\x, so that conditions still have a source folder.
                var directory = WatchDirectories.FirstOrDefault(d => FileTarget.IsBelow(file, d.Path)) ??
                                new WatchDirectory { Path = Path.GetDirectoryName(Path.GetFullPath(file)) };
                // With runAlways set, the Running and State checks are skipped, so this works on a
                // stopped rule and on processed files; the file must still exist and meet the
                // condition.
                ProcessFile(file, directory, true);
            }
        }

        /// <summary>
        /// The files in the watched folders, each with the folder it was found in.
        /// </summary>
        public IEnumerable<KeyValuePair<string, WatchDirectory>> GetFiles()
        {
            foreach (var watchDirectory in WatchDirectories.Where(d => Directory.Exists(d.Path)))
            {
                var option = watchDirectory.WatchSubDirs ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                // Listing can throw, e.g. on a folder that cannot be read; the exception surfaces
                // in the caller's enumeration, and Scan catches it.
                foreach (var file in Directory.GetFiles(watchDirectory.Path, "*", option))
                {
                    yield return new KeyValuePair<string, WatchDirectory>(file, watchDirectory);
                }
            }
        }

        private void Scan()
        {
            try
            {
                // ToList reads all folders before any file is processed, so a file that an action
                // moves into a watched folder is not listed again in the same pass; any listing
                // error aborts the pass before a single file is processed.
                foreach (var file in GetFiles().ToList())
                {
                    // Stop is seen between files, so a long scan ends early rather than running on
                    // after the rule was stopped.
                    if (!Running)
                    {
                        return;
                    }
                    ProcessFile(file.Key, file.Value, false);
                }
            }
            catch (Exception e)
            {
                // The whole pass ends at the first exception; the next timer tick tries every
                // folder again.
                controller?.Log("Rule \"" + Description + "\" could not read its folders: " + e.Message);
            }
        }

        private void ProcessInBackground(string file, WatchDirectory directory)
        {
            // The watcher's thread returns at once, and the file waits for the lock on a pool
            // thread, so files may be processed in a different order from their events.
            Task.Run(() => ProcessFile(file, directory, false));
        }

        private void ProcessFile(string file, WatchDirectory directory, bool runAlways)
        {
            lock (processLock)
            {
                if (!runAlways && (!Running || State.IsIgnored(file)))
                {
                    return;
                }
                // Events and scans can name a file that is already gone, e.g. one moved away by an
                // earlier action; such a file is skipped without a log entry.
                if (!File.Exists(file))
                {
                    return;
                }

                RuleFileInformation fileInformation;
                try
                {
                    // This can throw if the file vanishes after the Exists check, or if the
                    // condition fails; the file is then logged and not recorded, so the next event
                    // or scan tries it again.
                    fileInformation = new RuleFileInformation(file, directory, this);
                    if (Condition == null || !Condition.Evaluate(fileInformation))
                    {
                        return;
                    }
                }
                catch (Exception e)
                {
                    controller?.Log("Rule \"" + Description + "\" could not evaluate " + file + ": " + e.Message);
                    return;
                }

                RunActions(fileInformation);
            }
        }

        private void RunActions(RuleFileInformation file)
        {
            // Collects the actions that succeeded, in order, for the completion event.
            var completed = new List<BaseAction>();
            bool success = true;
            foreach (var action in Actions)
            {
                try
                {
                    // An action that moves or renames the file updates file.FullName, so each
                    // later action and the log see the file's current path.
                    action.Execute(file);
                    completed.Add(action);
                    controller?.Log("Rule \"" + Description + "\": " + action.GetType().Name + " on " + file.OriginalFullName +
                                    (file.FullName != file.OriginalFullName ? " -> " + file.FullName : ""));
                }
                catch (Exception e)
                {
                    success = false;
                    controller?.Log("Rule \"" + Description + "\": " + action.GetType().Name + " failed on " + file.FullName + ": " + e.Message);
                    controller?.OnAlertMessage(Description, file.FullName + ": " + e.Message, true);
                    // The actions after the failed one are skipped, and the ones already done stay
                    // done.
                    break;
                }
            }

            // After a failure nothing is recorded, so the next scan runs every action again,
            // including those that succeeded.
            if (success)
            {
                // Both paths are recorded, so that a file renamed within a watched folder, e.g.
                // a.txt to b.txt, is not processed again when the Renamed event for b.txt arrives.
                State.Ignore(file.OriginalFullName, file.FullName);
            }
            // The event fires on success and on failure alike, and carries only the actions that
            // completed.
            controller?.OnActionsCompleted(this, new RuleActionsCompletedEventArgs(new RuleActionsComplete(completed, file), success));
        }

        /// <summary>
        /// A deep copy with the same id, state and controller; it is not running.
        /// </summary>
        public object Clone()
        {
            // The clone's state is filled from the array getter, which returns a copy, so the two
            // rules' ignore sets are separate afterwards; the state's event handlers are not
            // carried over.
            var clone = new Rule
            {
                RuleId = RuleId,
                Description = Description,
                Enabled = Enabled,
                WatchDirectories = WatchDirectories.Select(d => (WatchDirectory)d.Clone()).ToList(),
                Condition = (BaseCondition)Condition?.Clone(),
                Actions = Actions.Select(a => (BaseAction)a.Clone()).ToList(),
                State = new RuleState { UserIgnoreFiles = State.UserIgnoreFiles }
            };
            // The clone reports to the same controller as this rule.
            clone.SetController(controller);
            return clone;
        }
    }
}
