/*
 * This is a tree node for one condition. For ConditionListAll and ConditionListAny, its Children
 * hold one node per sub-condition, followed by a trailing AddConditionViewModel placeholder. Edits
 * to Children are mirrored into the list condition by ChildrenChanged, or by a full rebuild in
 * UpdateAllChildren. Picking another type from RegisteredConditions replaces the condition and
 * rebuilds both the type-specific editor and the children. A child node's property change first
 * makes its parent re-sync its list, so a replaced condition object reaches the parent's model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileJugglerCore.Conditions;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace FileJuggler.ViewModels.Conditions
{
    public class BaseConditionViewModel : TreeViewItemViewModel
    {
        private BaseCondition condition;
        private BaseConditionViewModel parentConditionViewModel;
        /// <summary>
        /// This holds one clone per condition type left behind. List types are never restored from
        /// it, but their sub-conditions are copied across.
        /// </summary>
        private Dictionary<Type, BaseCondition> conditionBackup = new Dictionary<Type, BaseCondition>();
        private ObservableCollection<KeyValuePair<String, String>> actionVariables = new ObservableCollection<KeyValuePair<String, String>>();

        private List<RegisteredClassViewModel> registeredConditions;
        private int registeredConditionsSelectedIndex;

        private object conditionViewModel;

        public BaseConditionViewModel(BaseConditionViewModel parent, BaseCondition condition, RuleViewModel ownerRule) : base(parent)
        {
            if (condition == null)
            {
                throw new ArgumentNullException("condition");
            }

            this.condition = condition;
            this.OwnerRule = ownerRule;

            IsChild = parent != null;
            this.parentConditionViewModel = parent;

            // Only a top-level list node offers the list registry; nested nodes, lists included,
            // use the general one.
            if (IsList && !IsChild)
            {
                registeredConditions = AppConfig.RegisteredConditionListViewModels;
            }
            else
            {
                registeredConditions = AppConfig.RegisteredConditionViewModels;
            }

            registeredConditionsSelectedIndex = registeredConditions.FindIndex(x => x.Type == condition.GetType());

            CreateConditionViewModel();
        }

        public RuleViewModel OwnerRule { get; set; }

        public IEnumerable<RegisteredClassViewModel> RegisteredConditions
        {
            get { return this.registeredConditions; }
        }

        public int RegisteredConditionsSelectedIndex
        {
            get
            {
                return this.registeredConditionsSelectedIndex;
            }

            set
            {
                // There is no equality check here, so every assignment runs
                // ChangeCurrentCondition; the value must index registeredConditions.
                ChangeCurrentCondition(registeredConditions[value]);
                this.registeredConditionsSelectedIndex = value;
            }
        }

        public BaseCondition Condition
        {
            get
            {
                return this.condition;
            }
        }

        public object ConditionViewModel
        {
            get
            {
                return this.conditionViewModel;
            }
        }

        private void ChangeCurrentCondition(RegisteredClassViewModel newConditionClass)
        {
            conditionBackup[condition.GetType()] = (BaseCondition)condition.Clone();
            Type type = newConditionClass.Type;

            // List types are always created fresh, so an old list backup of the same type is never
            // reused.
            if (type != typeof(ConditionListAll) && type != typeof(ConditionListAny) && conditionBackup.ContainsKey(type))
            {
                condition = (BaseCondition)conditionBackup[type].Clone();
            }
            else
            {
                condition = (BaseCondition)Activator.CreateInstance(type);
            }

            // Switching between the two list kinds carries the sub-conditions over as clones. For
            // example, an All list holding A and B becomes an Any list holding copies of A and B.
            if (type == typeof(ConditionListAll) && conditionBackup.ContainsKey(typeof(ConditionListAny)))
            {
                foreach (BaseCondition bc in (conditionBackup[typeof(ConditionListAny)] as ConditionListAny).Conditions)
                {
                    (condition as ConditionListAll).Conditions.Add((BaseCondition)bc.Clone());
                }
            }

            if (type == typeof(ConditionListAny) && conditionBackup.ContainsKey(typeof(ConditionListAll)))
            {
                foreach (BaseCondition bc in (conditionBackup[typeof(ConditionListAll)] as ConditionListAll).Conditions)
                {
                    (condition as ConditionListAny).Conditions.Add((BaseCondition)bc.Clone());
                }
            }

            CreateConditionViewModel();

            OnPropertyChanged("Condition");
            OnPropertyChanged("ConditionViewModel");
        }

        private void CreateConditionViewModel()
        {
            Type type = null;

            if (AppConfig.ConditionViewModels.ContainsKey(condition.GetType()))
            {
                type = AppConfig.ConditionViewModels[condition.GetType()];
            }

            if (type == null)
            {
                throw new Exception("No ViewModel found for this condition type:" + condition.GetType());
            }

            // The editor type must have a constructor taking the condition and this node.
            this.conditionViewModel = Activator.CreateInstance(
                       type,
                       new object[] { condition, this });

            // The handler is detached before Clear and re-attached only after the rebuild.
            // Otherwise, clearing would trigger a reset that empties the model list, and re-adding
            // would insert every condition a second time.
            this.Children.CollectionChanged -= this.ChildrenChanged;
            this.Children.Clear();

            if (IsList)
            {
                foreach (BaseCondition bc in (condition as ConditionList).Conditions)
                {
                    BaseConditionViewModel bcvm = new BaseConditionViewModel(this, bc, this.OwnerRule);
                    this.Children.Add(bcvm);
                }

                // The placeholder always stays last; CreateChildCondition relies on this by
                // inserting at Count - 1.
                this.Children.Add(new AddConditionViewModel(this));

                this.Children.CollectionChanged += this.ChildrenChanged;
            }
        }

        public void ConditionChanged()
        {
            // This is called by DescendantConditionViewModel before it raises its own change.
            OnPropertyChanged("ConditionViewModel");
        }

        public bool IsChild { get; private set; }

        private bool IsList
        {
            get
            {
                // The comparison is by exact type, so only these two classes count as lists.
                return condition.GetType() == typeof(ConditionListAll) || condition.GetType() == typeof(ConditionListAny);
            }
        }

        public void UpdateAllChildren()
        {
            if (!IsList)
            {
                return;
            }

            ConditionList listCondition = (ConditionList)condition;
            // The model list is rebuilt in child order. The exact-type check skips the
            // placeholder, so the list ends with one entry per real child node.
            listCondition.Conditions.Clear();

            foreach (TreeViewItemViewModel tivm in this.Children)
            {
                if (tivm.GetType() == typeof(BaseConditionViewModel))
                {
                    BaseConditionViewModel bcvm = (BaseConditionViewModel)tivm;
                    listCondition.Conditions.Add(bcvm.Condition);
                }
            }

            OnPropertyChanged("Children");
        }

        private void ChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!IsList)
            {
                return;
            }

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (BaseConditionViewModel bcvm in e.NewItems)
                {
                    // An index at or past the model count appends. For example, inserting before
                    // the placeholder in A, B, Add gives index 2 with two conditions, so the new
                    // one is appended.
                    if (e.NewStartingIndex >= (condition as ConditionList).Conditions.Count)
                    {
                        (condition as ConditionList).Conditions.Add(bcvm.condition);
                    }
                    else
                    {
                        (condition as ConditionList).Conditions.Insert(e.NewStartingIndex, bcvm.condition);
                    }
                }

                OnPropertyChanged("Children");
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (BaseConditionViewModel bcvm in e.OldItems)
                {
                    (condition as ConditionList).Conditions.Remove(bcvm.condition);
                    // Variables tied to the removed condition are also dropped from the owning
                    // rule.
                    this.OwnerRule.RemoveVariables(bcvm.condition);
                }

                OnPropertyChanged("Children");
            }
            else
            {
                // Move, Replace and Reset have no incremental handling, so the whole list is
                // rebuilt from Children.
                this.UpdateAllChildren();
            }
        }

        public void CreateChildCondition()
        {
            if (!IsList)
            {
                return;
            }

            // At least one real child exists besides the placeholder, so the new child is a clone
            // of the last real one, at Children[Count - 2].
            if (this.Children.Count >= 2)
            {
                this.Children.Insert(this.Children.Count - 1, new BaseConditionViewModel(this, (BaseCondition)(this.Children[this.Children.Count - 2] as BaseConditionViewModel).condition.Clone(), this.OwnerRule));
            }
            else
            {
                // Only the placeholder exists, so a default FileName condition is added.
                this.Children.Insert(this.Children.Count - 1, new BaseConditionViewModel(this, new FileName(), this.OwnerRule));
            }
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            // A child's condition object may have been replaced, for example by a type change. The
            // parent's list is re-synced first so it holds the current object.
            if (IsChild)
            {
                (this.Parent as BaseConditionViewModel).UpdateAllChildren();
            }

            base.OnPropertyChanged(propertyName);
        }
    }
}
