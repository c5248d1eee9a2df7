using System;

namespace FileJugglerCore.Attributes
{
    /// <summary>
    /// The name a class is shown with; a variable's placeholder is its name between stars.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ClassName : Attribute
    {
        public ClassName(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ClassOrder : Attribute
    {
        public ClassOrder(int order)
        {
            Order = order;
        }

        public int Order { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ClassGroupName : Attribute
    {
        public ClassGroupName(string group)
        {
            Group = group;
        }

        public string Group { get; }
    }

    /// <summary>
    /// The kind of condition that tests a variable's value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class VariableConditionType : Attribute
    {
        public VariableConditionType(Type conditionType)
        {
            ConditionType = conditionType;
        }

        public Type ConditionType { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class VariableConditionPrimary : Attribute
    {
        public VariableConditionPrimary(bool primary)
        {
            Primary = primary;
        }

        public bool Primary { get; }
    }
}
