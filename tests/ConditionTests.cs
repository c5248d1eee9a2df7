/*
 * Tests how conditions and file-contents variables judge a file; Info wraps each file made in a
 * TestFolder into a RuleFileInformation. The theories fix the matching rules: text tests that
 * ignore case on the name without its extension, extensions with or without the dot, and nested
 * all/any lists. They also cover file types by extension, sizes in units of 1024, dates counted
 * back from now, and searches in the file's text. The last group checks the date the contents
 * variables take from the first date in the text.
 */
using System;
using System.IO;
using FileJugglerCore;
using FileJugglerCore.Conditions;
using FileJugglerCore.FileSystem;
using FileJugglerCore.Variables.FileContentsVariables;
using FileJugglerCore.Variables.FileNameAndPath;
using Xunit;
using FileType = FileJugglerCore.Conditions.FileType;

namespace FileJuggler.Tests
{
    public class ConditionTests
    {
        /// <summary>
        /// The watch directory is the file's own folder and the rule is empty, so each condition
        /// sees only the file.
        /// </summary>
        internal static RuleFileInformation Info(string file)
        {
            return new RuleFileInformation(file, new WatchDirectory { Path = Path.GetDirectoryName(file) }, new Rule());
        }

        /// <summary>
        /// The name tested is "Invoice March", and case is ignored. Is accepts "invoice MARCH" but
        /// not the name with .pdf, and Contains "pdf" fails because the extension is left out. The
        /// pattern ^invoice\s+m matches despite the capital I.
        /// </summary>
        [Theory]
        [InlineData(TextSearchExpressionType.Is, "invoice MARCH", true)]
        [InlineData(TextSearchExpressionType.Is, "Invoice March.pdf", false)]
        [InlineData(TextSearchExpressionType.IsNot, "Invoice", true)]
        [InlineData(TextSearchExpressionType.IsNot, "INVOICE MARCH", false)]
        [InlineData(TextSearchExpressionType.Contains, "VOICE", true)]
        [InlineData(TextSearchExpressionType.Contains, "pdf", false)]
        [InlineData(TextSearchExpressionType.NotContains, "April", true)]
        [InlineData(TextSearchExpressionType.NotContains, "march", false)]
        [InlineData(TextSearchExpressionType.MatchesRegEx, "^invoice\\s+m", true)]
        [InlineData(TextSearchExpressionType.MatchesRegEx, "^march", false)]
        public void FileNameComparesTheNameWithoutExtension(TextSearchExpressionType type, string expression, bool expected)
        {
            using (var folder = new TestFolder())
            {
                var file = Info(folder.File("Invoice March.pdf"));
                Assert.Equal(expected, new FileName { ExpressionType = type, Expression = expression }.Evaluate(file));
            }
        }

        /// <summary>
        /// Is accepts lnk and .LNK alike. The pattern ^l.k$ matches, which shows that patterns see
        /// the extension without its dot.
        /// </summary>
        [Theory]
        [InlineData(TextSearchExpressionType.Is, "lnk", true)]
        [InlineData(TextSearchExpressionType.Is, ".LNK", true)]
        [InlineData(TextSearchExpressionType.Is, "url", false)]
        [InlineData(TextSearchExpressionType.MatchesRegEx, "^l.k$", true)]
        public void FileExtensionMatchesWithOrWithoutTheDot(TextSearchExpressionType type, string expression, bool expected)
        {
            using (var folder = new TestFolder())
            {
                var file = Info(folder.File("Desktop/Editor.lnk"));
                Assert.Equal(expected, new FileExtension { ExpressionType = type, Expression = expression }.Evaluate(file));
            }
        }

        [Fact]
        public void NestedListsNeedAllOfTheOuterAndAnyOfTheInner()
        {
            using (var folder = new TestFolder())
            {
                // The outer list needs the mp3 extension and the inner list to hold. The inner
                // list needs a name containing "live" or a size above 1 KB.
                var any = new ConditionListAny();
                any.Conditions.Add(new FileName { ExpressionType = TextSearchExpressionType.Contains, Expression = "live" });
                any.Conditions.Add(new FileSize { ExpressionType = FileSizeExpression.Larger, Size = 1, Unit = FileSizeUnit.Kb });
                var all = new ConditionListAll();
                all.Conditions.Add(new FileExtension { ExpressionType = TextSearchExpressionType.Is, Expression = "mp3" });
                all.Conditions.Add(any);

                // The 2000 characters pass the size test, live.mp3 passes on its name, small.mp3
                // fails both inner tests, and live.wav fails the outer extension test.
                Assert.True(all.Evaluate(Info(folder.File("big.mp3", new string('x', 2000)))));
                Assert.True(all.Evaluate(Info(folder.File("live.mp3"))));
                Assert.False(all.Evaluate(Info(folder.File("small.mp3"))));
                Assert.False(all.Evaluate(Info(folder.File("live.wav"))));
            }
        }

