/*
 * Writes the lower and upper software bounds onto one axis of the kinematic machine in the
 * generation context. The node is chosen by the 1-based AxisNumber, and each bound is set only
 * when it has a value.
 */
namespace Landalia.Projector.Actions.Actions
{
    using Syritia.ObjectStore.DomainObjects;

    using Landalia.Logging;
    using Landalia.Projector.ActionsCore;

    using BelneVel.Atoms;
    using BelneVel.Atoms.KinematicMachine;

    using ILogger = Landalia.Logging.ILogger;

    internal class SetSoftBoundAction : ISetSoftBoundAction
    {
        /// <summary>
        /// 1-based: axis 1 is the first kinematic node.
        /// </summary>
        public int AxisNumber { get; set; }

        public double? SoftwareBoundLower { get; set; }

        public double? SoftwareBoundUpper { get; set; }

        #region Private fields

        private readonly ILogger logger = LoggerFactory.GetLogger<SetSoftBoundAction>();

        #endregion

        #region Public methods

        public void Execute(IGenerationContext context)
        {
            IKinematicMachine kinematicMachine = context.Get<IKinematicMachine>();
            if (kinematicMachine == null)
            {
                throw new GeneratorActionException("Context does not contain a kinematic machine");
            }

            IKinematicNode kinematicNode = GetKinematicNode(kinematicMachine);
            string axis = kinematicNode.GetIdentifier();
            // A null bound leaves the stored property untouched, so one bound can be changed
            // alone.
            if (this.SoftwareBoundLower.HasValue)
            {
                logger.Info("Setting lower softbound for axis " + axis);
                kinematicNode.PropertiesRoot.SetValue("Mada/SoftwareBoundLower", this.SoftwareBoundLower.Value);
            }

            if (this.SoftwareBoundUpper.HasValue)
            {
                logger.Info("Setting upper softbound for axis " + axis);
                kinematicNode.PropertiesRoot.SetValue("Mada/SoftwareBoundUpper", this.SoftwareBoundUpper.Value);
            }
        }

        #endregion

        #region Private methods

        private IKinematicNode GetKinematicNode(IKinematicMachine machine)
        {
            IDomainObjectList<IKinematicNode> nodes = machine.KinematicNodes;
            // Valid numbers run from 1 to the node count; with 6 nodes, 0 and 7 both throw.
            if (this.AxisNumber < 1 || nodes.Count < this.AxisNumber)
            {
                throw new GeneratorActionException($"An axis with number { this.AxisNumber } was not found");
            }

            // Converts to the 0-based list index, so axis 6 reads nodes[5].
            return nodes[this.AxisNumber - 1];
        }

        #endregion
    }
}
