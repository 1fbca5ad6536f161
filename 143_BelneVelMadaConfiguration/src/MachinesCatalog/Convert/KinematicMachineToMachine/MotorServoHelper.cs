/*
 * Picks motor and servo file pairs for a drive and registers the first pair's files in a catalog
 * builder. GetAvailableMotorServoPairs first settles the intermediate-circuit voltage. It then
 * filters motor and servo expressions by that voltage and by the drive's special-case key. It
 * optionally narrows both lists to a fixed current and pairs the survivors by index. Each
 * expression's stored text is wrapped as a motor or servo file with a stream reader that is built
 * on demand. CreateMotorServoData is the entry point that turns the first pair into
 * MotorServoData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Landalia.MachineConfig.Catalogs;
using Landalia.MachineConfig.Files;
using Landalia.MachineConfig.Model;
using Landalia.MachineConfig.Tools;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parameters;

namespace BelneVel.MadaConfiguration.MachinesCatalog.Convert.KinematicMachineToMachine
{
    internal static class MotorServoHelper
    {
        /// <summary>
        /// Only the first available pair is used; both of its files are added to the builder, and
        /// id, current, maximum speed, encoder ratio and servo type are all read from the motor
        /// file.
        /// </summary>
        public static MotorServoData CreateMotorServoData(this IDrive drive, IFilesCatalogBuilder filesCatalogBuilder)
        {
            var pairs = drive.GetAvailableMotorServoPairs();
            if (pairs.Count == 0)
            {
                throw new InvalidOperationException("No motor/servo file pair found for drive!");
            }

            var motorServoFilePair = pairs[0];
            return new MotorServoData
            {
                MotorData = filesCatalogBuilder.Add(motorServoFilePair.Motor.FileName, motorServoFilePair.Motor.GetData()),
                ServoData = filesCatalogBuilder.Add(motorServoFilePair.Servo.FileName, motorServoFilePair.Servo.GetData()),

                MotorId = motorServoFilePair.Motor.Id,
                Current = motorServoFilePair.Motor.Current,
                MaxSpeed = motorServoFilePair.Motor.MaxSpeed,
                RatioMotorEncoder = motorServoFilePair.Motor.RatioMotorEncoder,
                ServoType = motorServoFilePair.Motor.ServoType,
            };
        }

        /// <summary>
        /// Motor entry i is paired with servo entry i, so both filtered lists must end up with the
        /// same length and a matching order.
        /// </summary>
        public static List<MotorServoFilePair> GetAvailableMotorServoPairs(this IDrive drive)
        {
            var selectedVoltage = GetIntermediateCircuitVoltage(drive.GetNode().KinematicMachine);
            var availableMotorExpressions = GetAvailableMotorExpressions(drive, selectedVoltage);
            var availableServoExpressions = GetAvailableServoExpressions(drive, selectedVoltage);

            // With a fixed current, both lists are reduced to expressions whose current equals it.
            // For example, with 8 A, motor expressions at 8 A and 12 A leave only the 8 A one.
            if (HasFixedCurrent(drive, out var currentToUse))
            {
                // The loop runs backwards so that RemoveAt does not shift entries that have not
                // been checked yet.
                for (var i = availableMotorExpressions.Count - 1; i >= 0; i--)
                {
                    if (availableMotorExpressions[i].Current.Value != currentToUse)
                    {
                        availableMotorExpressions.RemoveAt(i);
                    }
                }

                for (var i = availableServoExpressions.Count - 1; i >= 0; i--)
                {
                    if (availableServoExpressions[i].Current.Value != currentToUse)
                    {
                        availableServoExpressions.RemoveAt(i);
                    }
                }
            }

            // A length mismatch after filtering would leave motors or servos without a partner, so
            // it is rejected here instead of producing partial pairs.
            if (availableMotorExpressions.Count != availableServoExpressions.Count)
            {
                throw new InvalidOperationException($"Motor/Servo count missmatch");
            }

            var motorServoFilePairs = new List<MotorServoFilePair>(availableMotorExpressions.Count);
            for (var pairIndex = 0; pairIndex < availableMotorExpressions.Count; pairIndex++)
            {
                var motorFile = GetMotorFile(availableMotorExpressions[pairIndex]);
                var servoFile = GetServoFile(availableServoExpressions[pairIndex]);
                motorServoFilePairs.Add(new MotorServoFilePair(motorFile, servoFile));
            }

            return motorServoFilePairs;
        }

        private static ServoFile GetServoFile(IServoExpression servoExpression)
        {
            // Empty or missing data gives a reader that returns null rather than an empty stream.
            // Otherwise each call creates a new stream over the UTF-8 bytes of the stored text.
            Func<Stream> contentReader = string.IsNullOrEmpty(servoExpression.OriginalData.Value) ? 
                (Func<Stream>)(() => null) : 
                () => new MemoryStream(Encoding.UTF8.GetBytes(servoExpression.OriginalData.Value));

            return new ServoFile(servoExpression.OriginalFileName.Value, contentReader);
        }

        private static MotorFile GetMotorFile(IMotorExpression motorExpression)
        {
            // Same rule as for servo files: no data yields a null stream, and otherwise every call
            // creates a fresh UTF-8 stream.
            Func<Stream> contentReader = string.IsNullOrEmpty(motorExpression.OriginalData.Value) ? 
                (Func<Stream>)(() => null) : 
                () => new MemoryStream(Encoding.UTF8.GetBytes(motorExpression.OriginalData.Value));

            return new MotorFile(motorExpression.OriginalFileName.Value, contentReader);
        }

        /// <summary>
        /// The selection runs in two steps. A single expression that has no voltage or the right
        /// voltage is returned at once, and its special-case key is ignored. In every other case,
        /// expressions must match the voltage and also either carry the drive's special-case key,
        /// compared case-insensitively, or carry no key when the drive sets none. Example: drive
        /// key "A", supply 400, expressions {a, 400}, {none, 400}, {A, 230} leaves only {a, 400}.
        /// </summary>
        private static IList<IMotorExpression> GetAvailableMotorExpressions(IDrive drive, int supplyVoltage)
        {
            IMotorParameters motorProps = new MotorParameters(KinematicMachineConverter.GetPropertiesAccessor(drive.Motor), DummyRightsManager.Instance, null);
            IDriveParametersKrc driveParams = new DriveParametersKrc(KinematicMachineConverter.GetPropertiesAccessor(drive), DummyRightsManager.Instance, null);

            // Evaluated only when the list has exactly one entry. With several entries this stays
            // null and the key filter below applies.
            var directMatch = motorProps.Expressions.Count == 1 
                ? motorProps.Expressions.FirstOrDefault(e => e.Voltage.Exists == false || e.Voltage.Value == supplyVoltage)
                : null;

            if (directMatch != null)
            {
                return new List<IMotorExpression> { directMatch };
            }

            var result = new List<IMotorExpression>(motorProps.Expressions.Count);
            // A drive with a special-case key excludes every keyless expression, and a drive
            // without one excludes every keyed expression.
            if (!string.IsNullOrEmpty(driveParams.MotorSpecialCaseKey.Value))
            {
                result.AddRange(motorProps.Expressions.Where(e => driveParams.MotorSpecialCaseKey.Value.Equals(e.SpecialCaseKey.Value, StringComparison.OrdinalIgnoreCase) &&
                                                                  (e.Voltage.Exists == false || e.Voltage.Value == supplyVoltage)));
            }
            else
            {
                result.AddRange(motorProps.Expressions.Where(e => string.IsNullOrEmpty(e.SpecialCaseKey.Value) && 
                                                                  (e.Voltage.Exists == false || e.Voltage.Value == supplyVoltage)));
            }

            return result;
        }

        /// <summary>
        /// Follows the same rules as the motor selection. The filter key is again the drive's
        /// MotorSpecialCaseKey, so motor and servo lists are chosen under one key.
        /// </summary>
        private static IList<IServoExpression> GetAvailableServoExpressions(IDrive drive, int supplyVoltage)
        {
            IServoParameters servoProps = new ServoParameters(KinematicMachineConverter.GetPropertiesAccessor(drive.Servo), DummyRightsManager.Instance, null);
            IDriveParametersKrc driveParams = new DriveParametersKrc(KinematicMachineConverter.GetPropertiesAccessor(drive), DummyRightsManager.Instance, null);

            var directMatch = servoProps.Expressions.Count == 1
                ? servoProps.Expressions.FirstOrDefault(e => e.Voltage.Exists == false || e.Voltage.Value == supplyVoltage)
                : null;

            if (directMatch != null)
            {
                return new List<IServoExpression> { directMatch };
            }

            var result = new List<IServoExpression>(servoProps.Expressions.Count);
            if (!string.IsNullOrEmpty(driveParams.MotorSpecialCaseKey.Value))
            {
                result.AddRange(servoProps.Expressions.Where(e => driveParams.MotorSpecialCaseKey.Value.Equals(e.SpecialCaseKey.Value, StringComparison.OrdinalIgnoreCase) &&
                                                                  (e.Voltage.Exists == false || e.Voltage.Value == supplyVoltage)));
            }
            else
            {
                result.AddRange(servoProps.Expressions.Where(e => string.IsNullOrEmpty(e.SpecialCaseKey.Value) &&
                                                                  (e.Voltage.Exists == false || e.Voltage.Value == supplyVoltage)));
            }

            return result;
        }

        /// <summary>
        /// Resolves the voltage in priority order: the explicit machine property, the machine's own
        /// supply voltage, the controller's supply voltage, and finally 400.
        /// </summary>
        private static int GetIntermediateCircuitVoltage(IKinematicMachine machine)
        {
            if (machine.PropertiesRoot.ContainsProperty(@"Mada/Krc/RequiredIntermediateCircuitVoltage"))
            {
                return machine.PropertiesRoot.GetValue<int>(@"Mada/Krc/RequiredIntermediateCircuitVoltage");
            }
            
            var machineSupplyVoltage = machine.GetSupplyVoltage();
            if (machineSupplyVoltage.HasValue)
            {
                return machineSupplyVoltage.Value;
            }

            // Falls back to 400 when there is no controller or when the controller reports no
            // voltage.
            return machine.Controller?.GetSupplyVoltage() ?? 400;
        }

        /// <summary>
        /// A current is taken from the drive first and then from its master drive. A missing value
        /// or zero counts as unset, and currentToUse stays -1 when the method returns false.
        /// </summary>
        private static bool HasFixedCurrent(IDrive drive, out int currentToUse)
        {
            currentToUse = -1;

            var driveParams = new DriveParametersKrc(KinematicMachineConverter.GetPropertiesAccessor(drive), DummyRightsManager.Instance, null);
            if (driveParams.CurrentToUse.Exists && driveParams.CurrentToUse.Value != 0)
            {
                currentToUse = driveParams.CurrentToUse.Value;
                return true;
            }

            var masterDrive = drive.GetNode().MasterDrive;
            // The master is consulted only when it is a different drive, so the drive's own
            // parameters are not read twice.
            if (masterDrive != null && masterDrive != drive)
            {
                driveParams = new DriveParametersKrc(KinematicMachineConverter.GetPropertiesAccessor(masterDrive), DummyRightsManager.Instance, null);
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
