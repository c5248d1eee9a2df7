using System.IO;

namespace FileJugglerCore.Actions
{
    /// <summary>
    /// Tells the user, through the controller's AlertMessage, which file the rule processed.
    /// Without a controller there is no one to tell.
    /// </summary>
    public class NotifyMe : BaseAction
    {
        public override void Execute(RuleFileInformation file)
        {
            var rule = file.Rule;
            string header = string.IsNullOrEmpty(rule?.Description) ? "File Juggler" : rule.Description;
            rule?.Controller?.OnAlertMessage(header,
                Path.GetFileName(file.FullName) + " in " + Path.GetDirectoryName(file.FullName), false);
        }
    }
}
