/*
 * Exposes a log-writing action's message for binding and writes each edit straight through to the
 * wrapped core action.
 */
using System.Windows.Controls;
using FileJuggler.ViewModels.Destinations;
using FileJuggler.ViewModels.Variables;
using FileJugglerCore.Actions;
using FileJugglerCore.Filtrators.Variables;

namespace FileJuggler.ViewModels.Actions
{
	public class WriteMessageToLogViewModel : ActionViewModel
	{
		readonly FileJugglerCore.Actions.WriteMessageToLog writeMessageToLog;

		public WriteMessageToLogViewModel(FileJugglerCore.Actions.WriteMessageToLog action, ActionSwitcherViewModel parentActionSwitcherViewModel)
			: base(parentActionSwitcherViewModel)
		{
			writeMessageToLog = action;
		}

		public string Message
		{
			get
			{
				return writeMessageToLog.Message;
			}
			set
			{
				writeMessageToLog.Message = value;
				// Raising the change notice after the write lets bound controls show the stored
				// message.
				OnPropertyChanged("Message");
			}
		}
	}
}
