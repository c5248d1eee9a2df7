/*
 * Event data the controller hands to its listeners. The first type is an alert with a header, a
 * text and an error flag. The second is a rule configuration error that also carries the rule it
 * concerns. All values are set once, in the constructors.
 */
using System;

namespace FileJugglerCore.ExecutableRules
{
    public class AlertMessageEventArgs : EventArgs
    {
        public AlertMessageEventArgs(string messageHeader, string message, bool isError)
        {
            MessageHeader = messageHeader;
            Message = message;
            IsError = isError;
        }

        public bool IsError { get; }

        public string MessageHeader { get; }

        public string Message { get; }
    }

    public class RuleConfigurationErrorEventArgs : EventArgs
    {
        public RuleConfigurationErrorEventArgs(Rule rule, string messageHeader, string message)
        {
            Rule = rule;
            MessageHeader = messageHeader;
            Message = message;
        }

        public Rule Rule { get; }

        public string MessageHeader { get; }

        public string Message { get; }
    }
}
