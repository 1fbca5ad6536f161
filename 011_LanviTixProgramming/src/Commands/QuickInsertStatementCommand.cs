/*
 * Exposes the quick insert action as a shared statement command under the QuickInsertCommand name.
 * It sits in the "Root" group with order value int.MaxValue - 100 and is bound to Alt+Insert;
 * CreateForContext makes a copy for another context that reuses the same lazy command registry.
 */
using System;
using System.ComponentModel.Composition;
using TelveVo.UX.Shared;
using LanviTix.ProgrammingCore;

namespace LanviTix.Programming.Commands
{
    [Export(typeof(IStatementCommand))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class QuickInsertStatementCommand : ActionItemStatementContextCommand, IShortcut
    {
        [ImportingConstructor]
        public QuickInsertStatementCommand(IProgrammingContext programmingContext, Lazy<ICommandRegistry> commandRegistry)
            : base(programmingContext, nameof(QuickInsertCommand), commandRegistry, new GroupDescription("Root", int.MaxValue - 100))
        {
        }

        public string Shortcut => "Alt+Insert";
        
        public override IStatementContextCommand CreateForContext(IProgrammingContext context)
        {
            return new QuickInsertStatementCommand(context, CommandRegistry);
        }
    }
}
