/*
 * Wraps a variable for display, copying its type, name and placeholder once at construction.
 * Name-only instances carry no variable and can group others through Children. SourceCondition
 * records which condition a variable came from.
 */
using System;
using FileJugglerCore.Variables;
using System.Collections.ObjectModel;
using FileJugglerCore.Conditions;

namespace FileJuggler.ViewModels
{
    public class VariableViewModel
    {
        public Variable Variable { get; private set; }

        public VariableType Type { get; private set; }
        public string Name { get; private set; }
        public string TextPlaceholder { get; private set; }

        public BaseCondition SourceCondition { get; set; }

        public ObservableCollection<VariableViewModel> Children { get; private set; }

        /// <summary>
        /// Dereferences the variable, so passing null throws NullReferenceException.
        /// </summary>
        public VariableViewModel(Variable variable)
        {
            Children = new ObservableCollection<VariableViewModel>();
            Variable = variable;
            Type = variable.Type;
            Name = variable.Name;
            TextPlaceholder = variable.TextPlaceholder;
        }

        /// <summary>
        /// Leaves Variable, TextPlaceholder and SourceCondition null, and Type at its default
        /// value.
        /// </summary>
        public VariableViewModel(string name)
        {
            Children = new ObservableCollection<VariableViewModel>();
            Name = name;
        }

        public VariableViewModel(BaseCondition sourceCondition, string name)
        {
            Children = new ObservableCollection<VariableViewModel>();
            Name = name;
            SourceCondition = sourceCondition;
        }

        /// <summary>
        /// Makes the same copy as the single-argument constructor, plus the source condition used
        /// when FileContentsViewModel adds variables.
        /// </summary>
        public VariableViewModel(Variable variable, BaseCondition sourceCondition)
        {
            Children = new ObservableCollection<VariableViewModel>();
            Variable = variable;
            Type = variable.Type;
            Name = variable.Name;
            TextPlaceholder = variable.TextPlaceholder;
            SourceCondition = sourceCondition;
        }
    }
}
