/*
 * Exposes the PTP statement command as an action item by passing its command identifier and the
 * imported statement command manager to StatementCommandActionItem.
 */
using System.ComponentModel.Composition;
using TelveVo.UX.Shared;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.TechnologyCore.Commands;

namespace LanviTix.Programming.Commands
{
    [Export(typeof(IActionItem))]
    public class CreatePtpStatementActionItemCommand : StatementCommandActionItem
    {
        [ImportingConstructor]
        public CreatePtpStatementActionItemCommand([Import] IStatementCommandManager commandManager)
            : base(CreatePtpStatementCommand.CommandIdentifier, commandManager)
        {
        }
    }
}
