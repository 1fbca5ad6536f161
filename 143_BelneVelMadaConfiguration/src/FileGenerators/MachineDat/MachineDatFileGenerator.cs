using System;
using System.Collections;
using System.Collections.Generic;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.MadaConfiguration.Model;

namespace BelneVel.MadaConfiguration.FileGenerators.MachineDat
{
    /// <summary>
    /// Contains methods to fill and generate machine.dat.
    /// Target Krc version: 8.3
    /// </summary>
    public class MachineDatFileGenerator : MadaFileGenerator
    {
        private readonly IDatModelProvider datModelProvider;

        private readonly IElementGenerator<IKinematicNode> nodeGenerator;

        private readonly IElementGeneratorFactory elementGeneratorFactory;

        private IMachineDatModel machineDatModel;

        private IKinematicMachine robotMachine;

        public MachineDatFileGenerator(
            IMadaFileGeneratorFactory madaFileGeneratorFactory,
            IMadaFileModel madaFileFileModel,
            IParametersFactory parametersFactory,
            IEnvironmentContext environmentContext,
            IDatModelProvider datModelProvider,
            IElementGenerator<IKinematicNode> nodeGenerator,
            IElementGeneratorFactory elementGeneratorFactory)
            : base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext)
        {
            this.datModelProvider = datModelProvider;
            this.nodeGenerator = nodeGenerator;
            this.elementGeneratorFactory = elementGeneratorFactory;
        }

        private IMachineDatModel MachineDatModel
        {
            get
            {
                // The model is fetched once and then cached. Any direct use of the machineDatModel
                // field must come after this getter has run at least once.
                return machineDatModel ?? (machineDatModel = datModelProvider.GetModel<IMachineDatModel>());
            }
        }

        /// <summary>
        /// Generates mada-file-content from inputs.
        /// </summary>
        public void GenerateMadaFile()
        {
            // This goes first because it fills machineDatModel through the getter, which the lines
            // below use directly. Resetting to defaults also drops values left over from an
            // earlier run.
            MachineDatModel.InitDefaultMachineDat();

            // LandaliaVersion not to be used dynamically as long as there are "version" dependent algorithms.
            // The version is 1.0.0, check GenerateElement(...) for robot node generation.
            machineDatModel.ControllerVersion = "V1.0.0/LANDALIA8.3";
            machineDatModel.TechMax = 6;

            // -1 means no machine has a BrkDelEx value. The maximum is taken over every machine,
            // even ones skipped further down.
            int brakeDelayExtMax = -1;

            foreach (IKinematicMachine machine in MadaServices.GetKinematicMachines(DeviceController))
            {
                IKinematicMachineParametersKrc parameters =
                    ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(machine, EnvironmentContext);

                if (parameters.BrkDelEx.Exists && parameters.BrkDelEx.Value > brakeDelayExtMax)
                {
                    brakeDelayExtMax = parameters.BrkDelEx.Value;
                }

                IElementGenerator<IKinematicMachine> generator =
                    elementGeneratorFactory.GetGenerator<IKinematicMachine>(machine);

                if (generator == null)
                {
                    continue;
                }

                // A machine is generated only when every one of its nodes uses the KRC
                // interpolator or has EMI enabled. A machine with no nodes passes this check.
                var hasNodeIpoKrcOrEmi = true;
                foreach (var node in machine.KinematicNodes)
                {
                    var nodeParameters = ParametersFactory.GetParameters<IKinematicNodeParametersKrc>(node, EnvironmentContext);

                    if (nodeParameters.Interpolator.Value == "KRC" || nodeParameters.EmiInterfaceEnabled.Value)
                    {
                        // IPO_KRC interpolator or emi mode.
                        continue;
                    }

                    hasNodeIpoKrcOrEmi = false;
                    break;
                }

                if (!hasNodeIpoKrcOrEmi)
                {
                    // No IPO_KRC interpolator found or no emi mode is used.
                    continue;
                }

                if (machine.IsRobot())
                {
                    // save robot machine for further processing afterwards
                    robotMachine = machine;

                    // Version.X.Y
                    var version = new Version(DeviceController.FirmwareVersion);
                    // This replaces the fixed version string only when a robot machine qualifies.
                    // Example: robot version 1.2 on firmware 8.6.3 gives "V1.2/LANDALIA8.6".
                    MachineDatModel.ControllerVersion = $"V{robotMachine.Version}/LANDALIA{version.Major}.{version.Minor}";

                    int sing1 = parameters.SingulPos1.Value;
                    int sing2 = parameters.SingulPos2.Value;
                    int sing3 = parameters.SingulPos3.Value;
                    MachineDatModel.SingularityRobotResponse = new[] { sing1, sing2, sing3 };
                }

                generator.GenerateElement(machine, MachineDatModel);
            }

            // ExternalAxesBrakeDelay is set only if at least one machine had BrkDelEx. Otherwise
            // it keeps its default.
            if (brakeDelayExtMax > -1)
            {
                MachineDatModel.ExternalAxesBrakeDelay = brakeDelayExtMax;
            }

            var nodeSequenceOfRobot = new List<IKinematicNode>(MadaServices.GetKinematicNodeSequence(DeviceController));
            var externalAxes = new List<IKinematicNode>(MadaServices.GetExternalAxes(DeviceController));

            var extAxisCount = 0;
            var joints = 0;

            var isCoupleableAxesUsed = false;
            var isAsynchronMovementActive = false;

            // The node loop runs after the machine loop because it relies on robotMachine having
            // been set there. Nodes that use neither KRC nor EMI are left out of every count and
            // flag.
            foreach (var node in nodeSequenceOfRobot)
            {
                IKinematicNodeParametersKrc parameters =
                    ParametersFactory.GetParameters<IKinematicNodeParametersKrc>(node, EnvironmentContext);

                if (parameters.Interpolator.Value != "KRC" &&
                    !parameters.EmiInterfaceEnabled.Value)
                {
                    // No IPO_KRC interpolator and no emi mode.
                    continue;
                }

                if (node.DecouplingPossible)
                {
                    isCoupleableAxesUsed = true;
                }

                if (parameters.MoveAsynchronously.Value)
                {
                    isAsynchronMovementActive = true;
                }

                // Checking if the actual axisNode is an external axis or a joint.
                if (externalAxes.Contains(node))
                {
                    extAxisCount++;

                    // There is no api to have an IMachineDatAxisParameters element for an external axis.
                    // So we have to cast the machineDatModel element into an IMachineDatParts Element and get the parameters with the proper index shifting.
                    IMachineDatAxisParameters axisParameters =
                        MachineDatModel.GetParametersForAxis(node);

                    // At this point 'IF ephem THEN' has to be active
                    axisParameters.ExtAxisOnlyBeMovedAsynchron = parameters.MoveAsynchronously.Value;
                    axisParameters.AsyncT1Fast = parameters.AsyncT1Fast.Value;
                }
                else if (node.MasterDrive != null)
                {
                    joints++;
                }

                // The asynchronous fields are set before the node's own generation.
                // GenerateElement does not write those two fields.
                nodeGenerator.GenerateElement(node, MachineDatModel);
            }

            // set external axis count
            MachineDatModel.ExternalAxisCount = extAxisCount;

            // Special handling for PA machines.
            // Those machines provide six joints.
            if (robotMachine != null)
            {
                IKinematicMachineServices kinematicMachineServices =
                    MadaServices.GetKinematicMachineServices(robotMachine);

                if (kinematicMachineServices.IsRobotType(RobotType.FiveAxisPA) ||
                    kinematicMachineServices.IsRobotType(RobotType.FourAxisPA))
                {
                    joints = 6;
                }
            }

            // Special handling of NumAx depending on the number of found 'true axes'.
            MachineDatModel.NumAx = joints;

            // set number of axes, add 3 dummy axis if value is less than 3. numax has to be greater than 2
            MachineDatModel.TrafoAxisCount = joints > 3 ? joints : 4;

            // The coupling and asynchronous flags force CloseBrakesOfExtAxesSingle (bit 3) to
            // true.
            MachineDatModel.BrakeMode = GetBrakeMode(isCoupleableAxesUsed, isAsynchronMovementActive);

            // last action is delete unnecessary axis related entries of the machine.dat
            // call only once!
            MachineDatModel.Cleanup();
        }

