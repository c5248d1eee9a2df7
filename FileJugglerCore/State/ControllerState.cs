/*
 * Holds the data types that the program saves between runs. Every property has a default value, so
 * a new state has no null part. Dictionary views such as DaysUsage and EvernoteNoteNotebooks are
 * not serialized and are built again from their stored lists on each read, so changing a view does
 * not change the state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace FileJugglerCore.State
{
    /// <summary>
    /// What the program remembers between runs, saved with the configuration.
    /// </summary>
    public class ControllerState
    {
        /// <summary>
        /// XmlSerializer keeps these defaults for elements that are missing from the stored file.
        /// </summary>
        public UpdatesState Updates { get; set; } = new UpdatesState();

        public InfoState Info { get; set; } = new InfoState();

        public IncentivesState Incentives { get; set; } = new IncentivesState();

        public UsageState Usage { get; set; } = new UsageState();

        public EvernoteState Evernote { get; set; } = new EvernoteState();
    }

    public class UpdatesState
    {
        public bool UpdateAvailable { get; set; }

        public string LatestBuild { get; set; }

        /// <summary>
        /// The builds the user asked not to be told of again.
        /// </summary>
        public List<string> IgnoredBuilds { get; set; } = new List<string>();

        public bool ShouldIgnoreBuild(string build)
        {
            // The comparison is ordinal and case-sensitive.
            return IgnoredBuilds.Contains(build);
        }

        public void IgnoreBuild(string build)
        {
            // The check keeps each build only once, because UnIgnoreBuild's List.Remove removes
            // just one occurrence.
            if (!IgnoredBuilds.Contains(build))
            {
                IgnoredBuilds.Add(build);
            }
        }

        public void UnIgnoreBuild(string build)
        {
            IgnoredBuilds.Remove(build);
        }
    }

    public class InfoState
    {
        public bool RulesAreStillRunningMessageshown { get; set; }
    }

    public class IncentivesState
    {
        public DateTime LastStatisticsMessage { get; set; }

        public int FilesProcessed { get; set; }

        public DateTime LastFileProcessed { get; set; }

        public DateTime NextFeedbackOffer { get; set; }
    }

    public class UsageDay
    {
        public string Day { get; set; }

        public bool Submitted { get; set; }

        public int RuleCount { get; set; }

        public bool Registered { get; set; }
    }

    public class UsageState
    {
        public bool AcceptSubmit { get; set; }

        public bool AskedForAccept { get; set; }

        public DateTime? UsageStart { get; set; }

        /// <summary>
        /// The stored form of DaysUsage.
        /// </summary>
        public List<UsageDay> Days { get; set; } = new List<UsageDay>();

        /// <summary>
        /// One entry a day (yyyyMMdd): the rule count and registration of that day.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, UsageDay> DaysUsage
        {
            // ToDictionary throws if two entries share a Day; AddUsageStats prevents this, but a
            // hand-edited or merged Days list may not.
            get { return Days.ToDictionary(d => d.Day); }
        }

        public void AddUsageStats(int ruleCount, bool registered)
        {
            // Uses the local date as eight digits, year then month then day, so that several calls
            // on one day replace a single entry.
            string today = DateTime.Now.ToString("yyyyMMdd");
            // Replacing today's entry also resets its Submitted flag to false, so the day counts
            // as not submitted again.
            Days.RemoveAll(d => d.Day == today);
            Days.Add(new UsageDay { Day = today, RuleCount = ruleCount, Registered = registered });
        }

        public void PurgeAllDays()
        {
            Days.Clear();
        }
    }

    public class Notebook
    {
        public string Guid { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// The notebooks last read from the note service, so the editor can list them without asking
    /// it.
    /// </summary>
    public class EvernoteState
    {
        public List<Notebook> Notebooks { get; set; } = new List<Notebook>();

        public string EvernoteDefaultNotebookGuid { get; set; }

        [XmlIgnore]
        public int NoteBookCount
        {
            get { return Notebooks.Count; }
        }

        [XmlIgnore]
        public Dictionary<string, string> EvernoteNoteNotebooks
        {
            // Throws on a duplicate or null Guid; AddNoteBook adds without checking for either, so
            // callers clear the list with ClearNotebooks before filling it again.
            get { return Notebooks.ToDictionary(n => n.Guid, n => n.Name); }
        }

        public void ClearNotebooks()
        {
            Notebooks.Clear();
        }

        public void AddNoteBook(string guid, string name)
        {
            Notebooks.Add(new Notebook { Guid = guid, Name = name });
        }
    }
}
