/*
 * Lets the user pick a variable from a button's context menu and writes its placeholder into a
 * linked VariableTextBox. The host supplies the list through Variables and the receiving box
 * through TargetVariableTextBox. ButtonClick only opens the menu. The InsertVariable command is
 * created once in the constructor and passes its argument to DoInsertVariable, which edits the
 * target box.
 */
using FileJuggler.ViewModels;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FileJuggler.Controls
{
    /// <summary>
    /// Interaction logic for InsertVariables.xaml
    /// </summary>
    public partial class InsertVariables : UserControl
    {
        #region DependencyProperties

        private static readonly DependencyProperty VariablesProperty
            = DependencyProperty.Register("Variables", typeof(ObservableCollection<VariableViewModel>), typeof(InsertVariables),
                                          new UIPropertyMetadata(null, null));

        /// <summary>
        /// The host sets this to the box that receives inserted text. Because BindsTwoWayByDefault
        /// is false, a binding to it stays one-way unless the binding asks for two-way.
        /// </summary>
        private static readonly DependencyProperty TargetVariableTextBoxProperty
           = DependencyProperty.Register("TargetVariableTextBox", typeof(VariableTextBox), typeof(InsertVariables),
                                        new FrameworkPropertyMetadata(null)
                                        {
                                            BindsTwoWayByDefault = false
                                        });

        private static readonly DependencyProperty InsertVariableCommandProperty
            = DependencyProperty.Register("InsertVariable", typeof(ICommand), typeof(InsertVariables), new UIPropertyMetadata(null, null));

        #endregion DependencyProperties

        /// <summary>
        /// Constructor
        /// </summary>
        public InsertVariables()
        {
            InitializeComponent();

            //Create Commands
            InsertVariable = new ViewModels.RelayCommand(DoInsertVariable) { IsEnabled = true };
        }

        #region Properties

        public ObservableCollection<VariableViewModel> Variables
        {
            get { return (ObservableCollection<VariableViewModel>)GetValue(VariablesProperty); }
            set { SetValue(VariablesProperty, value); }
        }

        public VariableTextBox TargetVariableTextBox
        {
            get { return (VariableTextBox)GetValue(TargetVariableTextBoxProperty); }
            set { SetValue(TargetVariableTextBoxProperty, value); }
        }

        public ICommand InsertVariable
        {
            get { return (ICommand)GetValue(InsertVariableCommandProperty); }
            private set { SetValue(InsertVariableCommandProperty, value); }
        }



        #endregion Properties

        #region Methods

        public void DoInsertVariable(object parameter)
        {
            // The type test is exact, so a subclass of VariableViewModel is ignored along with any
            // other kind of argument.
            if (parameter.GetType() != typeof(VariableViewModel))
                return;

            VariableViewModel varVm = (VariableViewModel)parameter;
            // Every asterisk is removed from the placeholder before it is inserted, e.g. "*Name*"
            // becomes "Name".
            TargetVariableTextBox.InsertVariable(varVm.TextPlaceholder.Replace("*", ""));
        }

        private void ButtonClick(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            // The menu is anchored to the clicked button and opened in code, so an ordinary click
            // shows it. A context menu otherwise opens only on a right click.
            button.ContextMenu.PlacementTarget = button;
            button.ContextMenu.IsOpen = true;
        }


        #endregion Methods
    }
}
