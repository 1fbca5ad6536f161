using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.MadaConfiguration.Properties;
using BelneVel.MadaConfiguration.Tracing;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    /// <summary>
    /// Supports generation of <see cref="MadaConfigException"/>s to provide consistent error messages.
    /// </summary>
    public class GeneratorExceptions
    {
        #region Fields

        /// <summary>
        /// Created on first use by Logger and shared by every caller, since all members of this
        /// class are static.
        /// </summary>
        private static IMadaLogger logger;

        #endregion

        #region Properties

        /// <summary>
        /// Gets whether generation should warn only about errors or stop (and throw).
        /// </summary>
        /// <value>
        /// <c>true</c> if should only warn; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        /// When true, this changes the <see cref="GeneratorExceptions"/> to stop by emitting warnings instead of errors
        /// and instead of stopping the generation by throwing an <see cref="MadaConfigException"/>, it aborts only the
        /// current machine file generation. This means all code after e.g. an unknown device would not be generated.
        /// </remarks>
        public static bool WarnOnly { get; private set; }

        /// <summary>
        /// Gets the actual MADA logger.
        /// </summary>
        /// <value>
        /// The mada logger.
        /// </value>
        internal static IMadaLogger Logger => logger ?? (logger = MadaLogger.GetInstance());

        #endregion

        /// <summary>
        /// Throws a <see cref="MadaConfigException"/> with an error when the <see cref="Capacity"/> for a device cannot
        /// be found using
        /// <see cref="MadaCapacityProvider.GetDisplayName(IControllerComponent,Syritia.ObjectStore.RepositoryHolders.RepositoryLocation)"/>.
        /// </summary>
        /// <param name="device">The device that has no capacity.</param>
        [ContractAnnotation("device:null=>halt")]
        [TerminatesProgram]
        public static void ThrowCapacityNotFoundForDevice(IControllerComponent device)
        {
            // A null device stops here with ArgumentNullException even when WarnOnly is set,
            // because only the configuration errors go through Throw.
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            // The display name is passed both into the formatted message and as a separate
            // argument with the resource key, so the exception carries the raw values next to the
            // text.
            string message = string.Format(Resources.CapacityNotFoundForDevice, device.DisplayName);
            // When WarnOnly is true this call only logs and returns, so the caller goes on running
            // after a method marked TerminatesProgram.
            Throw(
                new MadaConfigException(
                    ExceptionSource.Exclamation,
                    message,
                    nameof(Resources.CapacityNotFoundForDevice),
                    device.DisplayName),
                message);
        }

        /// <summary>
        /// Throws a <see cref="MadaConfigException"/> with an error when a connected controller bus is not known to mada.
        /// </summary>
        /// <param name="controller">The controller whose bus is not supported.</param>
        [ContractAnnotation("controller:null=>halt")]
        [TerminatesProgram]
        public static void ThrowControllerBusNotFound([NotNull] IDeviceController controller)
        {
            // The null check throws whatever WarnOnly says; only the bus error itself can be
            // turned into a warning.
            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            string message = string.Format(Resources.ControllerBusNotFound, controller.DisplayName);
            Throw(
                new MadaConfigException(
                    ExceptionSource.Exclamation,
                    message,
                    nameof(Resources.ControllerBusNotFound),
                    controller.DisplayName),
                message);
        }

        /// <summary>
        /// Throws a <see cref="MadaConfigException"/> with an error when the <see cref="SupplyVoltage"/> for a controller cannot
        /// be found using
        /// <see cref="MadaSupplyVoltageProvider.GetSupplyVoltage(IControllerComponent,Syritia.ObjectStore.RepositoryHolders.RepositoryLocation)"/>.
        /// </summary>
        /// <param name="controller">The controller missing a supply voltage.</param>
        [ContractAnnotation("controller:null=>halt")]
        [TerminatesProgram]
        public static void ThrowControllerSupplyVoltageNotFound([NotNull] IDeviceController controller)
        {
            // The null check throws whatever WarnOnly says; only the missing voltage itself can be
            // turned into a warning.
            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            string message = string.Format(Resources.ControllerSupplyVoltageNotFound, controller.DisplayName);
            Throw(
                new MadaConfigException(
                    ExceptionSource.Exclamation,
                    message,
                    nameof(Resources.ControllerSupplyVoltageNotFound),
                    controller.DisplayName),
                message);
        }

        /// <summary>
        /// Throws a <see cref="MadaConfigException"/> with an error when the <see cref="IActiveDevice"/> that should be handled
        /// is not known to this <see cref="DeviceController"/>.
        /// </summary>
        /// <param name="device">The device to handle.</param>
        [ContractAnnotation("device:null=>halt")]
        [TerminatesProgram]
        public static void ThrowDeviceInfoNotFound([NotNull] IFieldBusNode device)
        {
            // The null check throws whatever WarnOnly says; only the unknown device itself can be
            // turned into a warning.
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            string message = string.Format(Resources.DeviceInfoNotFound, device.DisplayName);
            Throw(
                new MadaConfigException(
                    ExceptionSource.Exclamation,
                    message,
                    nameof(Resources.DeviceInfoNotFound),
                    device.DisplayName),
                message);
        }

        /// <summary>
        /// Throws a <see cref="MadaConfigException"/> with an error when a <see cref="IControllerComponent"/> is missing
        /// the required <code>MaximumCountBallastResistors</code> on ports.
        /// </summary>
        /// <param name="controller">The controller with a ballast resistor pack with no place for the resistor.</param>
        [ContractAnnotation("controller:null=>halt")]
        [TerminatesProgram]
        public static void ThrowMissingBallastResistorMaxCount(IDeviceController controller)
        {
            // The null check throws whatever WarnOnly says; only the missing count itself can be
            // turned into a warning.
            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            string message = string.Format(Resources.BallastResistorMaxCountNotFound, controller.DisplayName);
            Throw(
                new MadaConfigException(
                    ExceptionSource.Exclamation,
                    message,
                    nameof(Resources.BallastResistorMaxCountNotFound),
                    controller.DisplayName),
                message);
        }

        /// <summary>
        /// Throws a <see cref="MadaConfigException"/> when a ballast resistor pack is missing.
        /// </summary>
        /// <param name="supplyComponent">The supply component we expect the resistor pack to be provided for.</param>
        [ContractAnnotation("supplyComponent:null=>halt")]
        [TerminatesProgram]
        public static void ThrowMissingBallastResistorPack(IControllerComponent supplyComponent)
        {
            // The null check throws whatever WarnOnly says; only the missing pack itself can be
            // turned into a warning.
            if (supplyComponent == null)
            {
                throw new ArgumentNullException(nameof(supplyComponent));
            }

            string message = string.Format(Resources.MissingBallastResistorPack, supplyComponent.DisplayName);
            Throw(
                new MadaConfigException(
                    ExceptionSource.Exclamation,
                    message,
                    nameof(Resources.MissingBallastResistorPack),
                    supplyComponent.DisplayName),
                message);
        }

        /// <summary>
        /// Throws a <see cref="MadaConfigException"/> with an error when the power of the ballast resistor pack was not found.
        /// </summary>
        /// <param name="ballastResistorPack">The ballast resistor pack whose power is missing.</param>
        [ContractAnnotation("ballastResistorPack:null=>halt")]
        [TerminatesProgram]
        public static void ThrowMissingBallastResistorPackPower(IControllerComponent ballastResistorPack)
        {
            // The null check throws whatever WarnOnly says; only the missing power itself can be
            // turned into a warning.
            if (ballastResistorPack == null)
            {
                throw new ArgumentNullException(nameof(ballastResistorPack));
            }

            string message = string.Format(Resources.BallastResistorPackPowerNotFound, ballastResistorPack.DisplayName);
            Throw(
                new MadaConfigException(
                    ExceptionSource.Exclamation,
                    message,
                    nameof(Resources.BallastResistorPackPowerNotFound),
                    ballastResistorPack.DisplayName),
                message);
        }

        /// <summary>
        /// Throws a <see cref="MadaConfigException"/> with an error when the count of resistors of the ballast resistor pack was not found.
        /// </summary>
        /// <param name="ballastResistorPack">The ballast resistor pack missing the count of resistors.</param>
        [ContractAnnotation("ballastResistorPack:null=>halt")]
        [TerminatesProgram]
        public static void ThrowMissingBallastResistorPackCountOfResistors(IControllerComponent ballastResistorPack)
        {
            // The null check throws whatever WarnOnly says; only the missing count itself can be
            // turned into a warning.
            if (ballastResistorPack == null)
            {
                throw new ArgumentNullException(nameof(ballastResistorPack));
            }

            string message = string.Format(
                Resources.BallastResistorPackCountOfResistorsNotFound,
                ballastResistorPack.DisplayName);
            Throw(
                new MadaConfigException(
                    ExceptionSource.Exclamation,
                    message,
                    nameof(Resources.BallastResistorPackCountOfResistorsNotFound),
                    ballastResistorPack.DisplayName),
                message);
        }

        /// <summary>
        /// Throws a <see cref="MadaConfigException"/> with an error when the ballast resistors count is too low.
        /// </summary>
        /// <param name="controller">The top component controlling this pack, for error message.</param>
        /// <param name="ballastResistorPack">The ballast resistor pack whose resistor count is too low.</param>
        [ContractAnnotation("controller:null=>halt")]
        [TerminatesProgram]
        public static void ThrowBallastResistorsCountToLow(
            IDeviceController controller,
            IControllerComponent ballastResistorPack)
        {
            // Only the controller is checked here; ballastResistorPack is read below without a
            // check of its own.
            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            // The controller name fills the first placeholder and the pack name the second, in the
            // same order as the arguments stored on the exception.
            string message = string.Format(
                Resources.BallastResistorsCountToLow,
                controller.DisplayName,
                ballastResistorPack.DisplayName);
            Throw(
                new MadaConfigException(
                    ExceptionSource.Exclamation,
                    message,
                    nameof(Resources.BallastResistorsCountToLow),
                    controller.DisplayName,
                    ballastResistorPack.DisplayName),
                message);
        }

        /// <summary>
        /// Throws a <see cref="MadaConfigException"/> with an error when no current is available for a requested supply.
        /// </summary>
        /// <param name="device">The device (controller component) hosting the current.</param>
        /// <param name="channelIndex">Index of the channel that should be used for the supply.</param>
        [ContractAnnotation("device:null=>halt")]
        [TerminatesProgram]
        public static void ThrowMissingCurrentForDevice(IControllerComponent device, int channelIndex)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            // The channel index is zero based, so 1 is added to show it as a one based number;
            // index 0 is shown as channel 1.
            string message = string.Format(
                Resources.NoCurrentInfoForServoComponent,
                channelIndex + 1,
                device.DisplayName);
            Throw(
                new MadaConfigException(
                    ExceptionSource.Exclamation,
                    message,
                    nameof(Resources.NoCurrentInfoForServoComponent),
                    channelIndex + 1,
                    device.DisplayName),
                message);
        }

        /// <summary>
        /// Throws a <see cref="MadaConfigException"/> with an error, saying that
        /// there was no servo for the drive.
        /// </summary>
        /// <param name="drive">The drive.</param>
        [ContractAnnotation("drive:null=>halt")]
        [TerminatesProgram]
        public static void ThrowMissingServoForDrive([NotNull] IDrive drive)
        {
            if (drive == null)
            {
                throw new ArgumentNullException(nameof(drive));
            }

            string message = string.Format(Resources.NoServoForDrive, drive.DisplayName);
            Throw(
                new MadaConfigException(
                    ExceptionSource.Exclamation,
                    message,
                    nameof(Resources.NoServoForDrive),
                    drive.DisplayName),
                message);
        }

        /// <summary>
        /// Throws a <see cref="MadaConfigException"/> with an error when no motor expression is available for the
        /// configured supply voltage.
        /// </summary>
        /// <param name="drive">The drive.</param>
        /// <param name="supplyVoltage">The supply voltage.</param>
        [TerminatesProgram]
        public static void ThrowDriveNotSupportSupplyVoltage(IDrive drive, int supplyVoltage)
        {
            // This method has no null check, so a null drive fails when its DisplayName is read.
            string message = string.Format(Resources.DriveNotSupportSupplyVoltage, drive.DisplayName, supplyVoltage);
            Throw(
                new MadaConfigException(
                    ExceptionSource.Exclamation,
                    message,
                    nameof(Resources.DriveNotSupportSupplyVoltage),
                    drive.DisplayName,
                    supplyVoltage),
                message);
        }

        /// <summary>
        /// Throws a <see cref="MadaConfigException"/> with an error when no motor expression is available for the
        /// configured intermediate circuit voltage.
        /// </summary>
        /// <param name="drive">The drive.</param>
        /// <param name="intermediateCircuitVoltage">The intermediate circuit voltage.</param>
        [TerminatesProgram]
        public static void ThrowDriveNotSupportIntermediateCircuitVoltage(IDrive drive, int intermediateCircuitVoltage)
        {
            // This method has no null check, so a null drive fails when its DisplayName is read.
            string message = string.Format(
                Resources.DriveNotSupportIntermediateCircuitVoltage,
                drive.DisplayName,
                intermediateCircuitVoltage);
            Throw(
                new MadaConfigException(
                    ExceptionSource.Exclamation,
                    message,
                    nameof(Resources.DriveNotSupportIntermediateCircuitVoltage),
                    drive.DisplayName,
                    intermediateCircuitVoltage),
                message);
        }

        /// <summary>
        /// Throws a <see cref="MadaConfigException"/> with an error when no motor expression is available for the
        /// configured servo supply current.
        /// </summary>
        /// <param name="drive">The drive.</param>
        /// <param name="supportedCurrents">Currents available for this drive.</param>
        /// <param name="servo">The servo providing the supply</param>
        /// <param name="servoChannelIndex">Index of the servo channel.</param>
        /// <param name="servoChannelCurrent">The servo channel supply current.</param>
        [TerminatesProgram]
        public static void ThrowDriveNotSupportServoCurrent(
            [NotNull] IDrive drive,
            [NotNull] ICollection<int> supportedCurrents,
            IControllerComponent servo,
            int servoChannelIndex,
            int servoChannelCurrent)
        {
            // Builds a readable list of the allowed currents, such as "8A, 16A or 32A"; a single
            // entry gives just "16A".
            string expectedCurrentsOutput = string.Empty;

            // With one entry no "or" word is added; an empty collection goes to the loop below and
            // leaves the text empty.
            if (supportedCurrents.Count == 1)
            {
                expectedCurrentsOutput = supportedCurrents.First() + "A";
            }
            else
            {
                var index = 1;
                foreach (var current in supportedCurrents)
                {
                    // The last entry gets the localized "or" word in front of it, and no comma.
                    if (index == supportedCurrents.Count)
                    {
                        expectedCurrentsOutput += " " + Resources.OrCombine + " " + current + "A";
                    }
                    else
                    {
                        // The first entry has nothing in front of it and every later one except
                        // the last gets ", ", so two entries give "8A or 16A".
                        expectedCurrentsOutput += (index == 1 ? string.Empty : ", ") + current + "A";
                    }

                    index++;
                }
            }

            // The channel index is shown one based, matching ThrowMissingCurrentForDevice.
            string message = string.Format(
                Resources.DriveNotSupportServoCurrent,
                drive.DisplayName,
                expectedCurrentsOutput,
                servoChannelIndex + 1,
                servo.DisplayName,
                servoChannelCurrent);
            Throw(
                new MadaConfigException(
                    ExceptionSource.Exclamation,
                    message,
                    nameof(Resources.DriveNotSupportServoCurrent),
                    drive.DisplayName,
                    expectedCurrentsOutput,
                    servoChannelIndex + 1,
                    servo.DisplayName,
                    servoChannelCurrent),
                message);
        }

        /// <summary>
        /// Throws a <see cref="MadaConfigException"/> with an error, saying that the motor expression could
        /// not be created.
        /// </summary>
        /// <param name="motor">The motor.</param>
        /// <param name="servoSupplyCurrent">The servo supply current.</param>
        [ContractAnnotation("motor:null=>halt")]
        [TerminatesProgram]
        public static void ThrowMissingMotorExpressionException(IMotor motor, int servoSupplyCurrent)
        {
            if (motor == null)
            {
                throw new ArgumentNullException(nameof(motor));
            }

            // The formatted message uses Parent.Name, while the exception argument uses the
            // parent's DisplayName through the cast, so the two texts can differ.
            string message = string.Format(
                Resources.MissingMotorExpression,
                motor.DisplayName,
                motor.Parent.Name,
                servoSupplyCurrent);
            Throw(
                new MadaConfigException(
                    ExceptionSource.Exclamation,
                    message,
                    nameof(Resources.MissingMotorExpression),
                    motor.DisplayName,
                    ((INamedDomainObject)motor.Parent).DisplayName,
                    servoSupplyCurrent),
                message);
        }

        /// <summary>
        /// Throws a <see cref="MadaConfigException"/> with an error, saying that the servo expression could
        /// not be created.
        /// </summary>
        /// <param name="servo">The servo.</param>
        /// <param name="servoSupplyCurrent">The servo supply current.</param>
        [ContractAnnotation("servo:null=>halt")]
        [TerminatesProgram]
        public static void ThrowMissingServoExpressionException(IServo servo, int servoSupplyCurrent)
        {
            if (servo == null)
            {
                throw new ArgumentNullException(nameof(servo));
            }

            string message = string.Format(Resources.MissingServoExpression, servo.DisplayName, servoSupplyCurrent);
            Throw(
                new MadaConfigException(
                    ExceptionSource.Exclamation,
                    message,
                    nameof(Resources.MissingServoExpression),
                    servo.DisplayName,
                    servoSupplyCurrent),
                message);
        }

        /// <summary>
        /// Throws a <see cref="MadaConfigException"/> with an error, saying that the machine data code generation was aborted.
        /// </summary>
        [TerminatesProgram]
        public static void ThrowCodeGenerationAbortedException()
        {
            // The resource has no placeholders, so formatting only copies its text.
            string message = string.Format(Resources.MachineDataCodeGenerationAborted);
            Throw(
                new MadaConfigException(
                    ExceptionSource.Exclamation,
                    message,
                    nameof(Resources.MachineDataCodeGenerationAborted)),
                message);
        }

        /// <summary>
        /// Throws a <see cref="MadaConfigException"/> with an error stating that the test cycle time is out of valid range.
        /// </summary>
        [TerminatesProgram]
        public static void ThrowTestCycleTimeOutOfValidRangeException()
        {
            // The allowed range of 0.01 to 1000 is formatted with the invariant culture, so the
            // decimal point does not change with the user's language.
            string message = string.Format(
                CultureInfo.InvariantCulture,
                Resources.TestCycleTimeOutOfValidRange,
                0.01,
                1000d);
            // Reported with Hint as the source rather than Exclamation, like the other test cycle
            // and axis checks.
            Throw(
                new MadaConfigException(
                    ExceptionSource.Hint,
                    message,
                    nameof(Resources.TestCycleTimeOutOfValidRange),
                    0.01,
                    1000d),
                message);
        }

        /// <summary>
        /// Throws a <see cref="MadaConfigException"/> with an error stating that the test cycle time must be 2 decimal places max.
        /// </summary>
        [TerminatesProgram]
        public static void ThrowTestCycleTimeInvalidDecimalPlacesException()
        {
            // The limit of 2 decimal places is fixed here and must match the check that calls this
            // method.
            string message = string.Format(
                CultureInfo.InvariantCulture,
                Resources.TestCycleTimeMaxDecimalPlacesCountExceeded,
                2);
            Throw(
                new MadaConfigException(
                    ExceptionSource.Hint,
                    message,
                    nameof(Resources.TestCycleTimeMaxDecimalPlacesCountExceeded),
                    2),
                message);
        }

        /// <summary>
        /// Throws a <see cref="MadaConfigException"/> with an error stating that one or more kinematic axes are simulated and activated.
        /// </summary>
        [TerminatesProgram]
        public static void ThrowSimulatedAxisWithActivatedBrakeTestException(IEnumerable<IKinematicNode> simulatedAxesWithActivatedBrakeTest)
        {
            // The message, its resource key and the axis list are all built in ThrowAxisException.
            ThrowAxisException(
                simulatedAxesWithActivatedBrakeTest,
                Resources.NoBrakeTestForSimulatedAxesExceptionMessage,
                nameof(Resources.NoBrakeTestForSimulatedAxesExceptionMessage));
        }

        /// <summary>
        /// Throws a <see cref="MadaConfigException"/> with an error stating that one or more uncoupling enabled axes have BrakeTest activated.
        /// </summary>
        [TerminatesProgram]
        public static void ThrowUncouplingEnabledAxisWithActivatedBrakeTestException(IEnumerable<IKinematicNode> uncouplingEnabledAxesWithActivatedBrakeTest)
        {
            // Uses the same axis list format as the simulated axis case, with a different
            // resource.
            ThrowAxisException(
                uncouplingEnabledAxesWithActivatedBrakeTest,
                Resources.NoBrakeTestForUncouplingEnabledAxesExceptionMessage,
                nameof(Resources.NoBrakeTestForUncouplingEnabledAxesExceptionMessage));
        }

        /// <summary>
        /// Logs the message as a warning when <see cref="WarnOnly"/> is set; otherwise throws the given exception.
        /// </summary>
        /// <param name="exception">The exception to throw.</param>
        /// <param name="message">The user message to display in the log.</param>
        private static void Throw(Exception exception, string message)
        {
            // In warn only mode the exception object is thrown away and only the message text goes
            // to the log.
            if (WarnOnly)
            {
                Logger.Warning(message);
                return;
            }

            throw exception;
        }

        /// <summary>
        /// Joins the axis identifiers, each followed by its machine name in brackets when that name
        /// is present, into a single message argument.
        /// </summary>
        private static void ThrowAxisException(
            IEnumerable<IKinematicNode> kinematicNodes,
            string messageFormat,
            string messageKey)
        {
            // The separator is taken from a resource so it can be localized; the empty argument
            // array means no placeholders are filled.
            var seperator = string.Format(
                CultureInfo.InvariantCulture,
                Resources.Comma,
                new object[] { });

            var axisNames = string.Empty;
            foreach (var node in kinematicNodes)
            {
                // An empty list means no separator yet, so none comes before the first axis; an
                // empty sequence gives an empty axis list.
                if (!string.IsNullOrEmpty(axisNames))
                {
                    axisNames += seperator + " ";
                }

                var identifier = node.GetIdentifier();
                // The machine name is added only when both the machine and its DisplayName are not
                // null, giving "A1 (Robot)" or just "A1".
                var messageString = node.KinematicMachine?.DisplayName != null
                    ? identifier + " (" + node.KinematicMachine.DisplayName + ")"
                    : identifier;
                axisNames += messageString;
            }

            var message = string.Format(CultureInfo.InvariantCulture, messageFormat, axisNames);
            Throw(
                new MadaConfigException(ExceptionSource.Hint, message, messageKey, axisNames),
                message);
        }
    }
}
