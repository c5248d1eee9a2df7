using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FileJugglerCore.ExecutableRules;
using FileJugglerCore.State;
using FileJugglerCore.Variables;

namespace FileJugglerCore
{
    /// <summary>
    /// Owns the rules, the user's variables and the state: loads them from the configuration
    /// folder, starts the enabled rules, saves what changes, and writes the log of what the rules
    /// did.
    /// </summary>
    public class Controller
    {
        private readonly object saveLock = new object();
        private readonly string logFile;

        public Controller(bool disableLog)
        {
            CoreConfig = new CoreConfig();
            logFile = disableLog ? null : Path.Combine(Configuration.ConfigurationPath, "Log.txt");

            var configuration = Configuration.Read(Configuration.ConfigurationFile, CoreConfig);
            Rules = configuration.Rules;
            Variables = configuration.Variables;
            ControllerState = configuration.ControllerState ?? new ControllerState();
            foreach (var rule in Rules)
            {
                rule.SetController(this);
            }
        }

        public event EventHandler<AlertMessageEventArgs> AlertMessage;

        public event EventHandler<RuleConfigurationErrorEventArgs> RuleConfigurationError;

        public event EventHandler<RuleActionsCompletedEventArgs> ActionsCompleted;

        public CoreConfig CoreConfig { get; }

        public List<Rule> Rules { get; }

        /// <summary>
        /// The variables the user created or a condition added.
        /// </summary>
        public List<Variable> Variables { get; }

        public ControllerState ControllerState { get; }

        /// <summary>
        /// The built-in variables and the user's, for the placeholders of the rules.
        /// </summary>
        public IEnumerable<Variable> AllVariables
        {
            get
            {
                return CoreConfig.CreateRegisteredVariables().Concat(Variables);
            }
        }

        public void StartRules()
        {
            foreach (var rule in Rules.Where(r => r.Enabled))
            {
                rule.Start();
            }
        }

        public void Stop()
        {
            foreach (var rule in Rules)
            {
                rule.Stop();
            }
            SaveConfiguration();
        }

        public void SaveConfiguration()
        {
            lock (saveLock)
            {
                CreateConfiguration().Write(Configuration.ConfigurationFile, CoreConfig);
            }
        }

        public void ExportConfiguration(string fileName)
        {
            lock (saveLock)
            {
                CreateConfiguration().Write(fileName, CoreConfig);
            }
        }

        /// <summary>
        /// Adds the rules and variables of the file whose ids are not here yet, starts the enabled
        /// rules among them and saves.
        /// </summary>
        public void ImportConfiguration(string fileName, out int rulesImported, out int variablesImported)
        {
            var imported = Configuration.Read(fileName, CoreConfig);

            var newVariables = imported.Variables.Where(v => Variables.All(o => o.Id != v.Id)).ToList();
            Variables.AddRange(newVariables);

            var newRules = imported.Rules.Where(r => Rules.All(o => o.RuleId != r.RuleId)).ToList();
            foreach (var rule in newRules)
            {
                rule.SetController(this);
                Rules.Add(rule);
                if (rule.Enabled)
                {
                    rule.Start();
                }
            }

            rulesImported = newRules.Count;
            variablesImported = newVariables.Count;
            SaveConfiguration();
        }

        /// <summary>
        /// Appends a line to the log file, unless the log is disabled.
        /// </summary>
        public void Log(string message)
        {
            if (logFile == null)
            {
                return;
            }
            lock (logFile)
            {
                File.AppendAllText(logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
            }
        }

        public void OnAlertMessage(string messageHeader, string message, bool isError)
        {
            AlertMessage?.Invoke(this, new AlertMessageEventArgs(messageHeader, message, isError));
        }

        internal void OnRuleConfigurationError(Rule rule, string messageHeader, string message)
        {
            Log(messageHeader + ": " + message);
            RuleConfigurationError?.Invoke(this, new RuleConfigurationErrorEventArgs(rule, messageHeader, message));
        }

        /// <summary>
        /// Counts a processed file into the incentives state, saves, and tells the listeners.
        /// </summary>
        internal void OnActionsCompleted(Rule rule, RuleActionsCompletedEventArgs e)
        {
            if (e.Success)
            {
                ControllerState.Incentives.FilesProcessed++;
                ControllerState.Incentives.LastFileProcessed = DateTime.Now;
                // A rule run once on a copy is not stored; its state is not saved.
                if (Rules.Contains(rule))
                {
                    SaveConfiguration();
                }
            }
            ActionsCompleted?.Invoke(this, e);
        }

        private Configuration CreateConfiguration()
        {
            return new Configuration { Rules = Rules.ToList(), Variables = Variables.ToList(), ControllerState = ControllerState };
        }
    }
}
