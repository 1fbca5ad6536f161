/*
 * Links two context objects in a motion relation. Either a physical object is attached to a
 * kinematic machine's flange, or one kinematic machine is coupled mathematically to another.
 * Execute checks that both ids are set, resolves the parent machine by ParentId, obtains the
 * define-motion-relation command and then branches on Type. Relations the command reports as
 * impossible are logged as warnings instead of throwing, so generation continues. Flange
 * attachment also moves the child's offset onto the parent's default end node through the mada
 * services.
 */
using System;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.Projector.ActionsCore;
using Landalia.Projector.ActionsCore.CellAction;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;
using MotionRelationType = Landalia.Projector.ActionsCore.MotionRelationType;

namespace Landalia.Projector.Actions.Actions
{
    internal class CreateMotionRelationAction : ICreateMotionRelationAction, IGeneratorAction
    {
        /// <summary>
        /// Format strings whose {0} receives the id that failed to resolve.
        /// </summary>
        internal const string MachineIdNotFound = "The kinematic machine with the id {0} could not be found";
        internal const string ObjectIdNotFound = "The object with the id {0} could not be found";

        private readonly ILogger logger = LoggerFactory.GetLogger<CreateMotionRelationAction>();

        private readonly ICommandProvider commandProvider;
        private readonly IMadaServicesFactory madaServicesFactory;

        public CreateMotionRelationAction([NotNull] ICommandProvider commandProvider,
                                          [NotNull] IMadaServicesFactory madaServicesFactory)
        {
            this.commandProvider = commandProvider ?? throw new ArgumentNullException(nameof(commandProvider));
            this.madaServicesFactory = madaServicesFactory ?? throw new ArgumentNullException(nameof(madaServicesFactory));
        }

        /// <summary>
        /// Context key of the kinematic machine that acts as parent in either relation type.
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// Context key of the child; it is read as a physical object for flange attachment and as a
        /// kinematic machine for coupling.
        /// </summary>
        public string ChildId { get; set; }

        /// <summary>
        /// Selects the branch in Execute; any value other than the two handled ones throws
        /// InvalidOperationException.
        /// </summary>
        public MotionRelationType Type { get; set; }

        public void Execute(IGenerationContext context)
        {
            // Null, empty and whitespace-only ids are all rejected before any context lookup.
            if (string.IsNullOrWhiteSpace(ParentId))
            {
                throw new MissingActionParameterException(nameof(ParentId), "CreateMotionRelationAction");
            }

            if (string.IsNullOrWhiteSpace(ChildId))
            {
                throw new MissingActionParameterException(nameof(ChildId), "CreateMotionRelationAction");
            }

            var parentMachine = context.Get<IKinematicMachine>(ParentId);
            if (parentMachine == null)
            {
                throw new GeneratorActionException(string.Format(MachineIdNotFound, ParentId));
            }

            var defineMotionRelationCommand = commandProvider.GetCommand<IDefineMotionRelationCommand>();
            // Guards against a provider that returns null instead of a command.
            if (defineMotionRelationCommand == null)
            {
                throw new InvalidOperationException("The IDefineMotionRelationCommand could not be resolved by the given commandProvider.");
            }

            switch (Type)
            {
                case MotionRelationType.AttachedToFlange:
                    var child = context.Get<BelneVel.Atoms.PhysicalObject.IPhysicalObject>(ChildId);
                    if (child == null)
                    {
                        throw new GeneratorActionException(string.Format(ObjectIdNotFound, ChildId));
                    }

                    if (defineMotionRelationCommand.CanAttachToFlange(parentMachine, child))
                    {
                        // The child's offset is taken from its first geometric state before the
                        // attach call.
                        var frame = child.GeometricStates[0].Offset;
                        logger.Info($"Attaching '{child.DisplayName}' to the flange of '{parentMachine.DisplayName}' with offset '{frame}'.");
                        // The child is attached with a zero frame; the captured offset is then set
                        // as the transformation of the parent's default end node, so the relative
                        // placement lives on that node.
                        defineMotionRelationCommand.AttachToFlange(parentMachine, child, BelneVel.Atoms.Kinematic.Frame.Zero);
                        var kinematicNodeService = GetKinematicNodeService(parentMachine);
                        kinematicNodeService.SetTransformation(frame);
                    }
                    else
                    {
                        logger.Warn($"Attaching '{child.DisplayName}' to the flange of '{parentMachine.DisplayName}' is not possible.");
                    }
                    break;
                case MotionRelationType.CoupledMathematically:
                    // In this branch the child is resolved as a kinematic machine, not as a plain
                    // physical object.
                    var childMachine = context.Get<IKinematicMachine>(ChildId);
                    if (defineMotionRelationCommand.CanCoupleMathematically(parentMachine, childMachine))
                    {
                        logger.Info($"{childMachine.DisplayName} will follow {parentMachine.DisplayName}.");
                        defineMotionRelationCommand.CoupleMathematically(parentMachine, childMachine);
                    }
                    else
                    {
                        logger.Warn($"Creating a relation of type {Type} for child '{childMachine.DisplayName}' and parent '{parentMachine.DisplayName}' is not possible.");
                    }
                    break;
                default:
                    throw new InvalidOperationException($"The value {Type} seems to be invalid.");
            }
        }

        /// <summary>
        /// Resolves the node service for the parent's default end node through the mada services of
        /// the parent's controller, the same lookup AddKinematicMachineAction uses for its flange
        /// frame.
        /// </summary>
        private IKinematicNodeService GetKinematicNodeService(IKinematicMachine parentMachine)
        {
            var madaServices = madaServicesFactory.GetMadaServices(parentMachine.Controller);
            return madaServices.GetKinematicNodeService(parentMachine.GetDefaultEndnode());
        }
    }
}
