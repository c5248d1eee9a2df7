using System;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using FileJugglerCore.Attributes;
using FileJugglerCore.FileContentReading;

namespace FileJugglerCore.Variables.FileContents
{
    public enum ContentOccurrence
    {
        First,
        Last
    }

    /// <summary>
    /// Where the extracted text lies in the text it was taken from, by character index.
    /// </summary>
    public class FileContentsPreviewPosition
    {
        public int MatchIndex { get; set; }

        public int MatchLength { get; set; }

        /// <summary>
        /// The capture group's place, when the value is a capture group that took part.
        /// </summary>
        public int? CaptureIndex { get; set; }

        public int? CaptureLength { get; set; }
    }

    /// <summary>
    /// A value found in the file's text (.pdf, .docx, else read as text).
    /// </summary>
    public abstract class FileContentsRegexVariableBase : Variable
    {
        public ContentOccurrence Occurrence { get; set; }

        /// <summary>
        /// The value the last ExtractFromText found, or null.
        /// </summary>
        [XmlIgnore]
        public string Content { get; private set; }

        [XmlIgnore]
        public FileContentsPreviewPosition PreviewPosition { get; private set; }

        /// <summary>
        /// Finds the value in the text and keeps it, with its position, in Content and
        /// PreviewPosition (for the preview of a text).
        /// </summary>
        public void ExtractFromText(string text)
        {
            FileContentsPreviewPosition position;
            Content = Extract(text, out position);
            PreviewPosition = position;
        }

        /// <summary>
        /// The value in the file's text; none when the text can't be read. It does not change
        /// Content, so that rules may use the variable at the same time.
        /// </summary>
        public override string GetValue(RuleFileInformation file)
        {
            string text;
            try
            {
                text = FileContentReader.ForFile(file.FullName).ReadContent();
            }
            catch (Exception)
            {
                // The readers' libraries throw many kinds of exception for files they can't read.
                return null;
            }
            FileContentsPreviewPosition position;
            return Extract(text, out position);
        }

        /// <summary>
        /// The value in the text, or null; position is where the match lies, null without one.
        /// </summary>
        protected abstract string Extract(string text, out FileContentsPreviewPosition position);
    }

    public enum RegexCaptureGroupUsage
    {
        WholeMatch,
        FirstCaptureGroup
    }

    /// <summary>
    /// The text that a regular expression matches in the file (^ and $ match at each line), or
    /// its first capture group; a pattern without a group gives the whole match.
    /// </summary>
    [ClassName("File contents: Regular expression")]
    [ClassGroupName("File contents")]
    [ClassOrder(10)]
    public class FileContentsRegexVariable : FileContentsRegexVariableBase
    {
        public FileContentsRegexVariable()
        {
            Id = Guid.NewGuid();
            Type = VariableType.UserCreated;
        }

        public string RegularExpression { get; set; }

        public bool IgnoreCase { get; set; }

        public RegexCaptureGroupUsage CaptureGroupUsage { get; set; }

        /// <summary>
        /// Why the regular expression is not valid, or null when it is.
        /// </summary>
        [XmlIgnore]
        public string SyntaxError
        {
            get
            {
                string syntaxError;
                CreateRegex(out syntaxError);
                return syntaxError;
            }
        }

        protected override string Extract(string text, out FileContentsPreviewPosition position)
        {
            position = null;
            string syntaxError;
            var regex = CreateRegex(out syntaxError);
            if (regex == null || string.IsNullOrEmpty(text))
            {
                return null;
            }

            Match match;
            if (Occurrence == ContentOccurrence.First)
            {
                match = regex.Match(text);
            }
            else
            {
                var matches = regex.Matches(text);
                match = matches.Count > 0 ? matches[matches.Count - 1] : Match.Empty;
            }
            if (!match.Success)
            {
                return null;
            }

            position = new FileContentsPreviewPosition { MatchIndex = match.Index, MatchLength = match.Length };
            if (CaptureGroupUsage == RegexCaptureGroupUsage.WholeMatch || match.Groups.Count < 2)
            {
                return match.Value;
            }
            var group = match.Groups[1];
            if (!group.Success)
            {
                return null;
            }
            position.CaptureIndex = group.Index;
            position.CaptureLength = group.Length;
            return group.Value;
        }

        /// <summary>
        /// The regular expression, or null without a pattern or with an invalid one (syntaxError
        /// then tells why).
        /// </summary>
        private Regex CreateRegex(out string syntaxError)
        {
            syntaxError = null;
            if (string.IsNullOrEmpty(RegularExpression))
            {
                return null;
            }
            var options = RegexOptions.Multiline | RegexOptions.CultureInvariant | (IgnoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
            try
            {
                return new Regex(RegularExpression, options);
            }
            catch (ArgumentException e)
            {
                syntaxError = e.Message;
                return null;
            }
        }
    }
}
