using System;
using System.Collections.ObjectModel;
using System.Linq;
using FileJugglerCore.Conditions;

namespace FileJugglerCore
{
    /// <summary>
    /// The kinds of condition, action and variable that the engine knows. The editor offers the
    /// registered conditions and actions; all of them, with the variables, may be stored in the
    /// configuration.
    /// </summary>
    public class CoreConfig
    {
        public ReadOnlyCollection<Type> RegisteredConditions { get; } = Array.AsReadOnly(new[]
        {
            typeof(ConditionListAll),
            typeof(ConditionListAny),
        });

        public ReadOnlyCollection<Type> RegisteredActions { get; } = Array.AsReadOnly(new Type[]
        {
        });

        /// <summary>
        /// Built-in variables, offered for the placeholders of every rule.
        /// </summary>
        public ReadOnlyCollection<Type> RegisteredVariables { get; } = Array.AsReadOnly(new Type[]
        {
        });

        /// <summary>
        /// Variables that a user creates or a condition adds; they are stored with the
        /// configuration.
        /// </summary>
        public ReadOnlyCollection<Type> StoredVariables { get; } = Array.AsReadOnly(new Type[]
        {
        });

        /// <summary>
        /// Every type the configuration file may hold below its declared types.
        /// </summary>
        public Type[] SerializedTypes
        {
            get { return RegisteredConditions.Concat(RegisteredActions).Concat(StoredVariables).ToArray(); }
        }
    }
}
