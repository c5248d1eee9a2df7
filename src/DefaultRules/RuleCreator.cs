/*
 * Builds example rules for first use and, through FileAnalyzer, a rule from files the user picked.
 * Each example builder creates a Rule, attaches the application's Controller and sets a
 * description. It then adds a watch folder taken from the Windows known folders, a
 * ConditionListAll and its actions. CreateDefaultRules calls a fixed set of builders one at a
 * time, each in its own try block, so a builder that throws is left out and the rest are still
 * returned. VideoDownloads is the one builder that reads the disk: it groups video files in
 * Downloads by a shared name prefix and makes one move rule per group.
 */
using FileJugglerCore;
using FileJugglerCore.Actions;
using FileJugglerCore.Conditions;
using FileJugglerCore.FileSystem;
using Microsoft.WindowsAPICodePack.Shell;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using FileType = FileJugglerCore.Conditions.FileType;

namespace FileJuggler.DefaultRules
{
    public class RuleCreator
    {
        /// <summary>
        /// Audio files in Downloads get a rename action built from two asterisk-wrapped variable
        /// names. A move action into an artist and album folder under Music is added after it.
        /// </summary>
        private Rule AddMusicToCollection()
        {
            Rule rule = new Rule();
            rule.SetController(controller);
            rule.Description = "Example: Add music to collection";
            rule.WatchDirectories.Add(new WatchDirectory() { Path = KnownFolders.Downloads.Path });

            var list = new ConditionListAll();
            list.Conditions.Add(new FileType { FileTypeExpression = FileTypeExpressions.Is, FileTypeSelected = FileTypes.Audio });
            rule.Condition = list;

            RenameFile action = new RenameFile();
            action.To = "*Audio: Track* - *Audio: Title*";
            rule.Actions.Add(action);

            MoveFile moveAction = new MoveFile();
            moveAction.TargetDirectory = KnownFolders.Music.Path + @"\*Audio: Artist*\*Audio: Album*";
            rule.Actions.Add(moveAction);

            return rule;
        }

        private Rule RenameImages()
        {
            Rule rule = new Rule();
            rule.SetController(controller);
            rule.Description = "Example: Rename images to time and place taken";
            // This watches a folder named "New images" under Pictures, not Pictures itself.
            rule.WatchDirectories.Add(new WatchDirectory() { Path = Path.Combine(KnownFolders.Pictures.Path, "New images") });

            var list = new ConditionListAll();
            list.Conditions.Add(new FileType { FileTypeExpression = FileTypeExpressions.Is, FileTypeSelected = FileTypes.Images });
            rule.Condition = list;

            RenameFile action = new RenameFile();
            action.To = "*Image: Date taken* - *Image: GPS location*";
            rule.Actions.Add(action);

            return rule;
        }

        private Rule AutoExtractDownloadFiles()
        {
            Rule rule = new Rule();
            rule.SetController(controller);
            rule.Description = "Example: Extract and delete compressed files";
            rule.WatchDirectories.Add(new WatchDirectory() { Path = KnownFolders.Downloads.Path });

            var list = new ConditionListAll();
            list.Conditions.Add(new FileType { FileTypeExpression = FileTypeExpressions.Is, FileTypeSelected = FileTypes.Compressed });
            rule.Condition = list;

            // The extract action is added first, with the recycle-bin action added after it.
            Extract action = new Extract();
            rule.Actions.Add(action);

            SendToRecycleBin delete = new SendToRecycleBin();
            rule.Actions.Add(delete);

            return rule;
        }

        private Rule SortDownloadFilesByType()
        {
            Rule rule = new Rule();
            rule.SetController(controller);
            rule.Description = "Example: Sort downloaded files by type";
            rule.WatchDirectories.Add(new WatchDirectory() { Path = KnownFolders.Downloads.Path });

            var list = new ConditionListAll();
            // The only condition is a created-date condition of 12 months. Files that meet it are
            // sorted by type into a "Sorted" folder inside Downloads.
            list.Conditions.Add(new FileDateCreated { FileDateInterval = FileDateInterval.Months, Number = 12 });
            rule.Condition = list;

            SortInFolders action = new SortInFolders() { SortType = SortType.Type, TargetDirectory = Path.Combine(KnownFolders.Downloads.Path, "Sorted") };
            rule.Actions.Add(action);

            return rule;
        }

        private Rule DeleteUnusedDesktopIcons()
        {
            Rule rule = new Rule();
            rule.SetController(controller);
            rule.Description = "Example: Delete unused desktop icons";
            rule.WatchDirectories.Add(new WatchDirectory() { Path = KnownFolders.Desktop.Path });

            var list = new ConditionListAll();
            list.Conditions.Add(new FileDateAccessed { FileDateInterval = FileDateInterval.Days, Number = 2 });
            // The Any list sits inside the All list, so a file must meet the accessed-date
            // condition and at least one of the two extension conditions.
            var extensionList = new ConditionListAny();
            extensionList.Conditions.Add(new FileExtension { ExpressionType = TextSearchExpressionType.Is, Expression = "lnk" });
            extensionList.Conditions.Add(new FileExtension { ExpressionType = TextSearchExpressionType.Is, Expression = "url" });
            list.Conditions.Add(extensionList);
            rule.Condition = list;

            SendToRecycleBin delete = new SendToRecycleBin();
            rule.Actions.Add(delete);

            return rule;
        }

