/*
 * Declares a sink for error and information messages, optionally with an exception.
 */
using System;

namespace Syritia.ObjectStore
{
	public interface IMessageHandler
	{
		void WriteError(string message);
		void WriteError(string message, Exception exception);
		void WriteInformation(string message);
	}
}
