/*
 * Tests the move, copy, rename, delete and sort actions by making files in a TestFolder, running a
 * rule once over them and checking which files and folders are left. NewRule builds a rule that
 * watches the folder's "in" subfolder and its subfolders. Run attaches a controller that collects
 * the completion reports and alerts. Tests that check only files call RunOnce without a
 * controller. Each test disposes its folder through using.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FileJugglerCore;
using FileJugglerCore.Actions;
using FileJugglerCore.ExecutableRules;
using Xunit;

namespace FileJuggler.Tests
{
    public class ActionFileTests
    {
        /// <summary>
        /// A rule over the folder "in" (with subfolders) that runs the actions.
        /// </summary>
        internal static Rule NewRule(TestFolder folder, params BaseAction[] actions)
        {
            // The WatchDirectories initializer has no new, so the watch directory is added to the
            // rule's own collection. Actions is replaced by a new list that keeps the given order.
            return new Rule
            {
                Description = "Test",
                WatchDirectories = { new WatchDirectory { Path = folder.Combine("in"), WatchSubDirs = true } },
                Actions = actions.ToList()
            };
        }

        /// <summary>
        /// Runs the rule once on the files with a controller, and returns what it reported and
        /// the alerts it raised.
        /// </summary>
        internal static List<RuleActionsCompletedEventArgs> Run(Rule rule, out List<AlertMessageEventArgs> alerts, params string[] files)
        {
            var controller = new Controller(false);
            // The controller is set and both handlers are hooked before RunOnce, so every report
            // raised during the run reaches the lists.
            rule.SetController(controller);
            var completed = new List<RuleActionsCompletedEventArgs>();
            // An out parameter cannot be used inside a lambda, so the handler captures the local
            // raised, which refers to the same list as alerts.
            var raised = alerts = new List<AlertMessageEventArgs>();
            controller.ActionsCompleted += (sender, e) => completed.Add(e);
            controller.AlertMessage += (sender, e) => raised.Add(e);
            rule.RunOnce(files);
            return completed;
        }

        /// <summary>
        /// Columns: the handling, the reported success, whether in/a.txt is left, the text in
        /// out/a.txt and whether out/a (2).txt exists. KeepBoth moves "new" into a (2).txt and
        /// leaves "old" in place, while Novalue fails and moves nothing.
        /// </summary>
        [Theory]
        [InlineData(TargetFileExistsHandling.Novalue, false, true, "old", false)]
        [InlineData(TargetFileExistsHandling.Overwrite, true, false, "new", false)]
        [InlineData(TargetFileExistsHandling.KeepBoth, true, false, "old", true)]
        [InlineData(TargetFileExistsHandling.Skip, true, true, "old", false)]
        public void MoveHandlesAnExistingTarget(TargetFileExistsHandling handling, bool success, bool sourceStays,
            string target, bool numberedCopy)
        {
            using (var folder = new TestFolder())
            {
                string file = folder.File("in/a.txt", "new");
                folder.File("out/a.txt", "old");
                var rule = NewRule(folder, new MoveFile { TargetDirectory = folder.Combine("out"), TargetFileExists = handling });

                var completed = Run(rule, out _, file);

                Assert.Equal(success, completed.Single().Success);
                Assert.Equal(sourceStays, File.Exists(file));
                Assert.Equal(target, File.ReadAllText(folder.Combine("out/a.txt")));
                Assert.Equal(numberedCopy, File.Exists(folder.Combine("out/a (2).txt")));
            }
        }

        [Fact]
        public void MoveKeepsSubfoldersWithPlaceholdersAndRemovesTheEmptiedFolder()
        {
            using (var folder = new TestFolder())
            {
                string deep = folder.File("in/sub/deep/a.txt");
                string top = folder.File("in/b.txt");
                // *File extension* in the target becomes "txt". Keeping the subfolder structure
                // carries over the path below the watched "in" folder, so in/sub/deep/a.txt should
                // end up as out/txt/sub/deep/a.txt.
                var move = new MoveFile
                {
                    TargetDirectory = Path.Combine(folder.Combine("out"), "*File extension*"),
                    MaintainSubfolderStructure = true,
                    RemoveEmptyFolder = true
                };

                NewRule(folder, move).RunOnce(new[] { deep, top });

                Assert.True(File.Exists(folder.Combine("out/txt/sub/deep/a.txt")));
                Assert.True(File.Exists(folder.Combine("out/txt/b.txt")));
                // Only the folder the file leaves is removed: in/sub/deep goes, but its parent
                // in/sub stays even though it is now empty. The watched folder "in" also stays
                // after b.txt leaves it.
                Assert.False(Directory.Exists(folder.Combine("in/sub/deep")));
                Assert.True(Directory.Exists(folder.Combine("in/sub")));
                Assert.True(Directory.Exists(folder.Combine("in")));
            }
        }

        [Fact]
        public void CopyLeavesTheFileForTheNextActionAndKeepsBothInItsOwnFolder()
        {
            using (var folder = new TestFolder())
            {
                string file = folder.File("in/a.txt", "data");
                // The second copy goes into the file's own folder, where KeepBoth names it a
                // (2).txt. The rename still acts on the source file, which keeps its extension and
                // becomes renamed.txt.
                var rule = NewRule(folder, new CopyFile { TargetDirectory = folder.Combine("out") },
                    new CopyFile { TargetDirectory = folder.Combine("in"), TargetFileExists = TargetFileExistsHandling.KeepBoth },
                    new RenameFile { To = "renamed" });

                rule.RunOnce(new[] { file });

                Assert.Equal("data", File.ReadAllText(folder.Combine("out/a.txt")));
                Assert.Equal("data", File.ReadAllText(folder.Combine("in/a (2).txt")));
                Assert.Equal("data", File.ReadAllText(folder.Combine("in/renamed.txt")));
                Assert.False(File.Exists(file));
            }
        }

        [Fact]
        public void RenameFillsFileNameAndAudioPlaceholders()
        {
            using (var folder = new TestFolder())
            {
                string song = folder.Combine("in/song.mp3");
                Directory.CreateDirectory(folder.Combine("in"));
                // Ten copies of a 417-byte block (the 3 given bytes and 414 zeros), 4170 bytes in
                // all, make up the file that TagLib opens to save the title.
                File.WriteAllBytes(song, Enumerable.Repeat(new byte[] { 0xFF, 0xFB, 0x90 }.Concat(new byte[414]), 10).SelectMany(f => f).ToArray());
                using (var audio = TagLib.File.Create(song))
                {
                    audio.Tag.Title = "Blue: Live?";
                    audio.Save();
                }

                // Traced: *File name* gives "song", the title "Blue: Live?" loses its colon and
                // question mark, and the unset artist adds nothing. The extension is kept, so the
                // result is "song - Blue Live.mp3".
                NewRule(folder, new RenameFile { To = "*File name* - *Audio: Title**Audio: Artist*" }).RunOnce(new[] { song });

                Assert.Equal(new[] { "song - Blue Live.mp3" }, Directory.GetFiles(folder.Combine("in")).Select(Path.GetFileName));
            }
        }

        [Fact]
        public void DeleteRemovesTheFileAndItsEmptiedFolder()
        {
            using (var folder = new TestFolder())
            {
                string file = folder.File("in/sub/a.txt");

                NewRule(folder, new DeleteFile { RemoveEmptyFolder = true }).RunOnce(new[] { file });

                // The emptied in/sub is removed, but the watched "in" folder stays.
                Assert.False(Directory.Exists(folder.Combine("in/sub")));
                Assert.True(Directory.Exists(folder.Combine("in")));
            }
        }

        [Fact]
        public void SortInFoldersMovesByTypeAndKeepsAFileAlreadyThere()
        {
            using (var folder = new TestFolder())
            {
                var files = new[] { folder.File("in/a.mp3"), folder.File("in/b.JPG", "new"), folder.File("in/c.xyz") };
                folder.File("sorted/Image/b.JPG", "old");

                // Sorting by type puts a.mp3 in Audio, b.JPG in Image despite its upper-case
                // extension, and the unknown .xyz in Other. The b.JPG already in Image keeps
                // "old", and the moved file becomes b (2).JPG.
                NewRule(folder, new SortInFolders { SortType = SortType.Type, TargetDirectory = folder.Combine("sorted") }).RunOnce(files);

                Assert.True(File.Exists(folder.Combine("sorted/Audio/a.mp3")));
                Assert.Equal("old", File.ReadAllText(folder.Combine("sorted/Image/b.JPG")));
                Assert.Equal("new", File.ReadAllText(folder.Combine("sorted/Image/b (2).JPG")));
                Assert.True(File.Exists(folder.Combine("sorted/Other/c.xyz")));
                Assert.Empty(Directory.GetFiles(folder.Combine("in")));
            }
        }
    }
}
