/*
 * Exports a shared menu command that adds a safety tool sphere to the active node's component and
 * selects it. The command is enabled only while the node has fewer than twelve sphere templates.
 */
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.SafetyConfiguration.Contracts.Modeling;
using LanviTix.SafetyConfiguration._3D.Properties;

namespace LanviTix.SafetyConfiguration._3D.Commands
{
    [Export(typeof(TelveVo.UX.Shared.IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CreateSafetyToolSphereCommand : CreateSafetyFeatureCommand
    {
        public static readonly string IconKey = @"Gallery/PrimitiveGeometry/rSphere";

        /// <summary>
        /// The class name serves as the item id, and UxConfigurationCustomPatcher reuses it as the
        /// menu entry's ItemId.
        /// </summary>
        public static readonly string Identifier = nameof(CreateSafetyToolSphereCommand);

        public static readonly string Text = Resources.SafetyToolSphereCommand;

        private const int MaxSphereNumber = 12;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateSafetyToolSphereCommand"/> class.
        /// </summary>
        /// <param name="authorContext">The author context.</param>
        [ImportingConstructor]
        public CreateSafetyToolSphereCommand([Import] TelveVo.Create3D.IAuthorContext authorContext)
            : base(authorContext, Identifier, Text, IconKey)
        {
        }

        /// <summary>
        /// Determines whether this instance can execute the command.
        /// </summary>
        protected override bool CanExecuteCommand()
        {
            // The base check runs first, so ActiveNode is known to be non-null before its features
            // are counted.
            if (!base.CanExecuteCommand())
            {
                return false;
            }

            int safetyToolSphereCount = authorContext.ActiveNode.Features.Count(f => f.IsSafetyToolSphereTemplate());
            // With 11 sphere templates the command stays enabled. The twelfth sphere template
            // disables it, so MaxSphereNumber is the limit for each node.
            return safetyToolSphereCount < MaxSphereNumber;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected override void ExecuteCommand()
        {
            authorContext.ActiveNode.Component.WrapSafetyTool().CreateSphere().Select();
        }
    }
}
