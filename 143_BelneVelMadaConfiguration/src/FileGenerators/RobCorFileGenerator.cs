/*
 * Builds the robot correction data module for a controller that must hold exactly one robot.
 * GenerateMadaFile reads any existing RobCor dat file from the controller through the external
 * file provider. It reuses that file when its $MODEL_NAME equals the robot's TrafoName, and
 * otherwise takes the RobCorContent text from the robot's parameters. The chosen text is loaded
 * into the injected KRL dat model, and the control parameter, model name and dynamic model mode
 * are then overwritten there. A version stamp is written only when there was no old file or it was
 * replaced, and Cleanup then removes two variables for firmware 9.0 and later.
 */
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.Krl.CodeGeneration;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parameters;
using System;
using System.Collections.Generic;
using System.Text;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    public class RobCorFileGenerator : MadaFileGenerator
    {
        private readonly IExternalFileProvider externalFileProvider;
        /// <summary>
        /// Output model that GenerateMadaFile fills and edits in place; the method returns nothing,
        /// so the result lives only here.
        /// </summary>
        private readonly IKrlDatModel model;

        public RobCorFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, IMadaFileModel madaFileFileModel, IParametersFactory parametersFactory, IEnvironmentContext environmentContext, IKrlDatModel model, IExternalFileProvider externalFileProvider)
            : base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext)
        {
            this.model = model;
            this.externalFileProvider = externalFileProvider;
        }

        public void GenerateMadaFile()
        {
            // Copied into a list so CheckRobotCount can test Count and the single robot can be
            // taken by index.
            List<IKinematicMachine> allRobots = new List<IKinematicMachine>(MadaServices.GetRobotsFromDeviceController(this.DeviceController));
            CheckRobotCount(allRobots);

            var currentRobot = allRobots[0];
            string robCorDatPath = new FilePathProvider().GetPath(ConfigFiles.RobCorDat);
            string oldModelName = null;
            string oldRobCorDatFile = null;
            if (externalFileProvider.FileExists(this.DeviceController, robCorDatPath))
            {
                oldRobCorDatFile = externalFileProvider.GetFileContent(this.DeviceController, robCorDatPath);
                // A separate wrapper parses the old file so reading $MODEL_NAME does not load
                // anything into this.model.
                KrlModuleModelWrapper wrapper = new KrlModuleModelWrapper { Path = robCorDatPath };
                wrapper.InitByString(oldRobCorDatFile);
                oldModelName = wrapper.GetVariable<KrlCharArrayClass>("$MODEL_NAME").GetString();
            }
            IKinematicMachineParametersKrc robotParameter = this.ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(currentRobot, this.EnvironmentContext);

            string robCor;
            bool isNewRobCor = false;
            // The old text is kept only if a non-empty file exists and its model name equals
            // TrafoName; a missing file, an empty file or a renamed model switches to the
            // parameter content and marks it new.
            if (!String.IsNullOrEmpty(oldRobCorDatFile) && robotParameter.TrafoName.Value == oldModelName)
            {
                robCor = oldRobCorDatFile;
            }
            else
            {
                robCor = robotParameter.RobCorContent.Value;
                isNewRobCor = true;
            }

            // Equivalent to "no old file, or old file replaced"; an existing file with a matching
            // model name gives false, so its $V_ROBCOR stays as read.
            bool generateMeta = string.IsNullOrEmpty(oldRobCorDatFile) || (!string.IsNullOrEmpty(oldRobCorDatFile) && isNewRobCor);

            // Nothing is written to the model when the chosen text is empty.
            if (robotParameter.RobCorContent != null && !String.IsNullOrEmpty(robCor))
            {
                this.model.InitByString(robCor);

                ControlParameterEnumKrc par = robotParameter.ControlParameter.Value;
                ControllerTypeCorrector corrector = new ControllerTypeCorrector();
                // The corrector may replace par through ref, based on the robot, before it is
                // written as $CONTROL_PARAMETER.
                corrector.Correct(currentRobot, ref par);

                this.model.SetEnumValue("$CONTROL_PARAMETER", par.ToString());
                this.model.SetVariable("$MODEL_NAME", robotParameter.TrafoName.Value);
                this.model.SetEnumValue("$EXT_DYN_DAT", this.GetDynamicModelMode());

                // Parsed with System.Version, so the firmware string must be in dotted numeric
                // form or the constructor throws.
                Version firmwareVersion = new Version(this.DeviceController.FirmwareVersion);
                if (generateMeta)
                {
                    string atoms_version = "1.0.0";
                    // Falls back to "1.0.0" when there is no robot object.
                    if (currentRobot != null)
                    {
                        atoms_version = currentRobot.Version.ToString();
                    }

                    // Only major and minor are kept; firmware "9.2.5" gives "LANDALIA9.2".
                    string landalia_version = string.Format("{0}.{1}", firmwareVersion.Major, firmwareVersion.Minor);
                    this.model.SetVariable("$V_ROBCOR", "V" + atoms_version + "/LANDALIA" + landalia_version);
                }
                Cleanup(firmwareVersion);                
            }
        }

        /// <summary>
        /// Rejects zero robots as well as several, so allRobots[0] in GenerateMadaFile always
        /// refers to the single robot.
        /// </summary>
        private static void CheckRobotCount(List<IKinematicMachine> allRobots)
        {
            if (allRobots.Count != 1)
            {
                throw ExceptionHelper.GetMachineDataGenerateException(
                    new NotSupportedException(
                        "Found more or less than 1 robot on controller. Only 1 robot is supported per controller"));
            }
        }

        private void Cleanup(Version firmwareVersion)
        {
            // Version comparison: firmware 8.7 keeps $ITER and $SYNC, while 9.0 or any later
            // version deletes both.
            if (firmwareVersion >= new Version(9, 0))
            {
                this.model.DeleteVariable("$ITER");
                this.model.DeleteVariable("$SYNC");
            }
        }

        /// <summary>
        /// Scans every kinematic machine on the controller; any robot needing the dynamic model
        /// yields #STEP2 and outranks non-robots, which yield #STEP1, and #NONE is returned when
        /// neither needs it. The || short-circuits, so MustUseDynamicModel is not called again for
        /// a group once its flag is true.
        /// </summary>
        private string GetDynamicModelMode()
        {
            bool robotDynamicsPossible = false;
            bool nonRobotDynamicsPossible = false;
            foreach (IKinematicMachine kinematicMachine in MadaServices.GetKinematicMachines(this.DeviceController))
            {
                if (kinematicMachine.IsRobot)
                {
                    robotDynamicsPossible = robotDynamicsPossible || MadaServices.MustUseDynamicModel(kinematicMachine);
                }
                else
                {
                    nonRobotDynamicsPossible = nonRobotDynamicsPossible || MadaServices.MustUseDynamicModel(kinematicMachine);
                }
            }

            if (robotDynamicsPossible)
            {
                return "#STEP2";
            }

            if (nonRobotDynamicsPossible)
            {
                return "#STEP1";
            }

            return "#NONE";
        }
    }
}
