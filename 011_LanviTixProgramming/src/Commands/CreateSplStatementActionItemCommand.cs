/*
 * Exposes the SPL statement command as an action item by passing its command identifier and the
 * imported statement command manager to StatementCommandActionItem.
 */
using System.ComponentModel.Composition;
using TelveVo.UX.Shared;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.TechnologyCore.Commands;

namespace LanviTix.Programming.Commands
{
    [Export(typeof(IActionItem))]
    public class CreateSplStatementActionItemCommand : StatementCommandActionItem
    {
        [ImportingConstructor]
        public CreateSplStatementActionItemCommand([Import] IStatementCommandManager commandManager)
            : base(CreateSplStatementCommand.CommandIdentifier, commandManager)
        {
        }
    }
}
