/*
 * Tests the actions that run a command, unpack an archive, raise a notification and upload a note,
 * each on a rule from ActionFileTests.NewRule. Command output and failures are read back from
 * Log.txt in Configuration.ConfigurationPath. The upload is checked in the folders the note
 * service keeps under its host.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using FileJugglerCore;
using FileJugglerCore.Actions;
using FileJugglerCore.Actions.Evernote;
using FileJugglerCore.ExecutableRules;
using Xunit;

namespace FileJuggler.Tests
{
    public class ActionProcessTests
    {
        [Fact]
        public void RunCommandWritesItsOutputIntoTheLog()
        {
            using (var folder = new TestFolder())
            {
                string file = folder.File("in/my file.txt", "contents");
                // The placeholders fill the command with "my file" and "txt", and the quotes keep
                // the name and its space together. The log should then hold both the file's text
                // and "[my file]".
                var rule = ActionFileTests.NewRule(folder, new RunCommand { Command = "cat \"*File name*.*File extension*\"; echo \"[*File name*]\"" });

                var completed = ActionFileTests.Run(rule, out _, file);

                Assert.True(completed.Single().Success);
                string log = File.ReadAllText(Path.Combine(Configuration.ConfigurationPath, "Log.txt"));
                Assert.Contains("contents", log);
                Assert.Contains("[my file]", log);
            }
        }

        [Fact]
        public void FailingExitCodeFailsTheActionAndSkipsTheNext()
        {
            using (var folder = new TestFolder())
            {
                string file = folder.File("in/a.txt");
                // Exit code 3 makes the command fail, so the DeleteFile after it is expected not
                // to run.
                var rule = ActionFileTests.NewRule(folder, new RunCommand { Command = "echo oops; exit 3" }, new DeleteFile());

                var completed = ActionFileTests.Run(rule, out var alerts, file);

                Assert.False(completed.Single().Success);
                Assert.True(alerts.Single().IsError);
                // The alert header is the rule's Description, and the message starts with the
                // file's path and a colon.
                Assert.Equal("Test", alerts.Single().MessageHeader);
                Assert.Contains(file + ": ", alerts.Single().Message);
                // The report lists no completed actions, and the file is still there because the
                // delete was skipped.
                Assert.Empty(completed.Single().RuleActionsComplete.Actions);
                Assert.True(File.Exists(file));
                string log = File.ReadAllText(Path.Combine(Configuration.ConfigurationPath, "Log.txt"));
                Assert.Contains("oops", log);
                Assert.Contains("exited with the code 3", log);
            }
        }

        [Fact]
        public void ExtractUnpacksAZipBesideIt()
        {
            using (var folder = new TestFolder())
            {
                string archive = folder.Combine("in/pack.zip");
                Directory.CreateDirectory(folder.Combine("in"));
                using (var zip = ZipFile.Open(archive, ZipArchiveMode.Create))
                {
                    using (var writer = new StreamWriter(zip.CreateEntry("a.txt").Open())) writer.Write("first");
                    using (var writer = new StreamWriter(zip.CreateEntry("sub/b.txt").Open())) writer.Write("second");
                }

                // Extract should unpack into a folder named after the archive without its
                // extension, in/pack. It keeps the sub/ path of the second entry and leaves the
                // zip in place.
                ActionFileTests.NewRule(folder, new Extract()).RunOnce(new[] { archive });

                Assert.Equal("first", File.ReadAllText(folder.Combine("in/pack/a.txt")));
                Assert.Equal("second", File.ReadAllText(folder.Combine("in/pack/sub/b.txt")));
                Assert.True(File.Exists(archive));
            }
        }

        [Fact]
        public void NotifyMeRaisesAnAlertNamingTheFile()
        {
            using (var folder = new TestFolder())
            {
                string file = folder.File("in/report.pdf");
                // This controller is made with true, not the false used by ActionFileTests.Run,
                // and its own handler collects the alert.
                var controller = new Controller(true);
                var alerts = new List<AlertMessageEventArgs>();
                controller.AlertMessage += (sender, e) => alerts.Add(e);
                var rule = ActionFileTests.NewRule(folder, new NotifyMe());
                rule.SetController(controller);

                rule.RunOnce(new[] { file });

                Assert.Equal("Test", alerts.Single().MessageHeader);
                Assert.Contains("report.pdf", alerts.Single().Message);
                Assert.False(alerts.Single().IsError);
            }
        }

        [Fact]
        public void CreateEvernoteUploadsTheFileIntoTheChosenNotebook()
        {
            using (var folder = new TestFolder())
            {
                string file = folder.File("in/receipt.txt", "paid");
                // A non-empty token is saved first. The note service accepts any non-empty token
                // and gives a new account a default notebook, which the test picks as the target.
                new ProtectedUserData().SaveProtectedString(new KeyValuePair<string, string>("EvernoteAuthToken", "token"));
                var notebook = new EvernoteNotebookList("token").Notebooks.Single(n => n.Default);
                // The tags "bills, 2024 ," should become bills and 2024, with the spaces trimmed.
                var rule = ActionFileTests.NewRule(folder, new CreateEvernote { NotebookGuid = notebook.Guid, Tags = "bills, 2024 ," });

                var completed = ActionFileTests.Run(rule, out _, file);

                Assert.True(completed.Single().Success);
                // Single checks that exactly one note folder was made in the notebook.
                // XmlSerializer writes note.xml, so the title is the file name with its extension
                // and each tag is a string element.
                string note = Directory.GetDirectories(Path.Combine(EvernoteConfiguration.EvernoteHost, notebook.Guid)).Single();
                Assert.Equal("paid", File.ReadAllText(Path.Combine(note, "receipt.txt")));
                string sidecar = File.ReadAllText(Path.Combine(note, "note.xml"));
                Assert.Contains("<Title>receipt.txt</Title>", sidecar);
                Assert.Contains("<string>bills</string>", sidecar);
                Assert.Contains("<string>2024</string>", sidecar);
                // An empty token should leave the notebook list in its error state.
                Assert.True(new EvernoteNotebookList("").Error);
            }
        }
    }
}
