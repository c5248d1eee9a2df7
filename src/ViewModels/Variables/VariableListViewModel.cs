using FileJugglerCore.Variables;

namespace FileJuggler.ViewModels.Variables
{

/// <summary>
/// This is the view model for a variable entry. In the Variable Window there are two lists
/// variables: The Document Properties, and User Properties. Both lists of variables can contain
/// VariableListViewModel objects.
/// </summary>
public class VariableListViewModel : TreeViewItemViewModel
{
    public VariableListViewModel(VariableViewModel variableViewModel, TreeViewItemViewModel parent)
        : base(parent)
    {
        this.variableViewModel = variableViewModel;
    }
    
    private VariableViewModel variableViewModel;
    public VariableViewModel VariableViewModel
    {
        get
        {
            return variableViewModel;
        }
        set
        {
            variableViewModel = value;
            // Every derived property depends on the wrapped view model, so all of them are raised
            // when it is replaced.
            OnPropertyChanged("Type");
            OnPropertyChanged("Title");
            OnPropertyChanged("Group");
            OnPropertyChanged("IsVariable");
            OnPropertyChanged("UserCreated");
            OnPropertyChanged("UserCreatable");
        }
    }
    
    public VariableType Type
    {
        get
        {
            return variableViewModel.Type;
        }
    }

    public string Title
    {
        get
        {
            // A variable without its own title falls back to its class name.
            if (string.IsNullOrEmpty(variableViewModel.Title))
            {
                return variableViewModel.Name;
            }
            return variableViewModel.Title;
        }
    }

    public string Group
    {
        get
        {
            return variableViewModel.Group;
        }
    }

    /// <summary>
    /// This is always true, which tells list variable entries apart from group nodes in bindings.
    /// </summary>
    public bool IsVariable
    {
        get
        {
            return true;
        }
    }

    public bool UserCreated
    {
        get
        {
            return this.variableViewModel.Type == VariableType.UserCreated;
        }
        
    }

    /// <summary>
    /// If true, variable can be renamed and is enabled for editing
    /// </summary>
    public bool UserCreatable
    {
        get
        {
            return this.variableViewModel.Type == VariableType.UserCreatable;
        }
    }
}
}
