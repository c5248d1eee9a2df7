using System;

namespace FileJuggler.ViewModels.Variables
{
public class SearchVariableViewModel : BaseViewModel
{
    /// <summary>
    /// The jugglerVariable is the item in SearchableJugglerVariableViewModels and SelectedJugglerVariableViewModels
    /// and is required for both variables of type Variable and SelectedOther.
    /// </summary>
    /// <param name="variableViewModel"></param>
    /// <param name="kind"></param>
    public SearchVariableViewModel(VariableViewModel variableViewModel, SearchVariableViewModelKind kind)
    {
        Kind = kind;
        VariableViewModel = variableViewModel;

        switch (kind)
        {
            case SearchVariableViewModelKind.Variable:
                Name = variableViewModel.Name;
                Order = variableViewModel.Order;
                Group = variableViewModel.Group;
                GroupOrder = variableViewModel.GroupOrder;
                break;
            case SearchVariableViewModelKind.SelectedOther:
                // A selected Other entry is listed under the user's title instead of the class
                // name.
                Name = variableViewModel.Title;
                Group = "Other";
                // Other entries sort last among groups. A selected Other entry comes one place
                // before the Other... entry, which uses Int32.MaxValue.
                GroupOrder = Int32.MaxValue;
                Order = Int32.MaxValue - 1;
                break;
            default:
                throw new Exception("Kind not support by this constructor");
        }
    }
    
    /// <summary>
    /// This constructor is for Text type variables and the special variable Other....
    /// </summary>
    /// <param name="kind"></param>
    public SearchVariableViewModel(SearchVariableViewModelKind kind)
    {
        Kind = kind;

        switch (kind)
        {
            case SearchVariableViewModelKind.Text:
                Name = "Text";
                Group = "Text";
                // Text sorts first, as group 1 and order 1.
                GroupOrder = 1;
                Order = 1;
                break;
            case SearchVariableViewModelKind.Other:
                Name = "Other...";
                Group = "Other";
                GroupOrder = Int32.MaxValue;
                Order = Int32.MaxValue;
                break;
            default:
                throw new Exception("Kind not support by this constructor");
        }
    }

    public SearchVariableViewModelKind Kind { get; set; }

    public Guid Id
    {
        get
        {
            // Text and Other entries have no variable view model, so they report an empty Guid.
            if (variableViewModel != null)
            {
                return VariableViewModel.Id;
            }
            return Guid.Empty;
        }
    }

    private string name;
    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
            OnPropertyChanged("Name");
        }
    }

    private VariableViewModel variableViewModel;
    public VariableViewModel VariableViewModel
    {
        get { return variableViewModel; }
        private set
        {
            variableViewModel = value;
            OnPropertyChanged("VariableViewModel");
        }
    }

    private int order;
    /// <summary>
    /// Inside a group determines the listed order of the variables
    /// </summary>
    public int Order
    {
        get
        {
            return order;
        }
        set
        {
            order = value;
            OnPropertyChanged("Order");
        }
    }

    private string group;
    /// <summary>
    /// Variables are categorized by group.
    /// </summary>
    public string Group
    {
        get
        {
            return group;
        }
        set
        {
            group = value;
            OnPropertyChanged("Group");
        }
    }

    private int groupOrder;
    /// <summary>
    /// Used to determine the order of the variables groups.
    /// </summary>
    public int GroupOrder
    {
        get
        {
            return groupOrder;
        }
        set
        {
            groupOrder = value;
            OnPropertyChanged("GroupOrder");
        }
    }


}

    public enum SearchVariableViewModelKind
    {
        Variable,
        SelectedOther,
        Text,
        Other
    }
}
