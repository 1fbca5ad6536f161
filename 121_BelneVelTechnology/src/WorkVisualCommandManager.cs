using System;
using System.Collections.Generic;
using Syritia.UIFramework;
using BelneVel.Common.ApplicationServices.Commands;
using BelneVel.Common.ApplicationServices.Commands.Implementation;
using CommandInfo = BelneVel.Common.ApplicationServices.Commands.Implementation.CommandInfo;

namespace BelneVel.Technology
{
    /// <summary>
    /// Command manager that knows exactly one command by name; every other lookup reports nothing.
    /// </summary>
    public class WorkVisualCommandManager : ICommandManager
    {
        private readonly ISyritiaCommandManager syritiaCommandManager;

        public WorkVisualCommandManager(ISyritiaCommandManager syritiaCommandManager)
        {
            if (syritiaCommandManager == null)
            {
                throw new ArgumentNullException("syritiaCommandManager");
            }

            this.syritiaCommandManager = syritiaCommandManager;
        }

        /// <summary>
        /// Returns the details about a command from the manager
        /// </summary>
        /// <param name="commandName">The unique system name of the command to get</param>
        /// <returns>Returns the details about the command</returns>
        public ICommandInfo GetCommandInfo(string commandName)
        {
            // Only this exact, case-sensitive name resolves; it maps to the component that handles
            // module procedures.
            if (commandName == "LegacyLoader.InvokeModuleProc")
            {
                return new CommandInfo
                {
                    SystemName = commandName,
                    ComponentName = "BelneVel.Common.Technology.TechHandler2.TechHandler2Component"
                };
            }

            // Unknown names give null rather than throwing, so callers must check the result.
            return null;
        }

        /// <summary>
        /// Gets all commands in the command manager
        /// </summary>
        /// <returns>Returns an enumerable with the CommandInfo for all the commands</returns>
        public IEnumerable<ICommandInfo> CommandInfos
        {
            // Lists nothing, even though GetCommandInfo resolves one name.
            get { return Array.Empty<ICommandInfo>(); }
        }

        public bool ContainsCommand(string commandName)
        {
            // Always false, even for the one name GetCommandInfo answers, so callers should not
            // gate on this.
            return false;
        }
    }
}
