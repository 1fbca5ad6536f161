/*
 * Command lookup that knows exactly one name: "LegacyLoader.InvokeModuleProc" maps to a fixed
 * handler component, and every other name gives null. CommandInfos is always empty, and
 * ContainsCommand answers false for every name, including the one that GetCommandInfo resolves.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using BelneVel.Common.ApplicationServices.Commands;
using BelneVel.Common.ApplicationServices.Commands.Implementation;

namespace LanviTix.TechnologyManager.Ilf
{
	/// <summary>
	/// Implementation of the <see cref="ICommandManager"/> command provider to support commands.
	/// Currently it is not supported.
	/// </summary>
	[Export(typeof(ICommandManager))]
	public class SimCommandManager : ICommandManager
	{
		public ICommandInfo GetCommandInfo(string commandName)
		{
			switch (commandName)
			{
				case "LegacyLoader.InvokeModuleProc":
					return new CommandInfo
					{
						SystemName = commandName,
						ComponentName = "BelneVel.Common.Technology.TechHandler2.TechHandler2Component"
					};
				default:
					return null;
			}
		}

		public IEnumerable<ICommandInfo> CommandInfos => System.Array.Empty<ICommandInfo>();

		public bool ContainsCommand(string commandName)
		{
			return false;
		}
	}
}
