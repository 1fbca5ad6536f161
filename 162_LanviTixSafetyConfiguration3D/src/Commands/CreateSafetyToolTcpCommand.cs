/*
 * Exports a shared command that adds a tool TCP to the active node's component and selects it.
 * Unlike the sphere command it has no count limit, only a rule of at most one TCP template per
 * node.
 */
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.SafetyConfiguration.Contracts.Modeling;
using LanviTix.SafetyConfiguration._3D.Properties;

namespace LanviTix.SafetyConfiguration._3D.Commands
{
    [Export(typeof(TelveVo.UX.Shared.IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CreateSafetyToolTcpCommand : CreateSafetyFeatureCommand
    {
        public static readonly string IconKey = @"Gallery/Other/rFrame";

        public static readonly string Identifier = nameof(CreateSafetyToolTcpCommand);

        public static readonly string Text = Resources.SafetyToolTcpCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateSafetyToolTcpCommand"/> class.
        /// </summary>
        /// <param name="authorContext">The author context.</param>
        [ImportingConstructor]
        public CreateSafetyToolTcpCommand([Import] TelveVo.Create3D.IAuthorContext authorContext)
            : base(authorContext, Identifier, Text, IconKey)
        {
        }

        /// <summary>
        /// Determines whether this instance can execute the command.
        /// </summary>
        protected override bool CanExecuteCommand()
        {
            if (!base.CanExecuteCommand())
            {
                return false;
            }

            // Enabled only while no feature of the node is a TCP template, so once one exists the
            // command is disabled.
            return authorContext.ActiveNode.Features.Any(f => f.IsSafetyToolTcpTemplate()) == false;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected override void ExecuteCommand()
        {
            // Uses the same WrapSafetyTool wrapper as the sphere command, and the new TCP is
            // selected right after it is created.
            authorContext.ActiveNode.Component.WrapSafetyTool().CreateTcp().Select();
        }
    }
}
