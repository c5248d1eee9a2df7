/*
 * Tests the controller end to end against real folders. Rules are added through AddRule, started
 * with StartRules, and observed through the ActionsCompleted and RuleConfigurationError events and
 * through the rule and controller state after Stop. Every test runs inside a TestFolder, which
 * also becomes the configuration folder, so a later Controller built in the same test reads back
 * what an earlier one saved. The timing tests use TestFolder.WaitFor until the expected events
 * arrive, then sleep briefly to show that no further events follow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using FileJugglerCore;
using FileJugglerCore.Actions;
using FileJugglerCore.Conditions;
using FileJugglerCore.ExecutableRules;
using FileJugglerCore.Variables.FileContents;
using Xunit;

namespace FileJuggler.Tests
{
    public class ControllerTests
    {
        /// <summary>
        /// Calls SetController before adding the rule to Rules, so the rule both knows its
        /// controller and is started and saved with the others. The directories array becomes the
        /// rule's watch list, and it is empty when none are passed.
        /// </summary>
        private static Rule AddRule(Controller controller, bool enabled, params WatchDirectory[] directories)
        {
            var rule = new Rule { Description = "Test", Enabled = enabled, WatchDirectories = directories.ToList() };
            rule.SetController(controller);
            controller.Rules.Add(rule);
            return rule;
        }

        [Fact]
        public void StartedRuleProcessesExistingAndNewFilesOnce()
        {
            using (var folder = new TestFolder())
            {
                string existing = folder.File("top/existing.txt");
                // top is watched without subfolders, so this file must never be reported. deep has
                // WatchSubDirs set, so the file in deep/sub on the next line is reported.
                string outsideSubfolder = folder.File("top/sub/ignored.txt");
                string inSubfolder = folder.File("deep/sub/found.txt");
                var controller = new Controller(true);
                var rule = AddRule(controller, true,
                    new WatchDirectory { Path = folder.Combine("top") },
                    new WatchDirectory { Path = folder.Combine("deep"), WatchSubDirs = true });
                var processed = new List<string>();
                controller.ActionsCompleted += (sender, e) =>
                {
                    lock (processed) processed.Add(e.RuleActionsComplete.RuleFileInformation.OriginalFullName);
                };

                controller.StartRules();
                // Only existing.txt and found.txt exist at start, so a count of 2 shows that the
                // start-up scan ran over both watch directories.
                Assert.True(TestFolder.WaitFor(() => processed.Count == 2));
                string created = folder.File("top/created.txt");
                Assert.True(TestFolder.WaitFor(() => processed.Contains(created)));
                // Rewriting a file that was already processed, then waiting half a second, checks
                // that a change does not trigger the rule again: the count below must stay at 3.
                File.WriteAllText(existing, "changed");
                Thread.Sleep(500);
                controller.Stop();

                // Expected sorted order: deep/sub/found.txt, then top/created.txt, then
                // top/existing.txt, since all three share the folder prefix.
                Assert.Equal(new[] { inSubfolder, created, existing }, processed.Distinct().OrderBy(f => f));
                Assert.Equal(3, processed.Count);
                Assert.DoesNotContain(outsideSubfolder, processed);
                // The same three files are expected in the rule's ignore list and in the
                // controller's processed counter, and the rule must report not running after Stop.
                Assert.Equal(3, rule.State.UserIgnoreFilesCount);
                Assert.Equal(3, controller.ControllerState.Incentives.FilesProcessed);
                Assert.False(rule.Running);
            }
        }

        [Fact]
        public void ReEvaluateForgetsAndRunOnceRunsAgain()
        {
            using (var folder = new TestFolder())
            {
                string file = folder.File("in/a.txt");
                // A bare rule that is never attached to a controller; RunOnce is called on it
                // directly with one file.
                var rule = new Rule { WatchDirectories = { new WatchDirectory { Path = folder.Combine("in") } } };
                int changes = 0;
                rule.State.UserIgnoreFilesChanged += (sender, e) => changes++;

                rule.RunOnce(new[] { file });
                // Running the same file a second time still raises UserIgnoreFilesChanged, so
                // changes must reach 2.
                rule.RunOnce(new[] { file });
                Assert.True(rule.State.IsIgnored(file));
                Assert.Equal(2, changes);

                // ReEvaluate is expected to empty the ignore list and leave the rule disabled.
                rule.ReEvaluate();
                Assert.Equal(0, rule.State.UserIgnoreFilesCount);
                Assert.False(rule.Enabled);
            }
        }

        [Fact]
        public void OnlyEnabledRulesStartAndMissingFolderIsReported()
        {
            using (var folder = new TestFolder())
            {
                var controller = new Controller(false);
                var disabled = AddRule(controller, false, new WatchDirectory { Path = folder.Path });
                // Points at a folder that does not exist, so starting this enabled rule must
                // report a configuration error without StartRules throwing.
                var missing = AddRule(controller, true, new WatchDirectory { Path = folder.Combine("missing") });
                var errors = new List<RuleConfigurationErrorEventArgs>();
                controller.RuleConfigurationError += (sender, e) => errors.Add(e);

                controller.StartRules();
                controller.Stop();

                Assert.False(disabled.Running);
                // Exactly one error is expected, and it must name the missing-folder rule, not the
                // disabled one that is never started. The missing path must also appear in Log.txt
                // inside the configuration folder that TestFolder set.
                Assert.Same(missing, Assert.Single(errors).Rule);
                Assert.Contains(folder.Combine("missing"), File.ReadAllText(Path.Combine(Configuration.ConfigurationPath, "Log.txt")));
            }
        }

        [Fact]
        public void StateIsSavedSoARestartDoesNotProcessAgain()
        {
            using (var folder = new TestFolder())
            {
                string file = folder.File("in/a.txt");
                var first = new Controller(true);
                AddRule(first, true, new WatchDirectory { Path = folder.Combine("in") });
                int processed = 0;
                first.ActionsCompleted += (sender, e) => processed++;
                first.StartRules();
                Assert.True(TestFolder.WaitFor(() => processed == 1));
                first.Stop();

                // No rules are added to the second controller, so its rule, ignore list and
                // processed count can only come from what the first controller saved in the shared
                // configuration folder.
                var second = new Controller(true);
                second.ActionsCompleted += (sender, e) => processed++;
                second.StartRules();
                // Half a second without an event shows that the saved ignore list kept the file
                // from being processed again.
                Thread.Sleep(500);
                second.Stop();

                Assert.Equal(1, processed);
                Assert.True(second.Rules.Single().State.IsIgnored(file));
                Assert.Equal(1, second.ControllerState.Incentives.FilesProcessed);
            }
        }

        [Fact]
        public void UnreadableConfigurationRaisesConfigurationReadException()
        {
            using (new TestFolder())
            {
                // Writes truncated XML as the configuration file before any controller exists, so
                // the constructor's read of it must fail with ConfigurationReadException.
                File.WriteAllText(Configuration.ConfigurationFile, "<FileJugglerConfiguration><Rules>");
                Assert.Throws<ConfigurationReadException>(() => new Controller(true));
            }
        }

        [Fact]
        public void ImportAddsOnlyWhatIsNotThereYet()
        {
            using (var folder = new TestFolder())
            {
                var controller = new Controller(true);
                var kept = AddRule(controller, false);
                string export = folder.Combine("export.xml");
                // This export holds only the rule described as Test; the export from the second
                // controller overwrites it below.
                controller.ExportConfiguration(export);

                var other = new Controller(true);
                // Clears whatever the constructor loaded, so the export below holds only the two
                // rules built here.
                other.Rules.Clear();
                var added = AddRule(other, false);
                added.Description = "New";
                added.Condition = new ConditionListAny { Conditions = { new FileName { Expression = "a" } } };
                added.Actions.Add(new MoveFile { TargetDirectory = "b" });
                // This second rule takes kept's RuleId, so the import should treat it as already
                // present and skip it.
                AddRule(other, false).RuleId = kept.RuleId;
                other.Variables.Add(new FileContentsRegexVariable { Id = Guid.NewGuid(), RegularExpression = "a" });
                other.ExportConfiguration(export);

                int rules, variables;
                // Both counts are expected to be 1: the rule New and the regex variable, with the
                // rule that has the duplicate id skipped.
                controller.ImportConfiguration(export, out rules, out variables);

                Assert.Equal(1, rules);
                Assert.Equal(1, variables);
                // A fresh controller reads the saved configuration, so these checks show that the
                // import was saved with the condition, action and variable settings intact.
                var reloaded = new Controller(true);
                Assert.Equal(new[] { "Test", "New" }, reloaded.Rules.Select(r => r.Description));
                Assert.Equal("a", ((FileContentsRegexVariable)reloaded.Variables.Single()).RegularExpression);
                var condition = (ConditionListAny)reloaded.Rules[1].Condition;
                Assert.Equal("a", ((FileName)condition.Conditions.Single()).Expression);
                Assert.Equal("b", ((MoveFile)reloaded.Rules[1].Actions.Single()).TargetDirectory);
            }
        }
    }
}
