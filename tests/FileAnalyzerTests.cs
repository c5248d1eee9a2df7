/*
 * Tests that FileAnalyzer.AnalyzeFiles turns a set of picked files into a rule whose condition
 * every picked file meets and other files in the same folder do not. The cases go through its
 * choices in turn: a word shared by the names, then a common extension, then a common file type.
 * They also cover a null result when the files lie in different folders or when nothing separates
 * them from the rest of the folder.
 */
using FileJuggler.DefaultRules;
using FileJugglerCore;
using FileJugglerCore.Conditions;
using FileJugglerCore.FileSystem;
using Xunit;
using FileType = FileJugglerCore.Conditions.FileType;

namespace FileJuggler.Tests
{
    public class FileAnalyzerTests
    {
        /// <summary>
        /// Evaluates the condition through the rule's first watch directory only, so the rule must
        /// have at least one.
        /// </summary>
        private static bool Meets(Rule rule, string path)
        {
            return rule.Condition.Evaluate(new RuleFileInformation(path, rule.WatchDirectories[0], rule));
        }

        /// <summary>
        /// Fails unless the condition is a ConditionListAll that holds exactly one condition, and
        /// that condition is of type T.
        /// </summary>
        private static T SingleCondition<T>(Rule rule) where T : BaseCondition
        {
            return Assert.IsType<T>(Assert.Single(Assert.IsType<ConditionListAll>(rule.Condition).Conditions));
        }

        [Fact]
        public void SharedWordsMissingFromOtherFiles_GiveFileNameConditionMetOnlyByPickedFiles()
        {
            using (var folder = new TestFolder())
            {
                string[] picked = { folder.File("in/invoice-march.pdf"), folder.File("in/invoice-april.pdf") };
                // Shares the word march with invoice-march but not the word invoice, so only
                // invoice separates the picked files from the rest.
                string other = folder.File("in/report-march.pdf");

                Rule rule = new FileAnalyzer().AnalyzeFiles(picked);

                var name = SingleCondition<FileName>(rule);
                Assert.Equal("invoice", name.Expression);
                Assert.Equal(TextSearchExpressionType.Contains, name.ExpressionType);
                Assert.All(picked, p => Assert.True(Meets(rule, p)));
                Assert.False(Meets(rule, other));
            }
        }

        [Fact]
        public void SharedWordInsideALongerWordOfAnotherFile_IsNotUsed()
        {
            using (var folder = new TestFolder())
            {
                string[] picked = { folder.File("in/invoice-march.pdf"), folder.File("in/invoice-april.pdf") };
                // invoices contains invoice as a substring, so a plain Contains condition on
                // invoice would match it. The test only requires that whatever rule is built
                // leaves this file out.
                string other = folder.File("in/invoices.txt");

                Rule rule = new FileAnalyzer().AnalyzeFiles(picked);

                Assert.All(picked, p => Assert.True(Meets(rule, p)));
                Assert.False(Meets(rule, other));
            }
        }

        [Fact]
        public void WithoutSharedWords_SameExtensionGivesFileExtensionCondition()
        {
            using (var folder = new TestFolder())
            {
                string[] picked = { folder.File("in/one.mp3"), folder.File("in/two.mp3") };
                // No word is common to one and two, so only the shared .mp3 extension can separate
                // the picked files from three.txt.
                string other = folder.File("in/three.txt");

                Rule rule = new FileAnalyzer().AnalyzeFiles(picked);

                var extension = SingleCondition<FileExtension>(rule);
                Assert.Equal(".mp3", extension.Expression);
                Assert.Equal(TextSearchExpressionType.Is, extension.ExpressionType);
                Assert.All(picked, p => Assert.True(Meets(rule, p)));
                Assert.False(Meets(rule, other));
            }
        }

        [Fact]
        public void OtherFileWithTheExtensionInAnotherCase_GivesNoExtensionCondition()
        {
            using (var folder = new TestFolder())
            {
                string[] picked = { folder.File("in/one.mp3"), folder.File("in/two.mp3") };
                // The same extension in upper case counts as a match, so the extension does not
                // separate the files. With no shared word and the same type, null is expected.
                folder.File("in/three.MP3");

                Assert.Null(new FileAnalyzer().AnalyzeFiles(picked));
            }
        }

        [Fact]
        public void WithoutSharedWordsOrExtension_SameTypeGivesFileTypeCondition()
        {
            using (var folder = new TestFolder())
            {
                // jpg and png differ, so only their common Image type is left to build a condition
                // from.
                string[] picked = { folder.File("in/one.jpg"), folder.File("in/two.png") };
                string other = folder.File("in/three.txt");

                Rule rule = new FileAnalyzer().AnalyzeFiles(picked);

                var type = SingleCondition<FileType>(rule);
                Assert.Equal(FileTypeExpressions.Is, type.FileTypeExpression);
                Assert.Equal(FileTypes.Image, type.FileTypeSelected);
                Assert.All(picked, p => Assert.True(Meets(rule, p)));
                Assert.False(Meets(rule, other));
            }
        }

        [Fact]
        public void FilesFromTwoFolders_GiveNull()
        {
            using (var folder = new TestFolder())
            {
                // Same name in two different folders: the analyzer is expected to return null
                // instead of a rule.
                string[] picked = { folder.File("a/invoice.pdf"), folder.File("b/invoice.pdf") };

                Assert.Null(new FileAnalyzer().AnalyzeFiles(picked));
            }
        }

        [Fact]
        public void WordRepeatedInOneName_CountsOnce_SoEveryPickedFileMeetsTheRule()
        {
            using (var folder = new TestFolder())
            {
                // aa occurs twice in one name. If each occurrence counted, aa would look shared by
                // two files, and a rule built on it would miss bb.txt.
                string[] picked = { folder.File("in/aa-aa.txt"), folder.File("in/bb.txt") };
                string other = folder.File("in/cc.md");

                Rule rule = new FileAnalyzer().AnalyzeFiles(picked);

                Assert.NotNull(rule);
                Assert.All(picked, p => Assert.True(Meets(rule, p)));
                Assert.False(Meets(rule, other));
            }
        }
    }
}
