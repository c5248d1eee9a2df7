/*
 * Wraps a Variable for display and reads its descriptive metadata from attributes on the
 * variable's runtime type: name and group are required, while order, condition type and primary
 * flag are optional. The constructor must set Variable first, then take its type, then read
 * attributes, since each step uses the one before. Title changes are announced, Id and Type write
 * through silently, and the attribute-derived values stay fixed after construction.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using FileJuggler.Annotations;
using FileJugglerCore.Attributes;
using FileJugglerCore.Variables;

namespace FileJuggler.ViewModels.Variables
{
/// <summary>
/// This is the view model responsible for display variables in the Variable window. This can either display
/// built in variables or user generated variables
/// </summary>
public class VariableViewModel : INotifyPropertyChanged
{
    private readonly MemberInfo memberInfo;
    private Type conditionType;

    public VariableViewModel(Variable variable)
    {
        Variable = variable;

        // Uses the runtime type, so attributes on the concrete subclass are read; the inherit flag
        // used below also picks up ones declared on base classes.
        memberInfo = Variable.GetType();

        GetAttributeValues();
    }

    public Variable Variable { get; }

    private bool primary = false;

    private string name = "Unnamed variable";

    private string group = "Ungrouped variables";

    /// <summary>
    /// Kept when no ClassOrder attribute is present; as the largest int, it puts such variables
    /// last in an ascending sort.
    /// </summary>
    private int order = Int32.MaxValue;

    public Guid Id  // needed for XML Serialization
    {
        get
        {
            return Variable.Id;
        }
        set
        {
            Variable.Id = value;
        }
    }

    public string Title
    {
        get
        {
            return Variable.Title;
        }
        set
        {
            Variable.Title = value;
            OnPropertyChanged("Title");
        }
    }

    public VariableType Type
    {
        get
        {
            return Variable.Type;
        }
        set
        {
            // Unlike Title, no change is raised here, so bound views won't refresh on a Type
            // change.
            Variable.Type = value;
        }
    }

    /// <summary>
    /// The generic name for the variable, ie: the name of the class
    /// </summary>
    public string Name
    {
        get
        {
            return name;
        }
    }

    public int GroupOrder
    {
        get
        {
            // Fixed ranking of the known group names, so "Dates" gives 2. Any other name throws,
            // including the default "Ungrouped variables", so a new ClassGroupName value must also
            // be added here.
            switch (Group)
            {
                case "File name and path":
                    return 1;
                case "Dates":
                    return 2;
                case "Custom date and time":
                    return 3;
                case "File contents":
                    return 4;
                case "PDF Properties":
                    return 5;
                case "Audio":
                    return 6;
                case "Image":
                    return 7;
                default:
                    throw new Exception("Cannot find group order for variable group name: " + Group);
            }
        }
    }

    public string Group
    {
        get
        {
            return group;
        }
    }

    public int Order
    {
        get { return order; }
    }

    /// <summary>
    /// If this variable can participate in a condition, this attribute describes the type of condition.
    /// </summary>
    public Type ConditionType
    {
        get { return conditionType; }
    }

    public bool Primary
    {
        get { return primary; }
    }

    private void GetAttributeValues()
    {
        // Name, required
        var attributes = memberInfo.GetCustomAttributes(typeof(ClassName), true);

        // Zero or several ClassName attributes both land in the throw below; exactly one is
        // required.
        if (attributes.Length == 1)
        {
            var attribute = attributes[0] as ClassName;

            if (attribute != null)
            {
                name = attribute.Name;
            }
        }
        else
        {
            throw new Exception("Variable: "
                                + Variable.GetType()
                                + " missing required attribute ClassName");
        }

        // Order
        attributes = memberInfo.GetCustomAttributes(typeof(ClassOrder), true);

        // Optional: with no match, order keeps its default.
        if (attributes.Length == 1)
        {
            var attribute = attributes[0] as ClassOrder;

            if (attribute != null)
            {
                order = attribute.Order;
            }
        }

        // Group, required
        attributes = memberInfo.GetCustomAttributes(typeof(ClassGroupName), true);

        // Same required-once rule as the name; the group must also be one that GroupOrder knows,
        // or reading GroupOrder later throws.
        if (attributes.Length == 1)
        {
            var attribute = attributes[0] as ClassGroupName;

            if (attribute != null)
            {
                group = attribute.Group;
            }
        }
        else
        {
            throw new Exception("Variable: "
                                + Variable.GetType()
                                + " missing required attribute ClassGroupName");
        }

        // Condition type, not required
        attributes = memberInfo.GetCustomAttributes(typeof(VariableConditionType), true);

        // Optional: conditionType stays null and primary stays false when their attributes are
        // absent or repeated.
        if (attributes.Length == 1)
        {
            var attribute = attributes[0] as VariableConditionType;

            if (attribute != null)
            {
                conditionType = attribute.ConditionType;
            }
        }

        // Primary
        attributes = memberInfo.GetCustomAttributes(typeof(VariableConditionPrimary), true);

        if (attributes.Length == 1)
        {
            var attribute = attributes[0] as VariableConditionPrimary;

            if (attribute != null)
            {
                primary = attribute.Primary;
            }
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;	// PropertyChanged is bound in XAML, so must be public

    [NotifyPropertyChangedInvocator]
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        // Copying the handler to a local keeps a concurrent unsubscribe from nulling it between
        // the check and the call.
        var handler = PropertyChanged;

        if (handler != null)
        {
            handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
}
