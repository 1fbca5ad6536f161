/*
 * Fills the external-kinematics entries of a machine data model for the one kinematic machine
 * passed to the constructor. GenerateElement picks a path from IsMultiTrafoKinematic. The single
 * path uses one parameter set looked up by the machine, and the multi path uses one set per end
 * node at consecutive machine indexes. For each set, an ExKinType of NONE clears the name, the
 * type and the three axis slots. Any other type builds a TrafoDescription from a node chain
 * (per-node transformations, external axes E1 to E6, flange, measurement pin, name postfix) and
 * copies it into the set, filling at most three axis slots.
 */
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.MadaConfiguration.FileGenerators.MachineDat
{
    public class ExtKinGenerator : IElementGenerator<IKinematicMachine>
    {
        private readonly IKinematicMachine machine;
        private readonly IMadaServices madaServices;

        public ExtKinGenerator(IMadaServices madaServices, IKinematicMachine machine)
        {
            this.madaServices = madaServices;
            this.machine = machine;
        }

        /// <summary>
        /// The element argument is ignored, and the machine given to the constructor is the one
        /// written.
        /// </summary>
        public void GenerateElement(Atoms.KinematicMachine.IKinematicMachine element, IMachineDatModel machineDatModel)
        {
            GenerateElement(machineDatModel);
        }

        public void GenerateElement(IMachineDatModel machineDatModel)
        {
            // Machines that are not multi-transformation use one parameter set keyed by the
            // machine object itself.
            if (machine.IsMultiTrafoKinematic() == false)
            {
                GenerateSingleTrafoKinematic(machineDatModel);
                return;
            }

            GenerateMultiTrafoKinematic(machineDatModel);
        }

        private void GenerateSingleTrafoKinematic(IMachineDatModel machineDatModel)
        {
            IKinematicMachineServices machineServices = this.madaServices.GetKinematicMachineServices(machine);
            var exKinType = machineServices.GetExKinType();
            var machineParameters = machineDatModel.GetParametersForMachine(machine);

            // A machine without external kinematics still has its entry overwritten with an empty
            // name, a NONE type and all axis slots set to NONE, so nothing already in the model
            // for it survives.
            if (exKinType == ExKinType.NONE)
            {
                machineParameters.Name = string.Empty;
                machineParameters.ExternalKinematicsType = ExKinType.NONE;
                ResetAxisSequence(machineParameters);
                return;
            }

            // Here the chain is the machine's whole axis sequence, copied into a list to match the
            // IList parameter.
            var trafoDescription = ConvertToTrafoDescription(machineServices.GetAxisSequence().ToList());
            // The entry name is the display name plus the last node's postfix, e.g. "Pos" and "_1"
            // give "Pos_1".
            machineParameters.Name = machine.DisplayName + trafoDescription.TransformationNamePostfix;
            machineParameters.ExternalKinematicsType = exKinType;
            FillExternalKinematicTransformation(machineParameters, trafoDescription);
        }

        private void GenerateMultiTrafoKinematic(IMachineDatModel machineDatModel)
        {
            IKinematicMachineServices machineServices = this.madaServices.GetKinematicMachineServices(machine);
            // End-node entries go to consecutive indexes starting at this one: a start index of 2
            // with three end nodes writes entries 2, 3 and 4.
            var machineStartIndex = madaServices.GetKinematicMachineServices(machine).GetKrcMachineIndex(1, true);
            var index = 0;

            foreach (var endNode in this.machine.GetEndNodes())
            {
                var exKinType = machineServices.GetExKinType(endNode);
                // index advances for every end node, including NONE ones, so each end node keeps
                // its slot relative to the start index.
                var machineParameters = machineDatModel.GetParametersForMachine(machineStartIndex + index);

                if (exKinType == ExKinType.NONE)
                {
                    machineParameters.Name = string.Empty;
                    machineParameters.ExternalKinematicsType = ExKinType.NONE;
                    ResetAxisSequence(machineParameters);
                }
                else
                {
                    // Each end node contributes its own chain: the node itself and the nodes
                    // before it.
                    var trafoDescription = ConvertToTrafoDescription(endNode.GetPreviousNodesAndSelf());
                    machineParameters.Name = machine.DisplayName + trafoDescription.TransformationNamePostfix;
                    machineParameters.ExternalKinematicsType = exKinType;
                    FillExternalKinematicTransformation(machineParameters, trafoDescription);
                }

                index++;
            }
        }

        private static ExternalAxis GetExternalAxis(IKinematicNode node)
        {
            // The machine-level index must be 1 to 6 and maps directly to E1 to E6. Any other
            // value, including 0 or 7, raises a configuration exception that stops the whole
            // generation.
            var nodeIndex = node.GetIndex(IndexScope.MachineLevel, 1, true, true);

            switch (nodeIndex)
            {
                case 1:
                    return ExternalAxis.E1;
                case 2:
                    return ExternalAxis.E2;
                case 3:
                    return ExternalAxis.E3;
                case 4:
                    return ExternalAxis.E4;
                case 5:
                    return ExternalAxis.E5;
                case 6:
                    return ExternalAxis.E6;
                default:
                    throw ExceptionHelper.GetMadaConfigException("Only six external axis are supported by the GARLATIX controller",
                        "OnlySixAxisSupported");
            }
        }

        private static void FillExternalKinematicTransformation(IMachineDatExtKinParameters extKinParameters,
            TrafoDescription trafoDescription)
        {
            // Slots are cleared first so a shorter chain leaves the rest NONE: two axes set Axis1
            // and Axis2, and Axis3 stays NONE.
            ResetAxisSequence(extKinParameters);
            var axisIndex = 1;

            foreach (ExternalAxis axis in trafoDescription.AxisSequence)
            {
                // A fourth axis throws after Axis1 to Axis3 are already written and before
                // Transformation is assigned.
                switch (axisIndex)
                {
                    case 1:
                        extKinParameters.Axis1 = axis;
                        break;
                    case 2:
                        extKinParameters.Axis2 = axis;
                        break;
                    case 3:
                        extKinParameters.Axis3 = axis;
                        break;
                    default:
                        throw new NotSupportedException($"External kinematics with more than 3 axes are not supported.");
                }

                axisIndex++;
            }

            extKinParameters.Transformation = trafoDescription;
        }

        private static void ResetAxisSequence(IMachineDatExtKinParameters extKinParameters)
        {
            extKinParameters.Axis1 = ExternalAxis.NONE;
            extKinParameters.Axis2 = ExternalAxis.NONE;
            extKinParameters.Axis3 = ExternalAxis.NONE;
        }

        /// <summary>
        /// Each node adds its transformation and its mapped external axis in the same pass, so both
        /// follow the order of axisSequence.
        /// </summary>
        private TrafoDescription ConvertToTrafoDescription(IList<IKinematicNode> axisSequence)
        {
            var resultTransformation = new TrafoDescription();
            resultTransformation.AxisSequence = new List<ExternalAxis>();

            foreach (var node in axisSequence)
            {
                var nodeServices = this.madaServices.GetKinematicNodeService(node);
                resultTransformation.Add(nodeServices.GetTransformation());
                resultTransformation.AxisSequence.Add(GetExternalAxis(node));
            }

            var lastNode = axisSequence.LastOrDefault();

            // An empty chain returns a description whose only set member is the empty
            // AxisSequence. Flange, measurement pin and postfix keep whatever TrafoDescription
            // starts with.
            if (lastNode == null)
            {
                return resultTransformation;
            }

            var lastNodeServices = this.madaServices.GetKinematicNodeService(lastNode);
            var flangeFrame = lastNodeServices.GetFlangeFrame();

            // A null flange frame leaves Flange unchanged; otherwise the value is cast to Frame.
            if (flangeFrame != null)
            {
                resultTransformation.Flange = (Frame)flangeFrame;
            }

            // The measurement pin and the name postfix come from the last node only.
            resultTransformation.MeasurementPin = lastNodeServices.GetMeasurementPin();
            resultTransformation.TransformationNamePostfix = lastNode.GetTransformationNamePostfix();

            return resultTransformation;
        }
    }
}