        /// <summary>
        /// The case of the extension is ignored (MP3 is audio), and jpeg counts as an image. IsNot
        /// inverts the result for a text file.
        /// </summary>
        [Theory]
        [InlineData("song.MP3", FileTypes.Audio, FileTypeExpressions.Is, true)]
        [InlineData("photo.jpeg", FileTypes.Images, FileTypeExpressions.Is, true)]
        [InlineData("notes.txt", FileTypes.Audio, FileTypeExpressions.Is, false)]
        [InlineData("notes.txt", FileTypes.Audio, FileTypeExpressions.IsNot, true)]
        public void FileTypeTestsTheKindOfTheExtension(string name, FileTypes type, FileTypeExpressions expression, bool expected)
        {
            using (var folder = new TestFolder())
            {
                var condition = new FileType { FileTypeSelected = type, FileTypeExpression = expression };
                Assert.Equal(expected, condition.Evaluate(Info(folder.File(name))));
            }
        }

        [Theory]
        [InlineData(".ZIP", FileTypes.Compressed)]
        [InlineData(".xyz", FileTypes.Other)]
        public void GetFileTypeKnowsTheExtension(string extension, FileTypes expected)
        {
            // GetFileType takes the extension with its dot and ignores case; an unknown extension
            // gives Other.
            Assert.Equal(expected, FileJugglerCore.FileSystem.FileType.GetFileType(extension));
        }

        /// <summary>
        /// The file holds 2048 x's. Larger than 2047 bytes holds, but larger than 2 KB does not,
        /// since 2 × 1024 = 2048 is not exceeded. Smaller than 1 KB fails because 2048 &gt; 1024,
        /// while smaller than 1 MB and 1 GB both hold.
        /// </summary>
        [Theory]
        [InlineData(FileSizeExpression.Larger, 2047, FileSizeUnit.Bytes, true)]
        [InlineData(FileSizeExpression.Larger, 2, FileSizeUnit.Kb, false)]
        [InlineData(FileSizeExpression.Smaller, 1, FileSizeUnit.Mb, true)]
        [InlineData(FileSizeExpression.Smaller, 1, FileSizeUnit.Gb, true)]
        [InlineData(FileSizeExpression.Smaller, 1, FileSizeUnit.Kb, false)]
        public void FileSizeComparesInUnitsOf1024(FileSizeExpression expression, int size, FileSizeUnit unit, bool expected)
        {
            using (var folder = new TestFolder())
            {
                var file = Info(folder.File("data.bin", new string('x', 2048)));
                Assert.Equal(expected, new FileSize { ExpressionType = expression, Size = size, Unit = unit }.Evaluate(file));
            }
        }

        /// <summary>
        /// With every time set ten days back: older than one week holds (10 &gt; 7), newer than
        /// nine days fails, older than a month fails and newer than a year holds. Older than nine
        /// days holds, and newer than one week fails.
        /// </summary>
        [Theory]
        [InlineData(typeof(FileDateCreated), FileDateInterval.Weeks, 1, Comparison.OlderThan, true)]
        [InlineData(typeof(FileDateCreated), FileDateInterval.Days, 9, Comparison.NewerThan, false)]
        [InlineData(typeof(FileDateModified), FileDateInterval.Months, 1, Comparison.OlderThan, false)]
        [InlineData(typeof(FileDateModified), FileDateInterval.Years, 1, Comparison.NewerThan, true)]
        [InlineData(typeof(FileDateAccessed), FileDateInterval.Days, 9, Comparison.OlderThan, true)]
        [InlineData(typeof(FileDateAccessed), FileDateInterval.Weeks, 1, Comparison.NewerThan, false)]
        public void FileDateComparesWithTheTimeBeforeNow(Type type, FileDateInterval interval, int number, Comparison comparison, bool expected)
        {
            using (var folder = new TestFolder())
            {
                // The file's times are set ten days back (on Linux the creation time follows the
                // modified time).
                string path = folder.File("old.txt");
                File.SetCreationTime(path, DateTime.Now.AddDays(-10));
                File.SetLastWriteTime(path, DateTime.Now.AddDays(-10));
                File.SetLastAccessTime(path, DateTime.Now.AddDays(-10));
                // Each of the three date conditions is made from its type and set through the
                // settings it shares as a FileDate.
                var condition = (FileDate)Activator.CreateInstance(type);
                condition.FileDateInterval = interval;
                condition.Number = number;
                condition.Comparison = comparison;

                Assert.Equal(expected, condition.Evaluate(Info(path)));
            }
        }

