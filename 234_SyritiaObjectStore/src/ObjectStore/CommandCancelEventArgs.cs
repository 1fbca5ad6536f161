/*
 * Event data that pairs a command with a Cancel flag that handlers can set.
 */
using System.ComponentModel;

namespace Syritia.ObjectStore
{
	public class CommandCancelEventArgs : CancelEventArgs
	{
		public CommandCancelEventArgs(ICommand command)
		{
			this.Command = command;
		}

		public ICommand Command { get; }
	}
}
