using System;

namespace FileJugglerCore.Conditions
{
    /// <summary>
    /// A test that a file meets or not.
    /// </summary>
    public abstract class BaseCondition : ICloneable
    {
        public abstract bool Evaluate(RuleFileInformation file);

        /// <summary>
        /// A deep copy; conditions that hold other objects copy them too.
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }
}
