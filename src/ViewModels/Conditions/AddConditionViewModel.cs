/*
 * Stateless tree item whose tree parent is the condition view model passed to its constructor.
 */
using System.Windows;
using System.Windows.Controls;
using FileJugglerCore.Actions;
using FileJugglerCore.Conditions;
using FileJugglerCore.Variables;

namespace FileJuggler.ViewModels.Conditions
{
public class AddConditionViewModel : TreeViewItemViewModel
{
    public AddConditionViewModel(BaseConditionViewModel parent)
        : base(parent)
    {
    }
}
}
