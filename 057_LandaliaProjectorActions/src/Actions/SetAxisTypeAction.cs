/*
 * Writes the requested axis type, as its enum name, into the Mada/AxisType property of one
 * kinematic node of the context's machine. AxisNumber is one-based, and GetKinematicNode turns it
 * into a list index. When AxisType is null, the node is still resolved, so a bad number still
 * throws, but nothing is written.
 */
using System;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.Projector.ActionsCore;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;

namespace Landalia.Projector.Actions.Actions
{
    /// <summary>
    /// Sets the type for an axis of the currently active kinematic machine.
    /// </summary>
    public class SetAxisTypeAction : ISetAxisTypeAction, IGeneratorAction
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<SetAxisTypeAction>();

        /// <summary>
        /// One-based: 1 selects the first kinematic node.
        /// </summary>
        public int AxisNumber { get; set; }

        public AxisType? AxisType { get; set; }

        /// <inheritdoc />
        public void Execute(IGenerationContext context)
        {
            var machine = context.Get<IKinematicMachine>();
            if (machine == null)
            {
                throw new GeneratorActionException("Context does not contain a kinematic machine");
            }

            var kinematicNode = GetKinematicNode(machine);
            // The identifier is used only in the log message.
            var axisName = kinematicNode.GetIdentifier();

            if (AxisType.HasValue)
            {
                Logger.Info($"Setting type for axis {axisName}");
                // The enum's name is stored as a string, e.g. a value named Linear is written as
                // "Linear".
                kinematicNode.PropertiesRoot.SetValue("Mada/AxisType", AxisType.Value.ToString());
            }
        }

        [NotNull]
        private IKinematicNode GetKinematicNode([NotNull] IKinematicMachine machine)
        {
            IDomainObjectList<IKinematicNode> kinematicNodeList = machine.KinematicNodes;

            // Only numbers above Count are rejected; with 3 nodes, 4 throws, while 3 maps to index
            // 2.
            if (kinematicNodeList.Count < AxisNumber)
            {
                throw new GeneratorActionException($"An axis with number {AxisNumber} was not found");
            }

            return kinematicNodeList[AxisNumber - 1];
        }
    }
}
