using System.Linq;
using System.Windows;
using System.Windows.Controls;
using FileJuggler.ViewModels;
using FileJugglerCore;

namespace FileJuggler.Controls
{
    /// <summary>
    /// The rules of the controller, with their enabled box; opens a rule in a tab of the main
    /// window.
    /// </summary>
    public partial class RuleListView : UserControl
    {
        public RuleListView()
        {
            InitializeComponent();
        }

        private ControllerViewModel ControllerViewModel
        {
            get { return (ControllerViewModel)DataContext; }
        }

        /// <summary>
        /// Selects the rule's tab, or opens one for it.
        /// </summary>
        public void EditRule(RuleListRuleViewModel ruleListRuleViewModel)
        {
            var tabControl = ((MainWindow)Window.GetWindow(this)).mainTabControl;
            var tab = tabControl.Items.OfType<BrowseTabItem>()
                .FirstOrDefault(item => ((RuleViewModel)item.DataContext).Rule == ruleListRuleViewModel.Rule);
            if (tab == null)
            {
                tab = new BrowseTabItem { DataContext = new RuleViewModel(ruleListRuleViewModel.Rule, ControllerViewModel) };
                tabControl.Items.Add(tab);
            }
            tabControl.SelectedItem = tab;
        }

        private void NewRuleClick(object sender, RoutedEventArgs e)
        {
            ControllerViewModel.AddRule(new Rule { Description = "New rule" });
            EditRule(ControllerViewModel.Rules.Last());
        }

        private void EditRuleClick(object sender, RoutedEventArgs e)
        {
            if (rulesListView.SelectedItem is RuleListRuleViewModel rule)
            {
                EditRule(rule);
            }
        }
    }
}