        private Rule DeleteOldDownloadFiles()
        {
            Rule rule = new Rule();
            rule.SetController(controller);
            rule.Description = "Example: Delete files that are older than 2 weeks from download folder";
            rule.WatchDirectories.Add(new WatchDirectory() { Path = KnownFolders.Downloads.Path });

            var list = new ConditionListAll();
            list.Conditions.Add(new FileDateCreated { FileDateInterval = FileDateInterval.Weeks, Number = 2 });
            rule.Condition = list;

            SendToRecycleBin delete = new SendToRecycleBin();
            rule.Actions.Add(delete);

            return rule;
        }

        /// <summary>
        /// The controller is read from the running App on each use. App.Current must be this
        /// application's App, or the cast throws.
        /// </summary>
        private Controller controller
        {
            get
            {
                App app = (App)App.Current;
                return app.Controller;
            }
        }

        public List<Rule> CreateDefaultRules()
        {
            // The returned list follows the order of the calls below.
            List<Rule> rules = new List<Rule>();

            //Example: rename images to time and place taken
            try
            {
                rules.Add(RenameImages());
            }
            catch { }

            //Example: Add music to collection
            try
            {
                rules.Add(AddMusicToCollection());
            }
            catch { }

            //Example: Move videos to video folder matching movie or serie on download Folder
            try
            {
                // VideoDownloads may give no rules or several, hence AddRange.
                rules.AddRange(VideoDownloads());
            }
            catch { }

            //Example: Extract and delete compressed files
            try
            {
                rules.Add(AutoExtractDownloadFiles());
            }
            catch { }

            //Example: Move unused files on Desktop to Desktop Archive
            try
            {
                rules.Add(MoveOldDesktopFiles());
            }
            catch { }

            //Example: Delete files that are older than 2 weeks from download folder
            try
            {
                rules.Add(DeleteOldDownloadFiles());
            }
            catch { }

            //Example: Sort downloaded files by type
            try
            {
                rules.Add(SortDownloadFilesByType());
            }
            catch { }

            return rules;
        }

        /// <summary>
        /// Returns null when FileAnalyzer finds no separating condition, when the array is empty,
        /// or when the files span folders. The rule it returns has no controller set and no
        /// actions.
        /// </summary>
        public Rule CreateRuleByFiles(string[] files)
        {
            FileAnalyzer fileanalyzer = new FileAnalyzer();
            return fileanalyzer.AnalyzeFiles(files);
        }

        /// <summary>
        /// Builds a rule with a description and a modified-date condition of 2 weeks, but with no
        /// watch folder and no actions.
        /// </summary>
        private Rule RecyclebinRule()
        {
            Rule rule = new Rule();
            rule.SetController(controller);
            rule.Description = "Delete files from Recycle bin when they are older than 2 weeks.";
            var list = new ConditionListAll();
            list.Conditions.Add(new FileDateModified { FileDateInterval = FileDateInterval.Weeks, Number = 2 });
            rule.Condition = list;
            return rule;
        }

        private Rule MoveOldDesktopFiles()
        {
            Rule rule = new Rule();
            rule.SetController(controller);
            rule.Description = "Example: Move unused files on Desktop to Desktop Archive folder";
            rule.WatchDirectories.Add(new WatchDirectory() { Path = KnownFolders.Desktop.Path });

            // Desktop files that meet an accessed-date condition of 5 weeks are moved into a
            // "Desktop Archive" folder on the Desktop itself.
            var list = new ConditionListAll();
            list.Conditions.Add(new FileDateAccessed { FileDateInterval = FileDateInterval.Weeks, Number = 5 });
            rule.Condition = list;

            MoveFile action = new MoveFile();
            action.TargetDirectory = Path.Combine(KnownFolders.Desktop.Path, "Desktop Archive");
            rule.Actions.Add(action);

            return rule;
        }

