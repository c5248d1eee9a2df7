/*
 * Keeps the editor's lookup tables for condition and action types: display names, group keys,
 * view-model types and XAML view dictionaries. SetConfiguration must be called first. It stores
 * the core configuration and fills the tables in order: names and groups come from fixed lists,
 * and view models and views come from the configuration's registered types. View models are found
 * by naming convention, using the type's simple name plus "ViewModel" in a fixed namespace, and
 * views by loading a XAML file named after the type. The picker lists of registered types are
 * built lazily on first read from the registered types and the name and group tables, then cached.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FileJugglerCore;
using System.Windows;
using FileJugglerCore.Conditions;
using FileJugglerCore.Actions;
using FileJuggler.ViewModels;

namespace FileJuggler
{
    public static class AppConfig
    {
        /// <summary>
        /// Null until SetConfiguration runs; RegisteredConditions, RegisteredActions and the
        /// view-model and view builders all dereference it, so calling them earlier throws
        /// NullReferenceException.
        /// </summary>
        static CoreConfig config;
        /// <summary>
        /// These caches are filled on the first read of the matching property and are never reset,
        /// so a later SetConfiguration call does not rebuild them.
        /// </summary>
        static List<RegisteredClassViewModel> registeredConditionViewModels;
        static List<RegisteredClassViewModel> registeredConditionListViewModels;
        static List<RegisteredClassViewModel> registeredActionViewModels;

        /// <summary>
        /// Must run before any other member is read. The config is stored first because the
        /// view-model and view steps iterate its registered types, while the name and group steps
        /// do not need it. If a step throws, every step after it is left unset.
        /// </summary>
        public static void SetConfiguration(CoreConfig configuration)
        {
            config = configuration;

            SetConditionNames();
            SetConditionGroups();
            SetConditionViewModels();
            SetConditionViews();

            SetActionNames();
            SetActionGroups();
            SetActionViewModels();
            SetActionViews();
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate type, so each type appears once. The two
        /// condition-list types must stay here because RegisteredConditionListViewModels looks them
        /// up by key.
        /// </summary>
        static void SetConditionNames()
        {
            var typeNames = new Dictionary<Type, string>();
            typeNames.Add(typeof(ConditionListAll), "All of the following");
            typeNames.Add(typeof(ConditionListAny), "Any of the following");
            typeNames.Add(typeof(FileName), "File name");
            typeNames.Add(typeof(FileExtension), "File extension");
            typeNames.Add(typeof(FileType), "File type");
            typeNames.Add(typeof(FileSize), "File size");
            typeNames.Add(typeof(FileContents), "File contents");
            typeNames.Add(typeof(FileDateCreated), "File created");
            typeNames.Add(typeof(FileDateModified), "File modified");
            typeNames.Add(typeof(FileDateAccessed), "File accessed");
            typeNames.Add(typeof(TextVariableCondition), "Variable");
            ConditionNames = typeNames;
        }

        /// <summary>
        /// Group keys are passed as given to each RegisteredClassViewModel; every registered
        /// condition needs an entry, or EnumerateRegisteredConditions throws.
        /// </summary>
        static void SetConditionGroups()
        {
            var typeGroups = new Dictionary<Type, string>();
            typeGroups.Add(typeof(ConditionListAll), "");
            typeGroups.Add(typeof(ConditionListAny), "");
            typeGroups.Add(typeof(FileName), "1");
            typeGroups.Add(typeof(FileExtension), "1");
            typeGroups.Add(typeof(FileType), "1");
            typeGroups.Add(typeof(FileSize), "1");
            typeGroups.Add(typeof(FileContents), "1");
            typeGroups.Add(typeof(FileDateCreated), "2");
            typeGroups.Add(typeof(FileDateModified), "2");
            typeGroups.Add(typeof(FileDateAccessed), "2");
            typeGroups.Add(typeof(TextVariableCondition), "1");
            ConditionGroups = typeGroups;
        }

        public static ReadOnlyCollection<Type> RegisteredConditions
        {
            get
            {
                return config.RegisteredConditions;
            }
        }

        public static ReadOnlyCollection<Type> RegisteredActions
        {
            get
            {
                return config.RegisteredActions;
            }
        }

        public static Dictionary<Type, string> ConditionNames { get; private set; }
        public static Dictionary<Type, string> ActionNames { get; private set; }

        public static Dictionary<Type, string> ConditionGroups { get; private set; }
        public static Dictionary<Type, string> ActionGroups { get; private set; }

        public static Dictionary<Type, Type> ConditionViewModels { get; private set; }
        public static Dictionary<Type, Type> ActionViewModels { get; private set; }

        public static ResourceDictionary ConditionViews { get; private set; }
        public static ResourceDictionary ActionViews { get; private set; }

        public static List<RegisteredClassViewModel> RegisteredConditionViewModels
        {
            get
            {
                if (registeredConditionViewModels == null)
                    EnumerateRegisteredConditions();
                return registeredConditionViewModels;
            }
        }

        /// <summary>
        /// Builds one picker entry per registered condition in the configuration's order; for
        /// example, FileName becomes an entry named "File name" in group "1". A registered type
        /// missing from either table throws a plain Exception. The field is assigned before the
        /// loop, so after such a throw it holds the entries made so far, and later reads of
        /// RegisteredConditionViewModels return that partial list without retrying.
        /// </summary>
        static void EnumerateRegisteredConditions()
        {
            registeredConditionViewModels = new List<RegisteredClassViewModel>();
            foreach (var condition in RegisteredConditions)
            {
                if (!ConditionNames.ContainsKey(condition))
                    throw new Exception("No name for condition: " + condition);
                if (!ConditionGroups.ContainsKey(condition))
                    throw new Exception("No group for condition: " + condition);
                registeredConditionViewModels.Add(new RegisteredClassViewModel(condition, ConditionNames[condition], ConditionGroups[condition]));
            }
        }

        /// <summary>
        /// Built from the two list types directly, whether or not the configuration registers them.
        /// It needs ConditionNames and ConditionGroups to be filled, so it throws if read before
        /// SetConfiguration.
        /// </summary>
        public static List<RegisteredClassViewModel> RegisteredConditionListViewModels
        {
            get
            {
                if (registeredConditionListViewModels == null)
                {
                    var list = new List<RegisteredClassViewModel>();
                    list.Add(new RegisteredClassViewModel(typeof(ConditionListAll), ConditionNames[typeof(ConditionListAll)], ConditionGroups[typeof(ConditionListAll)]));
                    list.Add(new RegisteredClassViewModel(typeof(ConditionListAny), ConditionNames[typeof(ConditionListAny)], ConditionGroups[typeof(ConditionListAny)]));
                    registeredConditionListViewModels = list;
                }
                return registeredConditionListViewModels;
            }
        }

        public static List<RegisteredClassViewModel> RegisteredActionViewModels
        {
            get
            {
                if (registeredActionViewModels == null)
                    EnumerateRegisteredActions();
                return registeredActionViewModels;
            }
        }

        /// <summary>
        /// Works like EnumerateRegisteredConditions, but for actions: one entry per registered
        /// action in order, a plain Exception for a type without a name or group, and a partial
        /// list left cached after such a throw.
        /// </summary>
        static void EnumerateRegisteredActions()
        {
            registeredActionViewModels = new List<RegisteredClassViewModel>();
            foreach (var action in RegisteredActions)
            {
                if (!ActionNames.ContainsKey(action))
                    throw new Exception("No name for Action: " + action);
                if (!ActionGroups.ContainsKey(action))
                    throw new Exception("No group for Action: " + action);
                registeredActionViewModels.Add(new RegisteredClassViewModel(action, ActionNames[action], ActionGroups[action]));
            }
        }

        /// <summary>
        /// Each action type may appear once, since Add throws on a duplicate key; a registered
        /// action missing here makes EnumerateRegisteredActions throw.
        /// </summary>
        static void SetActionNames()
        {
            var typeNames = new Dictionary<Type, string>();
            typeNames.Add(typeof(MoveFile), "Move file");
            typeNames.Add(typeof(CopyFile), "Copy file");
            typeNames.Add(typeof(RenameFile), "Rename file");
            typeNames.Add(typeof(SendToRecycleBin), "Send to recycle bin");
            typeNames.Add(typeof(DeleteFile), "Delete file");
            typeNames.Add(typeof(SortInFolders), "Sort in folders");
            typeNames.Add(typeof(RunCommand), "Run command");
            typeNames.Add(typeof(Extract), "Extract files");
            typeNames.Add(typeof(CreateEvernote), "Upload to Evernote");
            typeNames.Add(typeof(NotifyMe), "Notify me");
            ActionNames = typeNames;
        }

        static void SetActionGroups()
        {
            var typeGroups = new Dictionary<Type, string>();
            typeGroups.Add(typeof(MoveFile), "");
            typeGroups.Add(typeof(CopyFile), "");
            typeGroups.Add(typeof(RenameFile), "");
            typeGroups.Add(typeof(SendToRecycleBin), "1");
            typeGroups.Add(typeof(DeleteFile), "1");
            typeGroups.Add(typeof(SortInFolders), "2");
            typeGroups.Add(typeof(RunCommand), "2");
            typeGroups.Add(typeof(Extract), "2");
            typeGroups.Add(typeof(CreateEvernote), "2");
            typeGroups.Add(typeof(NotifyMe), "3");
            ActionGroups = typeGroups;
        }

        /// <summary>
        /// Maps each registered condition type to its view-model type. Type.GetType with a
        /// namespace-qualified name and no assembly searches only the calling assembly and the core
        /// library, and returns null when nothing matches, which is turned into an exception here.
        /// Registering the same type twice makes Add throw.
        /// </summary>
        static void SetConditionViewModels()
        {
            ConditionViewModels = new Dictionary<Type, Type>();
            foreach (var conditionType in config.RegisteredConditions)
            {
                // For example, FileDateModified resolves to
                // FileJuggler.ViewModels.Conditions.FileDateModifiedViewModel; only the simple
                // Name is used, so the core type's own namespace plays no part.
                var viewModelType = Type.GetType("FileJuggler.ViewModels.Conditions." + conditionType.Name + "ViewModel");
                if (viewModelType == null)
                    throw new Exception("No ViewModel found for this condition type: " + conditionType.Name);
                ConditionViewModels.Add(conditionType, viewModelType);
            }
        }

        static void SetActionViewModels()
        {
            ActionViewModels = new Dictionary<Type, Type>();
            foreach (var actionType in config.RegisteredActions)
            {
                // Same lookup for actions; for example, MoveFile resolves to
                // FileJuggler.ViewModels.Actions.MoveFileViewModel.
                var viewModelType = Type.GetType("FileJuggler.ViewModels.Actions." + actionType.Name + "ViewModel");
                if (viewModelType == null)
                    throw new Exception("No ViewModel found for this action type: " + actionType.Name);
                ActionViewModels.Add(actionType, viewModelType);
            }
        }

        /// <summary>
        /// Merges one resource dictionary per registered condition into ConditionViews; for
        /// example, FileSize loads Controls\Conditions\FileSize.xaml. Setting Source loads the XAML
        /// at once, so a registered type without its file fails during SetConfiguration rather than
        /// when the view is shown.
        /// </summary>
        static void SetConditionViews()
        {
            ConditionViews = new ResourceDictionary();
            foreach (var conditionType in config.RegisteredConditions)
            {
                var viewPath = @"Controls\Conditions\" + conditionType.Name + ".xaml";
                var viewResources = new ResourceDictionary();
                viewResources.Source = new Uri(viewPath, UriKind.Relative);
                ConditionViews.MergedDictionaries.Add(viewResources);
            }
        }

        /// <summary>
        /// Same as SetConditionViews, but reads from Controls\Actions\ for each registered action.
        /// </summary>
        static void SetActionViews()
        {
            ActionViews = new ResourceDictionary();
            foreach (var actionType in config.RegisteredActions)
            {
                var viewPath = @"Controls\Actions\" + actionType.Name + ".xaml";
                var viewResources = new ResourceDictionary();
                viewResources.Source = new Uri(viewPath, UriKind.Relative);
                ActionViews.MergedDictionaries.Add(viewResources);
            }
        }

    }
}
