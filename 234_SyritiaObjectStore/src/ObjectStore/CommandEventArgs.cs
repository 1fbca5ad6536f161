/*
 * Event data that carries the command an event refers to.
 */
using System;

namespace Syritia.ObjectStore
{
	public class CommandEventArgs : EventArgs
	{
		public CommandEventArgs(ICommand command)
		{
			this.Command = command;
		}

		public ICommand Command { get; }
	}
}