        private List<Rule> VideoDownloads()
        {
            List<Rule> list = new List<Rule>();
            string searchinDirectory = KnownFolders.Downloads.Path;
            DirectoryInfo dir = new DirectoryInfo(searchinDirectory);
            //get all movies an series
            List<string> names = new List<string>();
            // Only the top level of Downloads is read. Hidden and system files are skipped, and
            // each name is kept lowercased without its extension.
            foreach (FileInfo file in dir.GetFiles())
            {
                //only process visible, file not system files
                if (file.Attributes.HasFlag(FileAttributes.Hidden) == false && file.Attributes.HasFlag(FileAttributes.System) == false)
                {
                    FileTypes type = FileJugglerCore.FileSystem.FileType.GetFileType(file.Extension);
                    if (type == FileTypes.Video)
                    {
                        names.Add(Path.GetFileNameWithoutExtension(file.FullName).ToLower());
                    }
                }
            }

            Dictionary<string, List<string>> filematches = new Dictionary<string, List<string>>();

            //make groups
            foreach (var name in names)
            {
                // Builds a pattern from the first six letters of the name. Each non-letter before
                // the sixth letter becomes ".", which matches any one character. Example:
                // "the.office.s01e01" gives "the.off". Names with fewer than six letters give no
                // pattern.
                string regex = "";
                int matches = 0;
                foreach (var c in name)
                {
                    if (char.IsLetter(c))
                    {
                        regex += c;
                        matches += 1;
                    }
                    else if (matches < 7)
                    {
                        regex += ".";
                    }
                    // The loop stops right after the sixth letter, so the pattern never ends with
                    // a dot.
                    if (matches >= 6)
                    {
                        break;
                    }
                }
                // A pattern already seen is skipped, so names whose first six letters and
                // separators agree form one group.
                if (matches >= 6 && !filematches.ContainsKey(regex))
                {
                    var groupNames = GetMatches(regex, names);
                    // A group needs at least two names. The name that made the pattern always
                    // matches it, so at least one other video must match too.
                    if (groupNames.Count > 1)
                    {
                        filematches.Add(regex, groupNames);
                    }
                }
            }

            foreach (var renaming in filematches)
            {
                if(filematches.Count == 0)
                {
                    break;
                }
                // Words are taken from the first name in the group: lowercased runs of at least
                // two letters, the same rule FileAnalyzer uses.
                string firstFile = renaming.Value.First();
                List<String> words = new List<string>();
                int start = 0;
                int length = 0;
                for (int i = 0; i < firstFile.Length; i++)
                {
                    char c = firstFile[i];
                    if (Char.IsLetter(c))
                    {
                        if (length == 0)
                        {
                            start = i;
                        }
                        length += 1;
                    }
                    else
                    {
                        if (length > 1)
                        {
                            string word = firstFile.Substring(start, length).ToLower();
                            words.Add(word);
                        }
                        length = 0;
                    }
                }
                //end of file string
                if (length > 1)
                {
                    words.Add(firstFile.Substring(start, length));
                }

                //find words that occur in every file of the group
                List<string> matchingWords = new List<string>();
                // A word is kept only if it is a substring of every name in the group. For
                // "the.office.s01e01" and "the.office.s01e02", both "the" and "office" are kept.
                foreach (var word in words)
                {
                    bool allMatches = true;
                    foreach(var name in renaming.Value)
                    {
                        if(name.Contains(word) == false)
                        {
                            allMatches = false;
                            break;
                        }
                    }
                    if(allMatches)
                    {
                        matchingWords.Add(word);
                    }
                }

                if (matchingWords.Count > 0)
                {
                    //only use words that contains a vowel
                    List<string> newfilters = new List<string>();
                    // Words containing a vowel name the folder; if no kept word has one, all kept
                    // words are used. Example: "the" and "office" give "The office".
                    foreach (var word in matchingWords)
                    {
                        if(Regex.IsMatch(word, "[aoeui]"))
                        {
                            newfilters.Add(word);
                        }
                    }
                    if (newfilters.Count == 0)
                    {
                        newfilters = matchingWords;
                    }

                    String foldername = "";
                    bool first = true;
                    foreach (var word in newfilters)
                    {
                        if (first)
                        {
                            foldername += GetUpperFirst(word);
                            first = false;
                        }
                        else
                        {
                            foldername += " " + word;
                        }
                    }

                    Rule rule = new Rule();
                    rule.SetController(controller);
                    rule.Description = "Example: Move " + foldername + " from Downloads to Videos\\" + foldername;
                    rule.WatchDirectories.Add(new WatchDirectory() { Path = searchinDirectory, WatchSubDirs = false });

                    var conditionList = new ConditionListAll();
                    // The name conditions use every kept word, not only the ones that named the
                    // folder, and all of them must hold.
                    foreach (var match in matchingWords)
                    {
                        conditionList.Conditions.Add(new FileName { Expression = match, ExpressionType = TextSearchExpressionType.Contains });
                    }
                    rule.Condition = conditionList;

                    // The target is a folder with the derived name under Videos, e.g. Videos\The
                    // office.
                    rule.Actions.Add(new MoveFile() { TargetDirectory = Path.Combine(KnownFolders.Videos.Path, foldername) });
                    list.Add(rule);
                }
            }
            return list;
        }

        /// <summary>
        /// Uppercases the first character and keeps the rest unchanged. An empty input gives an
        /// empty string.
        /// </summary>
        private string GetUpperFirst(string input)
        {
            string s = "";
            if (input.Length > 0)
            {
                s = input[0].ToString().ToUpper();
            }
            if (input.Length > 1)
            {
                s += input.Substring(1);
            }
            return s;
        }

        private List<string> GetMatches(string regexPattern, List<string> strings)
        {
            List<string> matches = new List<string>();
            foreach (var s in strings)
            {
                // IsMatch is not anchored, so the pattern may match anywhere in a name, not only
                // at its start.
                if (Regex.IsMatch(s, regexPattern))
                {
                    matches.Add(s);
                }
            }
            return matches;
        }
    }
}
