using System.IO;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    public class MotorFileGenerator : MadaFileGenerator
    {
        public MotorFileGenerator(
            IMadaFileGeneratorFactory madaFileGeneratorFactory,
            IMadaFileModel madaFileFileModel,
            IParametersFactory parametersFactory,
            IEnvironmentContext environmentContext)
            : base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext)
        {
        }

        public virtual string GenerateMadaFile(IDrive drive, string filename)
        {
            var driveParameters = ParametersFactory.GetParameters<IDriveParametersKrc>(drive, EnvironmentContext);

            // Get the device that presents the servo channel assigned to the drive
            var servoChannel = MadaServices.GetServo(drive, out int servoChannelIndex);

            // Stays 0 when there is no servo, for example for a simulated drive; the closest match
            // search below then picks the expression whose current is nearest 0.
            var servoChannelCurrent = 0;
            if (servoChannel != null)
            {
                var possibleCurrent = MadaServices.GetCurrent(servoChannel, servoChannelIndex);
                // In warn only mode this returns, and the current then stays 0.
                if (possibleCurrent == null)
                {
                    GeneratorExceptions.ThrowMissingCurrentForDevice(servoChannel, servoChannelIndex);
                }

                servoChannelCurrent = possibleCurrent ?? 0;
            }
            else if (driveParameters.MotionDriverSimulation.Value == DriveSimulationMode.Hardware)
            {
                GeneratorExceptions.ThrowMissingServoForDrive(drive);
            }

            var intermediateCircuitVoltage =
                MadaServices.GetIntermediateCircuitVoltage(drive.GetNode().KinematicMachine);
            var availableMotorExpressions = MadaServices.GetAvailableMotorExpressions(drive, intermediateCircuitVoltage);
            // An empty list means no motor data file exists for this drive at the machine's
            // intermediate circuit voltage.
            if (availableMotorExpressions.Count == 0)
            {
                GeneratorExceptions.ThrowDriveNotSupportIntermediateCircuitVoltage(drive, intermediateCircuitVoltage);
            }

            var motor = drive.Motor;
            IMotorExpression motorExpression = null;
            // A fixed current configured on the drive, or on its master drive, takes priority over
            // the measured servo channel current.
            var fixedCurrentAvailable = this.HasFixedCurrent(drive, out var currentToUse);

            if (fixedCurrentAvailable)
            {
                // if there is a fixed current configured for the drive, use it
                motorExpression = availableMotorExpressions.FirstOrDefault(m => m.Current.Value == currentToUse);
            }
            else
            {
                // Find closest matching servo supply current
                var difference = int.MaxValue;
                foreach (var m in availableMotorExpressions)
                {
                    // Absolute distance to the servo current. For example, a servo current of 20
                    // with expressions of 16 and 32 gives 4 and 12, so 16 is chosen.
                    var currentDifference = servoChannelCurrent - m.Current.Value;
                    if (currentDifference < 0)
                    {
                        currentDifference *= -1;
                    }

                    // The strict less than keeps the first of two equally close expressions, so
                    // list order breaks ties.
                    if (currentDifference < difference)
                    {
                        difference = currentDifference;
                        motorExpression = m;
                    }
                }
            }

            // In warn only mode this returns and no motor file is generated.
            if (motorExpression == null)
            {
                GeneratorExceptions.ThrowMissingMotorExpressionException(motor, servoChannelCurrent);
                return null;
            }

            // The relative path is returned even when no content is added, so callers can still
            // reference the file.
            var filePathInMADA = Path.Combine("Motor", motorExpression.OriginalFileName.Value);

            var fileContent = motorExpression.OriginalData.Value;
            // An expression with empty data adds no file to the model.
            if (!string.IsNullOrEmpty(fileContent))
            {
                var manifest = new ExternalFileManifest()
                {
                    ElementType = "Config",
                    ActionParameter = "Config:\\User\\Common\\" + filePathInMADA,
                    AdditionType = ExternalFileAdditionType.AlwaysJustTemp
                };

                UntouchedMadaFile madaFile = new UntouchedMadaFile(fileContent, FileType.Xml)
                { 
                    Manifest = manifest
                };
                MadaFileModel.AddFile(madaFile);
            }

            return filePathInMADA;
        }

        /// <summary>
        /// Determines whether the drive has a fixed current specified.
        /// The drive's parameters are checked first; for a slave drive the parameters of its master drive are checked as well.
        /// </summary>
        /// <param name="drive"> The drive to determine whether this drive has a fixed current or not.</param>
        /// <param name="currentToUse">The current to use.</param>
        /// <returns>true if the drive has a fixed current, false otherwise</returns>
        private bool HasFixedCurrent(IDrive drive, out int currentToUse)
        {
            // -1 is only a placeholder and is meaningful only when the method returns true.
            currentToUse = -1;

            // try to get current from drive
            IDriveParametersKrc driveParams =
                this.ParametersFactory.GetParameters<IDriveParametersKrc>(drive, this.EnvironmentContext);
            // A stored value of 0 counts as not configured, so the drive falls back to its master
            // or to the closest match.
            if (driveParams.CurrentToUse.Exists && driveParams.CurrentToUse.Value != 0)
            {
                currentToUse = driveParams.CurrentToUse.Value;
                return true;
            }

            // try to get current from master drive
            IDrive masterDrive = drive.GetNode().MasterDrive;

            // A drive that is its own master is not looked up twice.
            if (masterDrive != drive)
            {
                // for slave drive look in base
                driveParams =
                    this.ParametersFactory.GetParameters<IDriveParametersKrc>(masterDrive, this.EnvironmentContext);

                if (driveParams.CurrentToUse.Exists && driveParams.CurrentToUse.Value != 0)
                {
                    currentToUse = driveParams.CurrentToUse.Value;
                    return true;
                }
            }

            return false;
        }
    }
}
