using System;

namespace FileJugglerCore.Actions
{
    /// <summary>
    /// Something a rule does to a file. Execute throws when it fails; the rule then runs none of
    /// the later actions on that file.
    /// </summary>
    public abstract class BaseAction : ICloneable
    {
        public abstract void Execute(RuleFileInformation file);

        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }
}
