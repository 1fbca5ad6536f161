/*
 * Chooses the servo file for a drive and registers it in the file model. GenerateMadaFile finds
 * the servo slave and its current for the drive's first axis, then gathers the servo expressions
 * valid for the intermediate circuit voltage of the drive's kinematic machine. One expression is
 * picked either by an exact fixed current, taken from the drive or its master drive through
 * HasFixedCurrent, or by the smallest absolute difference to the slave current. If the chosen
 * expression carries data, it is added as an untouched XML file whose manifest points under
 * Config:\User\Common\. The relative file name is returned whether or not data was added.
 */
using System;
using System.IO;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.Parsing;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.MadaConfiguration.FileGenerators
{	
    using System.Collections.Generic;

    public class ServoFileGenerator : MadaFileGenerator
    {
        public ServoFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, IMadaFileModel madaFileFileModel, IParametersFactory parametersFactory, IEnvironmentContext environmentContext)
            : base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext)
        {
        }

        public virtual string GenerateMadaFile(IDrive drive, string filename)
        {
            // The current that will be considered for choosing the servofile
            int currentToUse;
            IDriveParametersKrc driveParameters = this.ParametersFactory.GetParameters<IDriveParametersKrc>(drive, this.EnvironmentContext);
            IControllerComponent slave = MadaServices.GetServo(drive, out int firstAxis);
            // Stays 0 when there is no slave and simulation is not static, so the nearest-current
            // search then picks the smallest available current.
            int slaveCurrent = 0;
            if (slave != null)
            {
                int? current = MadaServices.GetCurrent(slave, firstAxis);

                if (current == null)
                {
                    GeneratorExceptions.ThrowMissingCurrentForDevice(slave, firstAxis);
                }

                // Turns the nullable into an int; a null current has already been sent to the
                // throw helper above.
                slaveCurrent = current ?? 0;
            }
            else if (driveParameters.MotionDriverSimulation.Value == DriveSimulationMode.Static)
            {
                GeneratorExceptions.ThrowMissingServoForDrive(drive);
            }

            int ic = MadaServices.GetIntermediateCircuitVoltage(drive.GetNode().KinematicMachine);
            IList<IServoExpression> parameters = MadaServices.GetAvailableServoExpressions(drive, ic);
            if (parameters.Count == 0)
            {
                GeneratorExceptions.ThrowDriveNotSupportIntermediateCircuitVoltage(drive, ic);
            }

            IServo servo = drive.Servo;
            IServoExpression matchingParameters = null;

            if (HasFixedCurrent(drive, out currentToUse))
            {
                // Only an exact current match counts here; if none exists, matchingParameters
                // stays null and the missing-expression path below runs.
                matchingParameters = parameters.FirstOrDefault(m => m.Current.Value == currentToUse);
            }
            else
            {
                // Example: slave current 20 with expressions at 16, 25 and 32 gives differences 4,
                // 5 and 12, so 16 wins; the strict < keeps the earlier entry on a tie.
                int minimumCurrentDifference = Int32.MaxValue;
                foreach (IServoExpression parameter in parameters)
                {
                    int currentDifference = slaveCurrent - parameter.Current.Value;
                    if (currentDifference < 0)
                    {
                        currentDifference *= -1;
                    }

                    if (currentDifference < minimumCurrentDifference)
                    {
                        minimumCurrentDifference = currentDifference;
                        matchingParameters = parameter;
                    }
                }
            }

            if (matchingParameters == null)
            {
                GeneratorExceptions.ThrowMissingServoExpressionException(servo, slaveCurrent);
                return null;
            }

            // Placed in a "ServoFile" subfolder; the same relative name forms the tail of the
            // manifest target path.
            string servoFileName = Path.Combine("ServoFile", matchingParameters.OriginalFileName.Value);
            string servoData = matchingParameters.OriginalData.Value;
            if (!string.IsNullOrEmpty(servoData))
            {
                var madaFile = new UntouchedMadaFile(servoData, FileType.Xml);
                madaFile.Manifest = new ExternalFileManifest { ElementType = "Config", ActionParameter = "Config:\\User\\Common\\" + servoFileName, AdditionType = ExternalFileAdditionType.System };
                this.MadaFileModel.AddFile(madaFile);
            }
            return servoFileName;
        }

        /// <summary>
        /// Returns true with the drive's own non-zero CurrentToUse, otherwise with its master
        /// drive's value when the master is a different drive; a missing or zero value counts as
        /// unset, and currentToUse is -1 when false.
        /// </summary>
        private bool HasFixedCurrent(IDrive drive, out int currentToUse)
        {
            currentToUse = -1;
            IDriveParametersKrc driveParametersKrc = this.ParametersFactory.GetParameters<IDriveParametersKrc>(drive, this.EnvironmentContext);
            if (driveParametersKrc.CurrentToUse.Exists && driveParametersKrc.CurrentToUse.Value != 0)
            {
                currentToUse = driveParametersKrc.CurrentToUse.Value;
                return true;
            }

            IDrive masterDrive = drive.GetNode().MasterDrive;
            if (masterDrive != drive)
            {
                driveParametersKrc = this.ParametersFactory.GetParameters<IDriveParametersKrc>(masterDrive, this.EnvironmentContext);
                if (driveParametersKrc.CurrentToUse.Exists && driveParametersKrc.CurrentToUse.Value != 0)
                {
                    currentToUse = driveParametersKrc.CurrentToUse.Value;
                    return true;
                }
            }

            return false;
        }
    }
}
