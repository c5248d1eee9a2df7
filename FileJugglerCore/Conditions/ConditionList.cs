using System.Collections.Generic;
using System.Linq;

namespace FileJugglerCore.Conditions
{
    /// <summary>
    /// A list of conditions, lists among them.
    /// </summary>
    public abstract class ConditionList : BaseCondition
    {
        public List<BaseCondition> Conditions { get; set; } = new List<BaseCondition>();

        public override object Clone()
        {
            var clone = (ConditionList)MemberwiseClone();
            clone.Conditions = Conditions.Select(c => (BaseCondition)c.Clone()).ToList();
            return clone;
        }
    }

    /// <summary>
    /// Met when every condition of the list is met, so an empty list is met by every file.
    /// </summary>
    public class ConditionListAll : ConditionList
    {
        public override bool Evaluate(RuleFileInformation file)
        {
            return Conditions.All(c => c.Evaluate(file));
        }
    }

    /// <summary>
    /// Met when one condition of the list is met.
    /// </summary>
    public class ConditionListAny : ConditionList
    {
        public override bool Evaluate(RuleFileInformation file)
        {
            return Conditions.Any(c => c.Evaluate(file));
        }
    }
}
