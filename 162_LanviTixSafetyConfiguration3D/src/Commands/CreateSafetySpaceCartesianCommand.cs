using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.SafetyConfiguration.Contracts.Modeling;
using LanviTix.SafetyConfiguration._3D.Properties;
using Create = TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration._3D.Commands
{
    [Export(typeof(TelveVo.UX.Shared.IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CreateSafetySpaceCartesianCommand : CreateSafetyFeatureCommand
    {
        /// <summary>
        /// The action item icon key.
        /// </summary>
        public static readonly string IconKey = @"Gallery/PrimitiveGeometry/rCube";

        /// <summary>
        /// The unique Action item identifier.
        /// </summary>
        public static readonly string Identifier = nameof(CreateSafetySpaceCartesianCommand);

        public static readonly string Text = Resources.SafetySpaceCartesianCommand;

        /// <summary>
        /// Limit on cartesian safety space templates in the active node; the command is disabled at
        /// 16.
        /// </summary>
        private const int MaxSpaceNumber = 16;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateSafetySpaceCartesianCommand"/> class.
        /// </summary>
        /// <param name="authorContext">The author context.</param>
        [ImportingConstructor]
        public CreateSafetySpaceCartesianCommand([Import] Create.IAuthorContext authorContext)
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

            // Counts templates on each evaluation, so deleting a space re-enables the command at
            // the next active-component change.
            int cartesianSafetySpaceTemplatesCount = authorContext.ActiveNode.Features.Count(f => f.IsCartesianSafetySpaceTemplate());
            return cartesianSafetySpaceTemplatesCount < MaxSpaceNumber;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected override void ExecuteCommand()
        {
            authorContext.ActiveNode.Component.WrapSpaceContainer().CreateCartesianSpace().Select();
        }
    }
}
