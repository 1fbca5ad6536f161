/*
 * Exports the statement command identified by CreateCircStatementCommand.CommandIdentifier as an
 * action item, resolved through the injected statement command manager.
 */
using LanviTix.ProgrammingCore;
using LanviTix.Programming.TechnologyCore.Commands;
using System.ComponentModel.Composition;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Commands
{
    [Export(typeof(IActionItem))]
    public class CreateCircStatementActionItemCommand : StatementCommandActionItem
    {
        [ImportingConstructor]
        public CreateCircStatementActionItemCommand([Import] IStatementCommandManager commandManager)
            : base(CreateCircStatementCommand.CommandIdentifier, commandManager)
        {
        }
    }
}
