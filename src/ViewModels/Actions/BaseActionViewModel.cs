/*
 * Wraps one action for editing and lets the user switch its type by picking an index into
 * AppConfig.RegisteredActionViewModels. The constructor records the index of the current type and
 * builds a type-specific child view model, passing it the action and this object. The child
 * reports edits through DescendantChanged. Changing the index swaps the action, restoring an
 * earlier copy of that type when one exists, then rebuilds the child view model.
 */
using System;
using System.Collections.Generic;
using FileJugglerCore.Actions;

namespace FileJuggler.ViewModels.Actions
{
    public class BaseActionViewModel : BaseViewModel
    {
        private int registeredActionsSelectedIndex;

        private BaseAction action;
        private object descendantViewModel;

        /// <summary>
        /// Keyed by action type, this holds a clone of the last action left behind for each type.
        /// Restoring clones it again, so later edits never alter the stored copy.
        /// </summary>
        private Dictionary<Type, BaseAction> actionBackup = new Dictionary<Type, BaseAction>();

        public BaseActionViewModel(BaseAction action, RuleViewModel ownerRule)
        {
            this.action = action;
            this.OwnerRule = ownerRule;

            // FindIndex gives -1 when the action's type is not registered.
            registeredActionsSelectedIndex = AppConfig.RegisteredActionViewModels.FindIndex(x => x.Type == action.GetType());

            CreateDescendantViewModel();
        }

        public RuleViewModel OwnerRule { get; set; }

        public BaseAction Action
        {
            get
            {
                return this.action;
            }
        }

        public IEnumerable<RegisteredClassViewModel> RegisteredActions
        {
            get { return AppConfig.RegisteredActionViewModels; }
        }

        public int RegisteredActionsSelectedIndex
        {
            get
            {
                return this.registeredActionsSelectedIndex;
            }

            set
            {
                if (value != this.registeredActionsSelectedIndex)
                {
                    // The value indexes RegisteredActionViewModels directly, so it must lie within
                    // that list's range.
                    ChangeCurrentAction(AppConfig.RegisteredActionViewModels[value]);
                    this.registeredActionsSelectedIndex = value;
                }
            }
        }

        public object DescendantViewModel
        {
            get
            {
                return this.descendantViewModel;
            }
        }

        private void ChangeCurrentAction(RegisteredClassViewModel newActionClass)
        {
            // The outgoing action is saved before being replaced, so switching A to B and back to
            // A gives A's earlier settings.
            actionBackup[action.GetType()] = (BaseAction)action.Clone();
            Type type = newActionClass.Type;

            if (actionBackup.ContainsKey(type))
            {
                action = (BaseAction)actionBackup[type].Clone();
            }
            else
            {
                // With no backup of this type, a default instance is created through its
                // parameterless constructor.
                action = (BaseAction)Activator.CreateInstance(type);
            }

            OnPropertyChanged("Action");
            CreateDescendantViewModel();
        }

        private void CreateDescendantViewModel()
        {
            Type type = null;

            if (AppConfig.ActionViewModels.ContainsKey(action.GetType()))
            {
                type = AppConfig.ActionViewModels[action.GetType()];
            }

            if (type == null)
            {
                throw new Exception("No ViewModel found for this action type: " + action.GetType());
            }

            // The registered view model type must have a constructor taking the action and this
            // view model, as DummyActionViewModel does.
            this.descendantViewModel = Activator.CreateInstance(
                type,
                new object[] { this.action, this });

            OnPropertyChanged("DescendantViewModel");
        }

        public void DescendantChanged()
        {
            OnPropertyChanged("DescendantViewModel");
        }
    }
}
