/*
 * Adds the touch-up action to the statement context menu in the "Motion" group with order 2000. It
 * passes the registered command name to the base class, which resolves the command through the
 * lazy registry.
 */
using System;
using System.ComponentModel.Composition;
using LanviTix.Programming.Icons;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Commands
{
    /// <summary>
    /// Context-menu entry that delegates to the action item registered as "LandaliaTouchUpCommand".
    /// The id must match that command's name.
    /// </summary>
    [Export(typeof(IStatementCommand))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LandaliaTouchUpStatementCommand : ActionItemStatementContextCommand
    {
        [ImportingConstructor]
        public LandaliaTouchUpStatementCommand(IProgrammingContext programmingContext, Lazy<ICommandRegistry> commandRegistry) : base(programmingContext, "LandaliaTouchUpCommand", commandRegistry, new GroupDescription("Motion", 2000))
        {
        }

        public override IStatementContextCommand CreateForContext(IProgrammingContext context)
        {
            // Passes the inherited registry, so the new instance resolves the same command for the
            // other context.
            return new LandaliaTouchUpStatementCommand(context, CommandRegistry);
        }
    }
}
