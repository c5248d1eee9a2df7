using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FileJuggler.ViewModels;
using FileJugglerCore;

namespace FileJuggler.RegisteredClasses
{
    /// <summary>
    /// The built-in variables, as the view models of the insert-variable menus.
    /// </summary>
    public class RegisteredVariables
    {
        public RegisteredVariables(Controller controller)
        {
            Variables = new ReadOnlyCollection<VariableViewModel>(controller.CoreConfig.CreateRegisteredVariables()
                .Select(variable => new VariableViewModel(variable)).ToList());
        }

        public ReadOnlyCollection<VariableViewModel> Variables { get; }
    }

    /// <summary>
    /// Joins AppConfig to the controller's CoreConfig the first time a registry is made, before
    /// any view model reads AppConfig.
    /// </summary>
    public abstract class RegisteredClasses
    {
        private static CoreConfig configuration;

        protected RegisteredClasses(Controller controller)
        {
            if (configuration != controller.CoreConfig)
            {
                configuration = controller.CoreConfig;
                AppConfig.SetConfiguration(configuration);
            }
        }
    }

    public class RegisteredConditions : RegisteredClasses
    {
        public RegisteredConditions(Controller controller)
            : base(controller)
        {
        }

        public List<RegisteredClassViewModel> Conditions
        {
            get { return AppConfig.RegisteredConditionViewModels; }
        }
    }

    public class RegisteredActions : RegisteredClasses
    {
        public RegisteredActions(Controller controller)
            : base(controller)
        {
        }

        public List<RegisteredClassViewModel> Actions
        {
            get { return AppConfig.RegisteredActionViewModels; }
        }
    }
}
