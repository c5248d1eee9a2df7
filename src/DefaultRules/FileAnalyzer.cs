/*
 * Derives a rule from files the user picked in one folder, aiming to match the picked files and
 * none of the folder's other files. AnalyzeFiles fills two shared lists: the picked paths and the
 * folder's remaining top-level files. It then tries three matchers in a fixed order: words shared
 * by the names, one exact extension, then one file type. The first matcher that succeeds supplies
 * the condition and the rule is returned. If none succeeds, or the input is empty or spans
 * folders, the result is null. The helper methods read those lists, so they only work after
 * AnalyzeFiles has set them.
 */
using FileJuggler.DefaultRules;
using FileJugglerCore;
using FileJugglerCore.Actions;
using FileJugglerCore.Conditions;
using FileJugglerCore.FileSystem;
using System;
using System.Collections.Generic;
using System.IO;
using FileType = FileJugglerCore.Conditions.FileType;

namespace FileJuggler.DefaultRules
{
    public class FileAnalyzer
    {
        /// <summary>
        /// Both lists are rebuilt on each AnalyzeFiles call and hold full paths.
        /// </summary>
        private List<string> matchFiles = null;
        private List<string> dontMatchFiles = null;

        public Rule AnalyzeFiles(string[] files)
        {
            if (files.Length == 0)
            {
                return null;
            }

            matchFiles = new List<string>(files);
            dontMatchFiles = new List<string>();

            String folder = Path.GetDirectoryName(files[0]);
            // Every picked file must have exactly the same directory string as the first file, or
            // no rule is made.
            foreach(var file in files)
            {
                if(Path.GetDirectoryName(file) != folder)
                {
                    return null;
                }
            }


            Rule rule = new Rule();
            rule.WatchDirectories.Add(new WatchDirectory() { Path = folder });

            // Only the folder's top level is read. Any file there that is not among the picked
            // paths, compared as exact strings, counts as one the rule must not match.
            foreach (var file in Directory.GetFiles(folder))
            {
                if (matchFiles.Contains(file) == false)
                {
                    dontMatchFiles.Add(file);
                }
            }


            // Example: picking "holiday-beach.jpg" and "holiday_2020.jpg" with "work.jpg" beside
            // them gives the word "holiday". The condition is then a name containing "holiday".
            // Each shared word adds one such condition, and all of them must hold.
            List<String> words = FindMatchingWords();
            if(words.Count > 0)
            {
                ConditionListAll list = new ConditionListAll();
                foreach (var w in words)
                {
                    list.Conditions.Add(new FileName { Expression = w, ExpressionType = TextSearchExpressionType.Contains });
                }
                rule.Condition = list;
                return rule;
            }


            // This is reached only when no shared word separates the picked files from the others.
            if (CanCreateExactFileExtensionMatch())
            {
                ConditionListAll list = new ConditionListAll();
                list.Conditions.Add(new FileExtension { Expression = Path.GetExtension(files[0]), ExpressionType = TextSearchExpressionType.Is });
                rule.Condition = list;

                return rule;
            }

            if (CanCreateExactFileTypeMatch())
            {
                var type = FileJugglerCore.FileSystem.FileType.GetFileType(Path.GetExtension(matchFiles[0]));

                ConditionListAll list = new ConditionListAll();
                list.Conditions.Add(new FileType { FileTypeExpression = FileTypeExpressions.Is, FileTypeSelected = type });
                rule.Condition = list;

                return rule;
            }

            return null;
        }

        private bool CanCreateExactFileExtensionMatch()
        {
            string extension = Path.GetExtension(matchFiles[0]);

            foreach (var file in matchFiles)
            {
                // Picked files are compared case-sensitively among themselves, so "a.jpg" and
                // "b.JPG" fail here.
                if (Path.GetExtension(file) != extension)
                {
                    return false;
                }
            }

            if (dontMatchFiles.Count == 0)
            {
                return true;
            }

            foreach (var file in dontMatchFiles)
            {
                // Case is ignored here as in the extension condition, so "b.MP3" stops ".mp3".
                if (string.Equals(Path.GetExtension(file), extension, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }

        private List<string> FindMatchingWords()
        {
            if(matchFiles.Count < 1)
            {
                return null;
            }

            Dictionary<string, int> wordCounts = new Dictionary<string, int>();

            foreach (var file in matchFiles)
            {
                // Each file counts a word once, so a word reaches the file count only when it is in
                // every file, e.g. "aa-aa" and "bb" give aa=1 with two files.
                foreach (var word in new HashSet<string>(FindWordsInFileName(file)))
                {
                    if (wordCounts.ContainsKey(word) == false)
                    {
                        wordCounts.Add(word, 1);
                    }
                    else
                    {
                        wordCounts[word]++;
                    }
                }
            }
            if(wordCounts.Count == 0)
            {
                return new List<string>();
            }

            var list = new List<string>();

            //get words that are atleast on every file
            foreach(var item in wordCounts)
            {
                if(item.Value == matchFiles.Count)
                {
                    list.Add(item.Key);
                }
            }

            if(list.Count == 0)
            {
                return list;
            }

            //remove words are on files that should not match condition
            foreach (var file in dontMatchFiles)
            {
                // Any shared word also found in a non-picked file's name, even inside a longer word,
                // is dropped, since the name condition would match that file too.
                foreach (var word in list.ToArray())
                {
                    if (Path.GetFileNameWithoutExtension(file).IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        list.Remove(word);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Splits a name, with its extension removed, into lowercased runs of at least two letters.
        /// Digits, punctuation, spaces and single letters only act as separators. Example: "S01E02
        /// The.Show" gives "the" and "show".
        /// </summary>
        private List<string> FindWordsInFileName(string filename)
        {
            filename = Path.GetFileNameWithoutExtension(filename);
            List<String> words = new List<string>();
            int start = 0;
            int length = 0;
            for (int i = 0; i < filename.Length; i++)
            {
                char c = filename[i];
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
                        string word = filename.Substring(start, length).ToLower();
                        words.Add(word);
                    }
                    length = 0;
                }
            }
            if (length > 1)
            {
                string word = filename.Substring(start, length).ToLower();
                words.Add(word);
            }

            return words;
        }

        private bool CanCreateExactFileTypeMatch()
        {

            // This is the same test as the extension match, but on the category
            // FileType.GetFileType gives each extension. So "a.jpg" and "b.png" pass together if
            // both map to one category.
            FileTypes type = FileJugglerCore.FileSystem.FileType.GetFileType(Path.GetExtension(matchFiles[0]));

            foreach (var file in matchFiles)
            {
                if (FileJugglerCore.FileSystem.FileType.GetFileType(Path.GetExtension(file)) != type)
                {
                    return false;
                }
            }

            if (dontMatchFiles.Count == 0)
            {
                return true;
            }

            foreach (var file in dontMatchFiles)
            {
                // Any other file in the folder with the same category blocks the match.
                if (FileJugglerCore.FileSystem.FileType.GetFileType(Path.GetExtension(file)) == type)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
