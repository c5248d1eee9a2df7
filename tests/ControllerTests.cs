using System.IO;
using System.Linq;
using FileJugglerCore;
using FileJugglerCore.Conditions;
using Xunit;

namespace FileJuggler.Tests
{
    public class ControllerTests
    {
        [Fact]
        public void EmptyRuleMatchesEveryFile()
        {
            using (var folder = new TestFolder())
            {
                var rule = new Rule();
                string file = folder.File("a.txt");
                Assert.True(rule.Condition.Evaluate(new RuleFileInformation(file, null, rule)));
                Assert.IsType<ConditionListAll>(rule.Condition);
            }
        }
    }
}
