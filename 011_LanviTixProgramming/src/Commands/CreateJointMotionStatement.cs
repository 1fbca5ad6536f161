using System.ComponentModel.Composition;
using TelveVo.UX.Shared;
using LanviTix.ProgrammingCore;

namespace LanviTix.Programming.Commands
{
    /// <summary>
    /// Toolbar entry that forwards to the joint motion (expert PTP) statement command registered under that identifier;
    /// the kLib settings (209) run it for robots that are not KRL-activated.
    /// </summary>
    [Export(typeof(IActionItem))]
    public class CreateJointMotionStatement : StatementCommandActionItem
    {
        /// <summary>The identifier of the joint motion statement command.</summary>
        public const string CommandIdentifier = "CreateJointMotionStatement";

        [ImportingConstructor]
        public CreateJointMotionStatement([Import] IStatementCommandManager commandManager)
            : base(CommandIdentifier, commandManager)
        {
        }
    }
}
