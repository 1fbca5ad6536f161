/*
 * Base exception type for parameter errors, with an optional message.
 */
using System;

namespace Landalia.TechnologyCore
{
	public class ParameterException : Exception
	{
		public ParameterException()
		{
		}

		public ParameterException(string message)
			: base(message)
		{
		}
	}
}
