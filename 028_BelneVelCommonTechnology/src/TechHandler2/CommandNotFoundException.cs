/*
 * Exception carrying the name of a command that could not be found; its constructor is internal,
 * so only this assembly can create it.
 */
using System;

namespace BelneVel.Common.Technology.TechHandler2
{
	public class CommandNotFoundException : Exception
	{
		public string CommandName { get; private set; }

		internal CommandNotFoundException(string commandName)
		{
			CommandName = commandName;
		}
	}
}
