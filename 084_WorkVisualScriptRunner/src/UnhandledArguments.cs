/*
 * A process-wide map from unmapped argument names to their values. EnsureEmpty throws a
 * CommandLineArgumentException naming the first entry if any were recorded.
 */
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;
using System.Collections.Generic;
using System.Linq;
namespace WorkVisual.ScriptRunner
{
	public class UnhandledArguments : Dictionary<string, string>
	{
		public static UnhandledArguments Instance { get; } = new UnhandledArguments();

		public static void EnsureEmpty()
		{
			if (Instance.Count > 0)
			{
				var firstArg = Instance.First();
				throw new CommandLineArgumentException("Unknown parameter with name '" + firstArg.Key + "'");
			}
		}
	}
}
