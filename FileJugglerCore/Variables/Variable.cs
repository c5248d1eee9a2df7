using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FileJugglerCore.Attributes;

namespace FileJugglerCore.Variables
{
    public enum VariableType
    {
        Text,
        UserCreated,
        UserCreatable
    }

    /// <summary>
    /// A value taken from a file, written in an action's text as its placeholder.
    /// </summary>
    public abstract class Variable
    {
        public Guid Id { get; set; }

        /// <summary>
        /// The user's own name for the variable; without one the class name is used.
        /// </summary>
        public string Title { get; set; }

        public VariableType Type { get; set; } = VariableType.Text;

        [XmlIgnore]
        public string Name
        {
            get
            {
                var attribute = (ClassName)GetType().GetCustomAttributes(typeof(ClassName), true).FirstOrDefault();
                return attribute != null ? attribute.Name : GetType().Name;
            }
        }

        [XmlIgnore]
        public string TextPlaceholder
        {
            get { return "*" + (string.IsNullOrEmpty(Title) ? Name : Title) + "*"; }
        }

        /// <summary>
        /// The variable's value for the file, or null when the file has none.
        /// </summary>
        public abstract string GetValue(RuleFileInformation file);
    }

    /// <summary>
    /// A variable whose value a condition finds while it evaluates the file.
    /// </summary>
    public abstract class VariableInstance : Variable
    {
        public override string GetValue(RuleFileInformation file)
        {
            string value;
            return file.VariableValues.TryGetValue(Id, out value) ? value : null;
        }
    }

    /// <summary>
    /// A variable that a condition or action refers to by id.
    /// </summary>
    public class VariableUsage
    {
        public VariableUsage(Guid variableId)
        {
            VariableId = variableId;
        }

        public Guid VariableId { get; }

        public Variable Variable { get; set; }
    }

    public interface IUsesVariables
    {
        IEnumerable<VariableUsage> GetUsedVariables();
    }
}