        /// <summary>
        /// Contains and NotContains ignore case, so TOTAL DUE is found and NotContains "total due"
        /// fails. The pattern due: \d+ EUR matches "due: 120 EUR".
        /// </summary>
        [Theory]
        [InlineData(FileContentSearchExpressionType.Contains, "TOTAL DUE", true)]
        [InlineData(FileContentSearchExpressionType.NotContains, "total due", false)]
        [InlineData(FileContentSearchExpressionType.Contains, "paid", false)]
        [InlineData(FileContentSearchExpressionType.MatchesRegEx, "due: \\d+ EUR", true)]
        public void FileContentsSearchesTheText(FileContentSearchExpressionType type, string expression, bool expected)
        {
            using (var folder = new TestFolder())
            {
                var file = Info(folder.File("invoice.txt", "Invoice 42\nTotal due: 120 EUR\n"));
                Assert.Equal(expected, new FileContents { ExpressionType = type, Expression = expression }.Evaluate(file));
            }
        }

        /// <summary>
        /// Each text should give 5 March 2024: the ISO date, and 05/03/2024 read day first. In the
        /// third row the impossible 31.02.2024 is passed over for "5. march 2024". A text with no
        /// date gives null.
        /// </summary>
        [Theory]
        [InlineData("Paid on 2024-03-05, thanks.", "2024-03-05")]
        [InlineData("Due 05/03/2024 at the latest", "2024-03-05")]
        [InlineData("Ref 31.02.2024, sent 5. march 2024", "2024-03-05")]
        [InlineData("Order 2024 of 12 items", null)]
        public void FileContentsFillsTheDateVariablesFromTheFirstDate(string text, string expected)
        {
            using (var folder = new TestFolder())
            {
                var file = Info(folder.File("letter.txt", text));
                // The condition is evaluated first, with an empty expression. The variables read
                // afterwards should hold the first date found in the text.
                new FileContents { ExpressionType = FileContentSearchExpressionType.Contains, Expression = "" }.Evaluate(file);

                Assert.Equal(expected, new FileContentsDateVariable().GetValue(file));
                if (expected != null)
                {
                    // The parts are the zero-padded day and month, the month's name, and the
                    // four-digit and two-digit years.
                    Assert.Equal(new[] { "05", "03", "March", "2024", "24" }, new[]
                    {
                        new FileContentsDayVariable().GetValue(file), new FileContentsMonthVariable().GetValue(file),
                        new FileContentsMonthNameVariable().GetValue(file), new FileContentsYearFourVariable().GetValue(file),
                        new FileContentsYearTwoVariable().GetValue(file)
                    });
                }
            }
        }

        [Fact]
        public void TextVariableConditionTestsTheVariableValue()
        {
            using (var folder = new TestFolder())
            {
                var file = Info(folder.File("Holiday photos.zip"));
                // The name "Holiday photos" contains PHOTO when case is ignored, and the extension
                // zip is not rar.
                var contains = new TextVariableCondition { VariableId = new FileNameVariable().Id, ExpressionType = TextSearchExpressionType.Contains, SearchText = "PHOTO" };
                var isZip = new TextVariableCondition { VariableId = new FileExtensionVariable().Id, ExpressionType = TextSearchExpressionType.Is, SearchText = "rar" };

                Assert.True(contains.Evaluate(file));
                Assert.False(isZip.Evaluate(file));
            }
        }
    }
}