        /// <summary>
        /// Evaluates the two bit flags CloseBrakesAtPaused and CloseBrakesTogether to get the value for the brakeMode entry of the machine.dat.
        /// </summary>
        /// <param name="coupleableAxes">
        /// Indicates coupleable axes.
        /// </param>
        /// <param name="asynchronAxes">
        /// Indicates asynchron axes.
        /// </param>
        /// <returns>
        /// Bitprocessed value as integer.
        /// </returns>
        private int GetBrakeMode(bool coupleableAxes, bool asynchronAxes)
        {
            bool closeBrakesAtPaused =
                DeviceController.PropertiesRoot.GetValue("BrakeModeSettings/CloseBrakesAtPaused", true);
            bool closeBrakesTogether =
                DeviceController.PropertiesRoot.GetValue("BrakeModeSettings/CloseBrakesTogether", false);
            bool closeBrakesAtCommandEnd =
                DeviceController.PropertiesRoot.GetValue("BrakeModeSettings/CloseBrakesAtCommandEnd", true);
            bool closeBrakesOfExtAxesSingle =
                DeviceController.PropertiesRoot.GetValue("BrakeModeSettings/CloseBrakesOfExtAxesSingle", false)
                | coupleableAxes | asynchronAxes;

            // The array order sets the bits: AtPaused = 1, Together = 2, AtCommandEnd = 4,
            // ExtAxesSingle = 8. With the defaults and no coupling or asynchronous axes, the
            // result is 1 + 4 = 5.
            var brakeArray = new BitArray(
                new[] { closeBrakesAtPaused, closeBrakesTogether, closeBrakesAtCommandEnd, closeBrakesOfExtAxesSingle });

            return GetIntFromBitArray(brakeArray);
        }

        /// <summary>
        /// Bit i adds 2^i. Example: bits {true, false, true, true} give 1 + 4 + 8 = 13.
        /// Convert.ToInt16 overflows once i reaches 15, but only 4 bits are ever passed in.
        /// </summary>
        private int GetIntFromBitArray(BitArray bitArray)
        {
            var value = 0;
            for (var i = 0; i < bitArray.Count; i++)
            {
                if (bitArray[i])
                {
                    value += Convert.ToInt16(Math.Pow(2, i));
                }
            }

            return value;
        }
    }
}
