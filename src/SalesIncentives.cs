/*
 * Decides when an unlicensed copy shows sales messages in the tray. The decisions use the trial
 * day count from the license helper, plus timestamps and counters kept in the controller's
 * incentives state. Startup shows a trial notice, ActionComplete shows occasional processing
 * statistics after successful rule actions, and WindowClose shows a feedback discount offer on
 * some trial days. The only state written here is the time of the last statistics message and the
 * earliest time of the next feedback offer.
 */
using System;
using System.IO;
using System.Linq;
using FileJugglerCore;
using FileJugglerCore.Actions;
using FileJugglerCore.State;

namespace FileJuggler
{
    public class SalesIncentives
    {
        private readonly Controller controller;
        private readonly FileJugglerNotificationIcon notificationIcon;
        private readonly LicenseHelper licence;
        private const string EvaluationInfo = "File Juggler is free to try for 30 days, but you must buy a license for continued use.";
        private readonly IncentivesState state;

        public SalesIncentives(Controller controller, FileJugglerNotificationIcon notificationIcon, LicenseHelper licenceHelper)
        {
            this.controller = controller;
            this.notificationIcon = notificationIcon;
            licence = licenceHelper;
            state = controller.ControllerState.Incentives;
        }

        public void WindowClose()
        {
            if (ShowFeedbackDiscountOffer())
            {
                notificationIcon.ShowFeedbackOffer();
            }
        }

        public void ActionComplete(object sender, RuleActionsCompletedEventArgs ruleActionsCompletedEventArgs)
        {
            // Nothing is shown until an unlicensed trial passes day 30. Completions with no
            // actions, or that failed, are ignored.
            if (!licence.IsLicensed && licence.CurrentTrialDays > 30)
            {
                if (ruleActionsCompletedEventArgs.RuleActionsComplete.Actions.Count == 0)
                    return;

                if (!ruleActionsCompletedEventArgs.Success)
                    return;

                if (!licence.IsLicensed)
                {
                    // Show statistics messages every 3 days
                    if (state.LastStatisticsMessage < DateTime.Now.AddDays(-3))
                    {
                        var message = Path.GetFileName(ruleActionsCompletedEventArgs.RuleActionsComplete.RuleFileInformation.OriginalFullName);
                        if (ruleActionsCompletedEventArgs.RuleActionsComplete.Actions.Count == 0)
                            return;

                        var lastAction = ruleActionsCompletedEventArgs.RuleActionsComplete.Actions.Last();
                        // No message is shown when the rule's last action is NotifyMe, or until
                        // more than 50 files are counted. The timestamp changes only when a
                        // message is actually shown, so a skipped case is checked again on the
                        // next completion.
                        if (lastAction.GetType() != typeof(NotifyMe) && state.FilesProcessed > 50)
                        {
                            notificationIcon.ShowTrialInfo("File Juggler has just processed " + message, "It has processed " + state.FilesProcessed + " files in " + licence.CurrentTrialDays + " days.\r\n\r\n" + EvaluationInfo);
                            state.LastStatisticsMessage = DateTime.Now;
                        }
                    }
                }
            }
        }

        public void Startup()
        {
            if (!licence.IsLicensed && licence.CurrentTrialDays > 30)
            {
                // The notice appears only if some rule is running and a file was processed within
                // the last two days.
                if (controller.Rules.Any(rule => rule.Running))
                {
                    if (state.LastFileProcessed > DateTime.Now.AddDays(-2))
                    {
                        notificationIcon.ShowTrialInfo("File Juggler trial", "Day " + licence.CurrentTrialDays + " of trial period.\r\n\r\n" + EvaluationInfo);
                    }
                }
            }
        }

        private bool ShowFeedbackDiscountOffer()
        {
            if (licence.IsLicensed)
                return false;

            if (licence.CurrentTrialDays < 60)
                return false;

            // Days 60, 80 and 100 give remainder 0 and qualify, while day 61 gives 1. Pushing
            // NextFeedbackOffer a day ahead allows at most one offer in any 24 hours.
            var dayOfTrial = licence.CurrentTrialDays % 20;
            if (DateTime.Now > state.NextFeedbackOffer && dayOfTrial == 0)
            {
                state.NextFeedbackOffer = DateTime.Now.AddDays(1);
                return true;
            }
            return false;
        }
    }
}
